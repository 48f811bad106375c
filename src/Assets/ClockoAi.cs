/*
 * Drives a roaming NavMesh enemy. It wanders between random points and heads for the player
 * whenever a raycast from it reaches the player. Touching the player kills unless the enemy is
 * frozen or the player is invincible. A trigger tagged Freeze halts it for a timed period and
 * swaps its sprites. After a kill, Update shrinks the jumpscare camera's far clip plane toward
 * zero, then uses the GameController's mode flags to load a scene or end the endless run. The
 * speed set in Start and the speed restored after a freeze both check the controller's speedy
 * flag.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;

public class ClockoAi : MonoBehaviour
{
    private NavMeshAgent agent;
    public Transform playerpos;
    public PlayerControlScript playerscript;
    public GameController gc;
    public SubtitleManager sm;

    public Transform[] wanderpoints;
    private float wanderdelay;
    public bool frozen;
    private float frozendelay;
    public GameObject normalsprite;
    public GameObject frozensprite;

    public bool killedplayer;
    public Camera playercam;
    public Camera scarycam;
    public GameObject jumpscarecam;
    public GameObject ui;
    private float deathdelay = 1.3f;
    public AudioSource audioplayer;
    public AudioClip jumpscaresound;
    // Start is called before the first frame update
    void Start()
    {
        agent = GetComponent<NavMeshAgent>();
        // Speedy mode uses 80, double the normal speed of 40 that the unfreeze path restores.
        if (gc.speedy)
        {
            agent.speed = 80;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (wanderdelay > 0)
        {
            wanderdelay -= 1 * Time.deltaTime;
        }
        // A new wander point is picked only once the agent has nearly stopped and Wander's
        // one-second cooldown has run out. While the agent is still moving, a chase destination
        // set in FixedUpdate is kept.
        if (agent.velocity.magnitude <= 1 && !frozen && wanderdelay <= 0)
        {
            Wander();
        }

        if (gc.gamebeaten)
        {
            gameObject.SetActive(false);
        }

        if (killedplayer)
        {
                // The far plane drops 100 units per second for the first 1.3 seconds and 80 per
                // second after that. The mode branch below fires once it falls under 0.001.
                if (deathdelay > 0)
                {
                    deathdelay -= 1 * Time.deltaTime;
                    scarycam.farClipPlane -= 100 * Time.deltaTime;
                }
                else if (deathdelay < 0.001f)
                {
                    scarycam.farClipPlane -= 80 * Time.deltaTime;
                }
                if (scarycam.farClipPlane < 0.001f)
                {
                    if (!gc.endless && !gc.tutorial)
                    {
                        SceneManager.LoadScene(3);
                    } else if (gc.endless && !gc.tutorial)
                    {
                        playercam.enabled = true;
                        jumpscarecam.SetActive(false);
                        gameObject.SetActive(false);
                        gc.EndEndless();
                    } else if (gc.tutorial)
                    {
                        SceneManager.LoadScene(8);
                    }
                }
        }

        if (frozen)
        {
            if (frozendelay > 0)
            {
                // Speed is held at zero on every frame until the 15-second timer (5 in ultrahard)
                // expires.
                agent.speed = 0;
                frozendelay -= 1 * Time.deltaTime;
            }
            else if (frozendelay <= 0)
            {
                frozen = false;
                frozensprite.SetActive(false);
                normalsprite.SetActive(true);
                agent.speed = 40;
                if (gc.speedy)
                {
                    agent.speed = 80;
                }
            }
        }
    }
    void Wander()
    {
        wanderdelay = 1;
        agent.SetDestination(wanderpoints[Random.Range(0,wanderpoints.Length)].position);
    }
    void FixedUpdate()
    {
        Vector3 rayDirection = playerpos.position - transform.position;
        if (Physics.Raycast(transform.position+(Vector3.up*2), rayDirection, out RaycastHit hit, Mathf.Infinity, 0b0000_0011_0000_0001, QueryTriggerInteraction.Ignore) && hit.transform.tag=="Player" && !frozen)
        {
            agent.SetDestination(playerpos.position);
        }
    }
    private void OnTriggerEnter(Collider other)
    {
        if (other.name == "Player" && !playerscript.invincible && !frozen)
        {
            PlayerPrefs.SetString("killer", "Clock'o");
            sm.SetSubtitleVisibility(false);
            gc.canpause = false;
            agent.speed = 0;
            killedplayer = true;
            audioplayer.PlayOneShot(jumpscaresound);
            playercam.enabled = false;
            jumpscarecam.SetActive(true);
            ui.SetActive(false);
        }
        if (other.tag == "Freeze")
        {
            frozendelay = 15;
            if (gc.ultrahard)
            {
                frozendelay = 5;
            }
            frozen = true;
            agent.speed = 0;
            normalsprite.SetActive(false);
            frozensprite.SetActive(true);
        }
    }
}
