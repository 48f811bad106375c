/*
 * Runs a hopping enemy that moves in bursts. Each time its delay timer expires it plays a boing,
 * sets a destination and moves for 0.2 seconds before stopping. The destination is the player, or
 * a wander point when the player is invisible or the enemy is corrupted. boingdelay sets the gap
 * between hops: it is clamped between 0.001 and 2.1, shrinks in endless mode and through
 * DecreaseDelay and TempDelayDecrease, and partly recovers during super-anger. Freeze and sleep
 * clear cankill, and the lollipop flag stops the hop timer and blocks kills. After a kill, game
 * mode flags choose what follows.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;

public class HaiAi : MonoBehaviour
{
    private NavMeshAgent agent;
    public GameController gc;
    public SubtitleManager sm;
    public string boingsoundsubtitle = "*BOING!*";
    public Color boingsoundsubtitlecolor;

    private bool cankill = true;
    private bool frozen;
    public bool lollipop;
    private bool superanger;
    private float tempdelay;
    private float stopdelay;
    private float sleepdelay;
    private bool sleeping;

    private float delay = 5;

    public bool killedplayer;
    private float deathdelay = 1.3f;
    public Transform playerpos;

    public float constspeed = 60;
    public Transform[] wanderpoints;
    private float notmovingcheckdelay;
    private Transform targetwanderpoint;
    private int wanderdelay;
    public PlayerControlScript playerscript;
    public Camera playercam;
    public Camera scarycam;
    public GameObject jumpscarecam;
    public GameObject ui;
    public float speed;
    public bool endless;
    public float delayrate;
    public float boingdelay;
    public AudioSource boingplayer;
    public AudioClip[] boings;
    public AudioClip[] jumpscares;

    public GameObject normalsprite;
    public GameObject frozensprite;
    public GameObject sleepingsprite;
    public GameObject sleepingparticles;
    private int jumpscaresound;
    public bool corrupted;
    public MiniigameController mc;
    void Start()
    {
        // Integer Random.Range excludes 6, so the index runs 0 to 5 and jumpscares needs at least
        // six clips.
        jumpscaresound = Random.Range(0,6);
        agent = GetComponent<NavMeshAgent>();
        if (PlayerPrefs.GetString("PlayerName").ToLower() == "the speeder")
        {
            // Subtracting 9999 drives boingdelay far below zero, and the clamp in Update then
            // holds it at the 0.001 minimum.
            DecreaseDelay(9999);
        }
    }
    void OnEnable()
    {
        scarycam.farClipPlane = 150;
        // Each enable resets the scary camera's far plane, so a later kill can shrink it again,
        // and schedules the first hop 4 to 5 seconds away.
        delay = Random.Range(4f,5f);
    }
    void Update()
    {
        if (delay > 0 & !lollipop)
        {
            delay -= 1 * Time.deltaTime;
        } else if (delay < 0.01f & !sleeping & !lollipop)
        {
            // The hop lasts while stopdelay counts down. The block after this one zeroes
            // agent.speed when it runs out, but only while agent.speed still equals speed.
            stopdelay = 0.2f;
            if (!corrupted)
            {
                if (playerscript.invisible == false)
            {
                agent.SetDestination(playerpos.position);
            } else if (playerscript.invisible == true)
            {
                Wander();
            }
            } else if (corrupted)
            {
                Wander();
            }
            
            delay = boingdelay;
            // Indexes 0 to 3, so boings needs at least four clips.
            boingplayer.PlayOneShot(boings[Random.Range(0,4)]);
            sm.Add3DSubtitle(boingsoundsubtitle, 0.8f, boingsoundsubtitlecolor, transform);
            agent.speed = speed;
            // A freeze ends on the next hop. agent.speed was already assigned from the frozen
            // speed of 0, so this hop stays still and movement resumes on the following hop.
            if (frozen)
            {
                frozen = false;
                cankill = true;
                normalsprite.SetActive(true);
                frozensprite.SetActive(false);
                speed = constspeed;
            }
            if (endless)
            {
                
                // Each endless hop subtracts delayrate, and delayrate then grows by 0.0005. For
                // example, with boingdelay 2 and delayrate 0.01 it drops to 1.99, then to 1.9795.
                // The delay assigned above already used the old value.
                boingdelay -= delayrate;
                    delayrate += 0.0005f;
                    if (delayrate < 0)
                    {
                        delayrate = 0.001f;
                    }
                    if (gc.speedy)
                    {
                        boingdelay -= 1;
                    }
            }
        }

        if (stopdelay > 0 & agent.speed == speed)
        {
            stopdelay -= 1 * Time.deltaTime;
        } else if (stopdelay < 0.01f & agent.speed == speed)
        {
            agent.speed = 0;
        }

        if (killedplayer)
        {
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
                    // Branches are checked in order, with minigame mode excluded from the first
                    // three. In purgatory mode the kill is undone, the enemy is left frozen for 15
                    // seconds, and the deletenpc agent is sent to this position 20 units faster.
                    if (!gc.endless && !gc.tutorial && !gc.purgatorymode && !gc.minigamemode)
                    {
                        SceneManager.LoadScene(3);
                    } else if (gc.endless && !gc.tutorial && !gc.purgatorymode && !corrupted && !gc.minigamemode)
                    {
                        playercam.enabled = true;
                        jumpscarecam.SetActive(false);
                        gc.EndEndless();
                    } else if (gc.tutorial && !gc.purgatorymode && !gc.minigamemode)
                    {
                        SceneManager.LoadScene(8);
                    } else if (gc.purgatorymode && !gc.minigamemode)
                    {
                        sm.SetSubtitleVisibility(true);
                        gc.canpause = true;
                        killedplayer = false;
                        playercam.enabled = true;
                        jumpscarecam.SetActive(false);
                        ui.SetActive(true);
                        frozen = true;
                        cankill = false;
                        speed = 0;
                        agent.speed = 0;
                        delay = 15;
                        normalsprite.SetActive(false);
                        frozensprite.SetActive(true);
                        gc.audioplayer.Stop();
                        gc.deletenpc.heardelay = 20;
                        gc.deletenpc.heardplayer = true;
                        gc.deletenpc.agent.SetDestination(transform.position);
                        gc.deletenpc.agent.speed = gc.deletenpc.agent.speed + 20;
                    } else if (gc.minigamemode)
                    {
                        speed = constspeed;
                        sm.SetSubtitleVisibility(true);
                        gc.canpause = true;
                        killedplayer = false;
                        playercam.enabled = true;
                        jumpscarecam.SetActive(false);
                        ui.SetActive(true);
                        mc.Stop();
                    }
                }
        }

        if (sleeping & !lollipop)
        {
            if (sleepdelay > 0)
            {
                sleepdelay -= 1 * Time.deltaTime;
            } 
            if (sleepdelay <= 0)
            {
                cankill = true;
                sleeping = false;
                sleepingparticles.SetActive(false);
                normalsprite.SetActive(true);
                sleepingsprite.SetActive(false);
            }
        }

        if (superanger)
        {
            // tempdelay and boingdelay move at the same 0.05 per second, so boingdelay gets back
            // exactly the amount tempdelay started with.
            if (tempdelay > 0)
            {
                tempdelay -= 0.05f * Time.deltaTime;
                boingdelay += 0.05f * Time.deltaTime;
            } else if (tempdelay <= 0)
            {
                superanger = false;
            }
        }
        if (boingdelay <= 0.001f)
        {
            boingdelay = 0.001f;
        }else if(boingdelay > 2.1f)
        {
            boingdelay = 2.1f;
        }
        // In hiomode, once the controller's time runs out, the gap keeps shrinking by 0.3 per
        // second down to the clamp.
        if (gc.timeleft <= 0 && gc.hiomode)
        {
            boingdelay -= 0.3f * Time.deltaTime;
        }
        if (playerscript.invisible)
        {
            notmovingcheckdelay -= 1 * Time.deltaTime;
            if (notmovingcheckdelay <= 0 && agent.velocity.magnitude <= 0.1f)
            {
                // While the player is invisible, a stalled agent asks Wander for a target at most
                // once every five hop gaps.
                notmovingcheckdelay = 5 * boingdelay;
                Wander();
            }
        }
    }
    void Wander()
    {
        // wanderdelay counts calls, not seconds. A new point is chosen only when it reaches zero,
        // and it is then reset to between 20 and 49, so most calls keep the current target.
        wanderdelay--;
        if (wanderdelay <= 0)
        {
            targetwanderpoint = wanderpoints[Random.Range(0,wanderpoints.Length)];
            wanderdelay = Random.Range(20,50);
            agent.SetDestination(targetwanderpoint.position);
        }
        
    }
    public void FallAsleep()
    {
        if (!frozen && !lollipop)
        {
            sleepingparticles.SetActive(true);
            cankill = false;
            sleepdelay = 30;
            sleeping = true;
            agent.speed = 0;
            normalsprite.SetActive(false);
            sleepingsprite.SetActive(true);
        }
    }
    public void DecreaseDelay(float decrease)
    {
        boingdelay -= decrease;
        if (gc.ultrahard)
        {
            // In ultrahard mode each permanent decrease also adds a temporary one of 0.05 times
            // the controller's superanger value.
            TempDelayDecrease(0.05f*gc.superanger);
        }
    }
    public void TempDelayDecrease(float decrease)
    {
        boingdelay -= decrease;
        // Only decrease minus 0.08 is later restored. For a decrease of 0.15, the gap drops by
        // 0.15, recovers 0.07 over 1.4 seconds and stays 0.08 lower. A decrease of 0.08 or less
        // leaves tempdelay at or below zero, so super-anger ends on the next frame.
        tempdelay = decrease-0.08f;
        superanger = true;
    }

    public void OnTriggerEnter(Collider other)
    {
        // Killing needs cankill, which freeze and sleep clear and which is restored when they end.
        if(other.name=="Player" && cankill && !playerscript.invincible && !lollipop)
        {
            PlayerPrefs.SetString("killer", gameObject.name);
            sm.SetSubtitleVisibility(false);
            gc.canpause = false;
            speed = 0;
            agent.speed = 0;
            killedplayer = true;
            gc.audioplayer.PlayOneShot(jumpscares[jumpscaresound]);
            playercam.enabled = false;
            jumpscarecam.SetActive(true);
            ui.SetActive(false);
        }
        // Setting delay to 15 makes the frozen enemy wait for that next hop, which also unfreezes
        // it.
        if (other.tag == "Freeze" && !sleeping && !lollipop)
        {
            frozen = true;
            cankill = false;
            speed = 0;
            agent.speed = 0;
            delay = 15;
            normalsprite.SetActive(false);
            frozensprite.SetActive(true);
        }
    }
}
