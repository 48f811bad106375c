/*
 * Runs a wandering NavMesh enforcer. It turns angry when its raycast reaches the visible player
 * while one of the inventory's rulebreak flags is set, then chases until it touches the player.
 * Catch moves the player and the agent to the detention spawns, raises a barrier, subtracts 150
 * points and starts a countdown whose length depends on how many times the player has been caught.
 * Update runs that countdown, plays the numbered line once the grounding clip finishes, and
 * handles freeze timing. The caught flag keeps flags 4 and 5 from retriggering during the same
 * grounding.
 */
using UnityEngine;
using UnityEngine.AI;
using TMPro;
using  UnityEngine.UI;

public class KonAi : MonoBehaviour
{
    private NavMeshAgent agent;
    public float speed = 20;
    private float anger;
    public bool angry;
    private bool frozen;
    private float frozendelay;
    public bool groundinginprogress;
    private bool caught;
    public GameObject barrier;
    /// <summary>
    /// Indexed by groundings after Catch updates it. Values run 1 to 5, or back to 0 in endless
    /// mode, and index 5 holds the effectively endless 1000000.
    /// </summary>
    public int[] detentontime = new int[6] {16, 16, 21, 26, 41, 1000000};
    public int groundings;
    public AudioClip[] numberlines;
    private bool tlaking;
    public AudioClip GROUNDED;
    public AudioClip[] rulebreaklines;
    public AudioSource audioplayer;
    public Transform[] wanderpoints;
    public Transform playerpos;
    public CharacterController cc;
    public Transform[] detentionspawns; 
    public InventoryScript inv;
    public AchievementController ac;
    public GameController gc;
    public StatusEffectController sec;
    public SubtitleManager sm;
    private int wanderpointid;
    public float detentiontimeleft;
    public float detentiontimespeed = 1;
    private float delay;
    public TMP_Text detentiontext;
    private string[] numberlinetext = new string[6] {"HEY THAT'S MY HORSE!!","15 seconds.","20 seconds!","25 seconds.","40 seconds stupid!","milion seconds haha stupid L L L skill issue"};
    public GameObject normalsprite;
    public SpriteRenderer happy;
    public GameObject angrysprite;
    public SpriteRenderer angery;
    public GameObject frozensprite;
    public GameObject mytransitiondoulikeit;
    public GameObject sigam;
    // Start is called before the first frame update
    void Start()
    {
        agent = GetComponent<NavMeshAgent>();   
    }

    // Update is called once per frame
    void Update()
    {
        // The delay set by Catch holds the agent still, and the normal speed returns when it
        // expires. The 3-second delay below also throttles new wander targets.
        if (delay > 0 & !frozen)
        {
            delay -= 1 * Time.deltaTime;
        } else if (delay <= 0 & !frozen && agent.speed != speed)
        {
            agent.speed = speed;
        }
        if (agent.velocity.magnitude <= 1 & !frozen && delay <= 0f)
        {
            delay = 3;
            Wander();
        }
        if (groundinginprogress && !frozen)
        {
            if (detentiontimeleft > 0)
            {
                // Below five catches the timer runs at detentiontimespeed. At five it never counts
                // down, so the barrier stays up and the achievement call repeats every frame.
                if (groundings <5)
                {
                detentiontimeleft -= 1 * detentiontimespeed * Time.deltaTime;
                detentiontext.text = "you're GROUNDED!<br>"+detentiontimeleft.ToString("0")+" seconds left";
                } else if (groundings == 5)
                {
                    detentiontext.text = "you're GROUNDED! <br>milion seconds left";
                    ac.Achievement(3);
                }
                
            } else if (detentiontimeleft <= 0)
            {
                barrier.SetActive(false);
                groundinginprogress = false;
                detentiontext.text = "hello i am bob the chalkboard's brother";
            }
        }
        // tlaking marks that the GROUNDED clip from Catch is still playing. Once it ends, the
        // number line for the current count plays, and numberlinetext uses the same index as
        // numberlines.
        if (tlaking && !audioplayer.isPlaying && !frozen)
        {
            tlaking = false;
            audioplayer.clip = numberlines[groundings];
            mytransitiondoulikeit.SetActive(false);
            caught = false;
            audioplayer.Play();
            sm.Add3DSubtitle(numberlinetext[groundings], 1.7f, gc.charactercolors[1], transform);
            agent.speed = speed;
            Wander();
        }
        if (frozen)
        {
            if (frozendelay > 0)
            {
                agent.speed = 0;
                frozendelay -= 1 * Time.deltaTime;
            }
            else if (frozendelay <= 0)
            {
                frozen = false;
                frozensprite.SetActive(false);
                happy.enabled = true;
                angery.enabled = true;
                agent.speed = speed;
            }
        }
        
    }
    void FixedUpdate()
    {
        Vector3 rayDirection = playerpos.position - transform.position;
        if (Physics.Raycast(transform.position+(Vector3.up*2), rayDirection, out RaycastHit hit, Mathf.Infinity, 0b0000_0011_0000_0001, QueryTriggerInteraction.Ignore) && hit.transform.tag=="Player" && !frozen && !gc.ps.invisible)
        {
            // Flags are tested in order, and only the first match is handled per physics step.
            // Flags 0 to 3 need no grounding in progress; flags 4 and 5 need one in progress and
            // no earlier catch.
            if (inv.rulebreak[0] && !angry && !groundinginprogress)
            {
                caught = true;
                audioplayer.PlayOneShot(rulebreaklines[0]);
                sm.Add3DSubtitle("Hey i saw you doing this!", 2.1f, gc.charactercolors[1], transform);
                inv.rulebreak[0] = false;
                normalsprite.SetActive(false);
                angrysprite.SetActive(true);
                angry = true;
            }
            else if (inv.rulebreak[2] && !angry && !groundinginprogress)
            {
                caught = true;
                audioplayer.PlayOneShot(rulebreaklines[1]);
                sm.Add3DSubtitle("Hey! What are you doing here?!", 2.1f, gc.charactercolors[1], transform);
                inv.rulebreak[2] = false;
                normalsprite.SetActive(false);
                angrysprite.SetActive(true);
                angry = true;
            }
            else if (inv.rulebreak[3] && !angry && !groundinginprogress)
            {
                // Anger builds at one per second while the player is seen and is not reset when
                // sight is lost. Once it passes 1.3, the next step with sight triggers. Ultrahard
                // jumps straight to 9.
                if (anger < 1.3f)
                {
                    if (!gc.ultrahard)
                    {
                anger += 1 * Time.deltaTime;
                    } else if (gc.ultrahard)
                    {
                        anger = 9;
                    }
                }else if (anger > 1.2f)
                {
                caught = true;
                    anger = 0;
                audioplayer.PlayOneShot(rulebreaklines[2]);
                sm.Add3DSubtitle("Hey let's do a race!", 1.55f, gc.charactercolors[1], transform);
                inv.rulebreak[3] = false;
                normalsprite.SetActive(false);
                angrysprite.SetActive(true);
                angry = true;
                }
                
            }
            else if (inv.rulebreak[4] && !angry && groundinginprogress && !caught)
            {
                caught = true;
                audioplayer.clip = rulebreaklines[1];
                audioplayer.Play();
                sm.Add3DSubtitle("Hey! What are you doing here?!", 2.1f, gc.charactercolors[1], transform);
                inv.rulebreak[4] = false;
                normalsprite.SetActive(false);
                angrysprite.SetActive(true);
                angry = true;
            }
            else if (inv.rulebreak[5] && !angry && groundinginprogress && !caught)
            {
                caught = true;
                audioplayer.clip = rulebreaklines[3];
                audioplayer.Play();
                sm.Add3DSubtitle("Hey that's my horse!", 2.1f, gc.charactercolors[1], transform);
                inv.rulebreak[5] = false;
                normalsprite.SetActive(false);
                angrysprite.SetActive(true);
                angry = true;
            }
            // Chasing retargets the player only on physics steps where the raycast reaches the
            // player.
            if (angry)
            {
                Chase();
            }
        }
    }
    void Wander()
    {
        wanderpointid = Mathf.RoundToInt(Random.Range(0,wanderpoints.Length));
        agent.SetDestination(wanderpoints[wanderpointid].position);
    }
    void Chase()
    {
        agent.SetDestination(playerpos.position);
    }

    void Catch()
    {
        // For example, the fourth catch raises groundings to 4 and gives 41 seconds. The fifth
        // gives 1000000, unless endless mode resets the count to 0, which gives 16.
        if(groundings<5)
        {
            groundings = groundings + 1;
        }
        if (groundings == 5 && gc.endless == true)
        {
            groundings = 0;
        }
        mytransitiondoulikeit.SetActive(true);
        normalsprite.SetActive(true);
        angrysprite.SetActive(false);
        audioplayer.clip = GROUNDED;
        audioplayer.Play();
        sm.Add3DSubtitle("You're grounded for...", 1.7f, gc.charactercolors[1], transform);
        tlaking = true;
        barrier.SetActive(true);
        delay = 5;
        agent.speed = 0;
        detentiontimeleft = detentontime[groundings];
        groundinginprogress = true;
        // OnTriggerStay disables the player's CharacterController before calling Catch, and it is
        // enabled again only after the position is set.
        playerpos.position = detentionspawns[0].position;
        cc.enabled = true;
        // Warp places the agent directly at the spawn instead of pathing there.
        agent.Warp(detentionspawns[1].position);
        inv.gc.points = inv.gc.points - 150;
        sec.kon = this;
        if (groundings < 5)
        {
        sec.StartVisualizer(4, false);
        } else if (groundings == 5)
        {
            sec.StartVisualizer(4, true);
        }
    }
    private void OnTriggerStay(Collider other)
    {
        // Angry is cleared first, so later stay callbacks cannot call Catch again until a new rule
        // break.
        if (other.name == "Player" && angry && !frozen && !gc.ps.immovable) {
            angry = false;
            cc.enabled = false;
            Catch();
        }
        // Because this is a stay callback, the freeze timer resets to 15 on every step the agent
        // remains in the Freeze trigger.
        if (other.tag == "Freeze")
        {
            frozendelay = 15;
            frozen = true;
            frozensprite.SetActive(true);
            happy.enabled = false;
            angery.enabled = false;
            agent.speed = 0;
        }
    }
}
