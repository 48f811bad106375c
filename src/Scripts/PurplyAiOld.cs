/*
 * A character that wanders until the player touches it. It then stops, drops an active copy of the
 * page object and plays a clip; once the clip ends, the player has 60 seconds to collect the page.
 * If the timer runs out, it turns angry and chases the player. Catching the player clears the
 * inventory and blocks new requests for 30 seconds. PageAi ends the wait by clearing
 * waitingforcollection.
 */
using UnityEngine;
using UnityEngine.AI;

public class PurplyAiOld : MonoBehaviour
{
    private NavMeshAgent agent;
    public AudioSource audioplayer;
    public GameObject page;
    public AudioClip[] collect;
    public AudioClip[] thanks;
    public AudioClip angryline;
    public Transform[] wanderpoints;
    public Transform player;
    public InventoryScript inv;
    public GameController gc;
    public int wanderpointid;
    public float delay;
    private float frozendelay;
    public float speed = 20f;
    public float timetocollect;
    public bool waitingforcollection;
    public bool angry;
    private bool waiting;
    public bool frozen;
    public GameObject frozensprite;
    public GameObject normalsprite;

    private void Start()
    {
        agent = GetComponent<NavMeshAgent>();
    }

    private void Update()
    {
        if (agent.velocity.magnitude <= 1f && !frozen && !angry)
        {
            Wander();
        }
        if (angry && !frozen)
        {
            agent.SetDestination(player.position);
        }
        // waiting is set only by the touch, so this runs once after the collect clip finishes: it
        // restores speed and starts the 60-second timer.
        if (!audioplayer.isPlaying && waiting)
        {
            agent.speed = speed;
            waiting = false;
            timetocollect = 60f;
            waitingforcollection = true;
        }
        if (waitingforcollection)
        {
            timetocollect -= 1f * Time.deltaTime;
            // Running out of time here is the only way this character becomes angry.
            if (timetocollect <= 0f)
            {
                waitingforcollection = false;
                angry = true;
            }
        }
        if (delay > 0f)
        {
            delay -= 1f * Time.deltaTime;
        }
    }

    private void Wander()
    {
        wanderpointid = Mathf.RoundToInt(Random.Range(0, wanderpoints.Length));
        agent.SetDestination(wanderpoints[wanderpointid].position);
    }

    private void OnTriggerEnter(Collider other)
    {
        // A new request needs no request in progress, no cooldown and no anger.
        if (other.name == "Player" && !waiting && !waitingforcollection && !(delay > 0f) && !angry)
        {
            waiting = true;
            // The copy is activated here, so the page template itself can stay inactive.
            Instantiate(page, transform.position, transform.rotation).SetActive(true);
            agent.speed = 0f;
            audioplayer.clip = collect[0];
            audioplayer.Play();
        }
        else if (other.name == "Player" && angry)
        {
            delay = 30f;
            angry = false;
            inv.Clear();
        }
    }
}
