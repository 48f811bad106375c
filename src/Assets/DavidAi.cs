/*
 * Moves a NavMesh character between random wander points. On entering an unlocked swinging door
 * trigger, it has a one-in-three chance to stop, play a fiddling sound and lock the door. The
 * shared delay timer is both the wander cooldown and the three-second lock duration. When it
 * expires during a lock, Update resumes movement and plays a random lock line with its subtitle.
 * Freeze triggers halt it for 15 seconds.
 */
using UnityEngine;
using UnityEngine.AI;

public class DavidAi : MonoBehaviour
{
    private NavMeshAgent agent;
    public AudioSource audioplayer;
    private bool locking;
    public float currentspeed = 20;
    public float delay = 5;
    public AudioClip fiddling;
    public AudioClip locked;
    public AudioClip[] locklines;
    public string[] locklinesubtitles;
    public Transform playerpos;
    public Transform[] wanderpoints;
    public GameController gc;
    public int wanderpointid;
    public bool frozen;
    public GameObject frozensprite;
    public GameObject normalsprite;
    public Animator anims;
    private float frozendelay;
    // Start is called before the first frame update
    void Start()
    {
        agent = GetComponent<NavMeshAgent>();
        Wander();
    }

    // Update is called once per frame
    void Update()
    {
        // Wandering waits until the agent has nearly stopped, the delay has run out and no lock is
        // in progress. Setting delay to 1 spaces out the retries.
        if (agent.velocity.magnitude <= 1 & !frozen && delay <= 0f & !locking)
        {
            delay = 1;
            Wander();
        }
        if (delay > 0 && !frozen)
        {
            delay -= 1 * Time.deltaTime;
        }else if (delay <= 0 && locking && !frozen)
        {
            locking = false;
            agent.speed = currentspeed;
            Wander();
            int h = Random.Range(0,locklines.Length);
            audioplayer.clip = locklines[h];
            audioplayer.Play();
            audioplayer.PlayOneShot(locked);
            gc.sm.Add3DSubtitle(locklinesubtitles[h], 1, gc.charactercolors[4], transform);
        }
        if (frozen)
        {
            if (frozendelay > 0)
            {
                frozendelay -= 1 * Time.deltaTime;
            } else if (frozendelay <= 0)
            {
                frozen = false;
                frozensprite.SetActive(false);
                normalsprite.SetActive(true);
                agent.speed = currentspeed;
            }
        }
    }
    void Wander()
    {
        wanderpointid = Mathf.RoundToInt(Random.Range(0,wanderpoints.Length));
        agent.SetDestination(wanderpoints[wanderpointid].position);
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "SwingDoor" && !frozen)
        {
            // Integer Random.Range excludes the upper bound, so hr is 0, 1 or 2, and only 1 starts
            // a lock.
            int hr = Random.Range(0,3);
            SwingingDoorScript swd = other.GetComponent<SwingingDoorScript>();
            if (hr == 1 && !swd.locked)
            {
                        delay = 3;
                        locking = true;
                        agent.SetDestination(transform.position);
                        audioplayer.PlayOneShot(fiddling);
                        gc.sm.Add3DSubtitle("*Fiddling*", 3, gc.charactercolors[4], transform);
                        anims.SetTrigger("locking");
                        swd.DavidLock();
            }
        }else if (other.tag == "Freeze")
        {
            frozendelay = 15;
            frozen = true;
            frozensprite.SetActive(true);
            normalsprite.SetActive(false);
            agent.speed = 0;
        }
    }
}
