/*
 * A character that alternates between resting and cleaning. After a random delay it wanders for 60
 * to 160 seconds tagged Sabri, then heads to its home point and retags itself Npc once it stops.
 * While cleaning, touching the player, an Npc or a Buddy plays a bang with a subtitle. A Freeze
 * trigger stops it for 15 seconds, and a player named sabri gets swapped sprites.
 */
using UnityEngine;
using UnityEngine.AI;

public class SabriAi : MonoBehaviour
{
    private NavMeshAgent agent;
    private float speed;
    public float cleaningdelay = 99f;
    public AudioSource audioplayer;
    public AudioClip bang;
    public Transform[] wanderpoints;
    public Transform homeposition;
    public GameController gc;
    private int wanderpointid;
    private bool cleaning;
    private float cleantime;
    public bool frozen;
    public bool hard;
    private float frozendelay;
    public GameObject normalsprite;
    public GameObject frozensprite;
    public Sprite[] sabrisprites;

    private void Start()
    {
        agent = GetComponent<NavMeshAgent>();
        speed = agent.speed;
        // The first cleaning spell comes after 50 to 100 seconds, or after 1 second in hard mode.
        cleaningdelay = Random.Range(50f, 100f);
        if (hard)
        {
            cleaningdelay = 1f;
        }
        // The name check ignores case, so "SABRI" matches as well.
        if (PlayerPrefs.GetString("PlayerName").ToLower() == "sabri")
        {
            normalsprite.GetComponent<SpriteRenderer>().sprite = sabrisprites[0];
            frozensprite.GetComponent<SpriteRenderer>().sprite = sabrisprites[1];
        }
    }

    private void Update()
    {
        // While cleaning, it picks a new point whenever it nearly stops. Outside a spell, the tag
        // goes back to Npc once it nearly stops.
        if (agent.velocity.magnitude <= 1f && cleaning)
        {
            Wander();
        }
        else if (agent.velocity.magnitude <= 1f && !cleaning && gameObject.tag == "Sabri")
        {
            gameObject.tag = "Npc";
        }
        if (!cleaning)
        {
            cleaningdelay -= 1f * Time.deltaTime;
            if (cleaningdelay <= 0f)
            {
                cleantime = Random.Range(60f, 160f);
                cleaning = true;
                gameObject.tag = "Sabri";
            }
        }
        else if (cleaning)
        {
            if (cleantime > 0f)
            {
                cleantime -= 1f * Time.deltaTime;
            }
            else if (cleantime <= 0f)
            {
                if (!hard)
                {
                    cleaningdelay = Random.Range(50f, 100f);
                }
                else if (hard)
                {
                    // Hard mode waits only 1 to 5 seconds between spells.
                    cleaningdelay = Random.Range(1f, 5f);
                }
                cleaning = false;
                agent.SetDestination(homeposition.position);
            }
        }
        if (frozen)
        {
            if (frozendelay > 0f)
            {
                frozendelay -= 1f * Time.deltaTime;
                // The cleaning timers above keep counting during a freeze; only movement is held
                // at speed 0.
                return;
            }
            if (frozendelay <= 0f)
            {
                frozen = false;
                frozensprite.SetActive(false);
                normalsprite.SetActive(true);
                agent.speed = speed;
            }
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        // All three tags give the same bang sound and 0.8-second subtitle in character colour 3.
        if (other.tag == "Player" && cleaning)
        {
            audioplayer.PlayOneShot(bang);
            gc.sm.Add3DSubtitle("*BANG!*", 0.8f, gc.charactercolors[3], transform);
        }
        else if (other.tag == "Npc" && cleaning)
        {
            audioplayer.PlayOneShot(bang);
            gc.sm.Add3DSubtitle("*BANG!*", 0.8f, gc.charactercolors[3], transform);
        }
        else if (other.tag == "Buddy" && cleaning)
        {
            audioplayer.PlayOneShot(bang);
            gc.sm.Add3DSubtitle("*BANG!*", 0.8f, gc.charactercolors[3], transform);
        }
        else if (other.tag == "Freeze")
        {
            // A freeze does not end a cleaning spell, and the tag stays as it was.
            frozendelay = 15f;
            frozen = true;
            frozensprite.SetActive(true);
            normalsprite.SetActive(false);
            agent.speed = 0f;
        }
    }

    private void Wander()
    {
        wanderpointid = Mathf.RoundToInt(Random.Range(0, wanderpoints.Length));
        agent.SetDestination(wanderpoints[wanderpointid].position);
    }
}
