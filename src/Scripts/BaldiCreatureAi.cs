/*
 * A nav-mesh creature that wanders between random points and chases the player whenever a raycast
 * reaches them. Its speed follows extra rules in speedy, ultrahard and boss-fight modes. A Freeze
 * trigger stops it for 15 seconds. Touching the player either ends the run or, during the
 * spawner's boss fight, calls the spawner's Damage. It reports its removal to the shared
 * BaldiCreatureSpawner through currentcreatures or ShitEverywhere.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;

public class BaldiCreatureAi : MonoBehaviour
{
    private NavMeshAgent agent;
    public InventoryScript inv;
    public Transform playerpos;
    public Transform[] wanderpoints;
    private int wanderpointid;
    public GameObject normalsprite;
    public GameObject frozensprite;
    public AudioSource shatter;
    public BaldiCreatureSpawner spawner;
    private float frozendelay;
    private bool frozen;
    private float unfrozenspeed;

    private void Start()
    {
        agent = GetComponent<NavMeshAgent>();
        // PlayerPrefs "speedy" set to 1 raises the starting speed to 60.
        if (PlayerPrefs.GetInt("speedy") == 1)
        {
            agent.speed = 60;
        }
        if (!spawner.bosefight)
        {
            shatter.Play();
        }
    }

    private void Update()
    {
        // A nearly stopped agent (speed at most 1) picks a new random wander point. In ultrahard
        // mode this also resets speed to 16, which undoes the chase ramp below.
        if (agent.velocity.magnitude <= 1f)
        {
            Wander();
            if (inv.gc.ultrahard)
            {
                agent.speed = 16;
            }
        }
        Vector3 rayDirection = (playerpos.position - transform.position).normalized;
        // Casts from 2 units above the pivot toward the player, ignoring triggers; only a first
        // hit tagged Player counts as sight. Chase runs after Wander, so a visible player
        // overrides the wander destination in the same frame.
        if (Physics.Raycast(transform.position + Vector3.up * 2f, rayDirection, out var hitInfo, float.PositiveInfinity, 769, QueryTriggerInteraction.Ignore) && hitInfo.transform.tag == "Player")
        {
            Chase();
            if (inv.gc.ultrahard)
            {
                agent.speed += 5 * Time.deltaTime;
            }
        }
        if (frozen)
        {
            // While frozen, speed is set back to 0 each frame until the 15-second timer runs out.
            // Then the speed saved in unfrozenspeed is restored and the normal sprite returns.
            if (frozendelay > 0f)
            {
                agent.speed = 0;
                frozendelay -= 1f * Time.deltaTime;
            }
            else if (frozendelay <= 0f)
            {
                frozen = false;
                normalsprite.SetActive(true);
                frozensprite.SetActive(false);
                agent.speed = unfrozenspeed;
            }
        }
        // A playing tape removes the creature, except in ultrahard mode and the boss fight.
        // Destroy takes effect at the end of the frame, so the counter line after it still runs.
        if(inv.tapeplaying && !inv.gc.ultrahard && !spawner.bosefight)
        {
            Destroy(gameObject);
            spawner.currentcreatures--;
        }
        // The check matches only a volume of exactly 1, so the creature's own AudioSource is
        // halved once during the boss fight.
        if(GetComponent<AudioSource>().volume == 1 && spawner.bosefight)
        {
            GetComponent<AudioSource>().volume = 0.5f;
        }
        if (spawner.bosefight)
        {
            // In the boss fight, speed climbs 0.2 units per second for as long as the creature
            // lives, e.g. 12 more after a minute.
            agent.speed += 0.2f * Time.deltaTime;
        }
    }

    private void Chase()
    {
        agent.SetDestination(playerpos.position);
    }

    private void Wander()
    {
        // Random.Range with int arguments excludes the upper bound, so the index stays valid for a
        // non-empty array; rounding an int changes nothing.
        wanderpointid = Mathf.RoundToInt(Random.Range(0, wanderpoints.Length));
        agent.SetDestination(wanderpoints[wanderpointid].position);
    }

    public void OnTriggerEnter(Collider other)
    {
        // A frozen creature cannot hurt the player; the freeze checks below still run on the same
        // contact.
        if (other.name == "Player" && !frozen)
        {
            // Outside the boss fight, PlayerPrefs "nocrash" 0 quits the application, and 1 records
            // the killer and loads scene 3; any other value does nothing.
            if (!spawner.bosefight)
            {
                if (PlayerPrefs.GetInt("nocrash") == 0)
                {
                    Application.Quit();
                }
                else if (PlayerPrefs.GetInt("nocrash") == 1)
                {
                    PlayerPrefs.SetString("killer", "the creature");
                    SceneManager.LoadScene(3);
                }
            }
            else if (spawner.bosefight)
            {
                spawner.Damage();
            }
        }
        if (other.tag == "Freeze")
        {
            // unfrozenspeed is saved only on the first freeze. Refreezing a creature already at
            // speed 0 therefore keeps the pre-freeze speed and just resets the timer to 15.
            if (!frozen)
            {
                unfrozenspeed = agent.speed;
            }
            agent.speed = 0;
            frozendelay = 15f;
            frozen = true;
            normalsprite.SetActive(false);
            frozensprite.SetActive(true);
        }
        // A ProjectileThrow hit deactivates the creature rather than destroying it, and tells the
        // spawner one fewer remains.
        if(other.tag == "ProjectileThrow")
        {
            gameObject.SetActive(false);
            spawner.ShitEverywhere();
        }
    }
}
