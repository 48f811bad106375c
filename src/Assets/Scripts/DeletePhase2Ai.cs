/*
 * Runs the second phase of the Delete boss fight. A NavMesh agent switches between wandering to
 * random points and chasing the player on a random timer. It fires ranged attacks from a pool that
 * grows as its health drops. Each thrown projectile that hits it lowers health, stuns it briefly
 * and raises a decaying score multiplier. The next-to-last hit starts the final-hit state, and the
 * last one restores the level and destroys the boss. Chained chaos attacks run through Invoke, and
 * the attacking flag holds back both the phase timer and new attacks until they finish.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class DeletePhase2Ai : MonoBehaviour
{
    public NavMeshAgent agent; // We need nav mesh (aka pathfinding)
    public bool party; // Are they gonna play on different hitsounds? (Eddsworld Finale hitsounds)
    public GameObject otherrooms; // The rest of the map
    public AudioSource audioplayer; // Music player for announcement lines
    public AudioClip[] hitsounds; // All of hitsounds
    public AudioClip partyhorn; // :party_parrot:
    public GameObject confetti; // Shown when the party horn plays
    public string[] hitsoundtexts; // the texts for the subtitles
    public AudioClip[] lasthit; // [0] => Final hit line, [1] => Looped afterwards
    public AudioClip[] mocking; // Mocking lines
    public string[] mockingtexts; // Texts for the mocking
    public GameController gc;
    public Slider hpbar;
    public Transform player;
    public Transform[] wanderpoints; // Different places Delete can go (so you don't get the good-old same place)
    public List<Transform> spawnpoints; // When he starts to get chaotic, he will spawn there
    public Transform spawnpointparent; // It just collects it all
    int wanderpointid;
    public bool start;
    public bool chase;
    public bool stunned;
    public bool finalhit;
    /// <summary>
    /// Speed of the current phase, kept apart from agent.speed because Hit sets agent.speed to 0
    /// and the stun end has to put this value back.
    /// </summary>
    float currentspeed = 40f;
    /// <summary>
    /// Seconds left in the current wander or chase phase; the first switch comes after 30 seconds.
    /// </summary>
    float delay = 30f;
    /// <summary>
    /// Seconds until the next ranged attack; it only counts down while wandering.
    /// </summary>
    float attackdelay = 5f;
    public int health = 30;
    /// <summary>
    /// Seconds until the multiplier falls by one step.
    /// </summary>
    float multiplierdelay = 5f;
    /// <summary>
    /// Score multiplier; it also indexes multipliersheet, with index 11 shown for every value of 11
    /// or more.
    /// </summary>
    public int multiplier = 1;
    /// <summary>
    /// Stun time left after an ordinary hit.
    /// </summary>
    float hitdelay;
    public Animator anims;
    public GameObject throwprojectile;
    public GameObject biglaser;
    public GameObject glitchpopup;
    public GameObject tripleprojectile;
    public GameObject glitchman;
    public GameObject laserstar;
    public bool attacking;
    /// <summary>
    /// Spawns left in the running chaos attack; each chained call uses one.
    /// </summary>
    public int glitchesleft;
    public AudioSource hitsfx; // Music player for hitsfx
    public Image multiplierimg;
    public Sprite[] multipliersheet; // Sprites for the multiplier numbers
    public Animator multiplyanim;
    public GameObject[] uielements;
    public GameObject ui; // The UI when he finally gets killed
    public GameObject tip;
    public GameObject[] exits;
    public GameObject barriers;
    public GameObject phase2stuff; // What we will hide after his death
    public AudioSource music;
    public CrazyScript cambop;
    public Material normalsky;
    public Light playerlight;
    public PlayerControlScript playerscript;

    void Start ()
    {
        if (gc.ultrahard)
        {
            health = 60; // Has 60 health when ultra hard mode
            hpbar.maxValue = 60;
            hpbar.value = 60;
        }
        // Index 1 matches the starting multiplier, since AddMultiplier indexes the sheet by the
        // multiplier value.
        multiplierimg.sprite = multipliersheet[1];
        agent = GetComponent<NavMeshAgent>(); // To actually use the nav mesh
        otherrooms.SetActive(false); // Deactivate other rooms
        // Speedy mode uses the 90 wander speed, the same pair of values the phase switch restores
        // below.
        if (gc.speedy)
        {
            agent.speed = 90;
            currentspeed = 90;
        }

        // Adds to any entries already in the list, so the chaos attacks pick from both.
        foreach (Transform child in spawnpointparent) // Goes through all children of spawnpoint parent and puts them in a list
        {
            spawnpoints.Add(child);
        }
    }

    // Update is called once per frame
    void Update ()
    {
        // Both movement branches stop once finalhit is set, so the agent stays where the final hit
        // found it.
        if (chase && start && !finalhit) // Go to player
        {
            agent.SetDestination(player.position);
        }
        else if (!chase && agent.velocity.magnitude <= 1 && start && !finalhit)
        {
            Wander();
        }

        // The phase timer pauses while a chaos attack runs, so the boss keeps wandering until the
        // chain ends.
        if (delay > 0f && start && !attacking)
        {
            delay -= 1f * Time.deltaTime;
        }
        else if (delay <= 0f && start && !finalhit) // When timer runs out, switches from wander or chase
        {
            delay = Random.Range(15f, 35f);
            if (chase == false)
            {
                // Wander to chase: the chase lasts 2.5 to 10 seconds at the slower speed of 28, or
                // 78 when speedy.
                delay = Random.Range(2.5f, 10f);
                chase = true;
                if (!gc.speedy)
                {
                    currentspeed = 28;
                }
                else if (gc.speedy)
                {
                    currentspeed = 78;
                }
                // While stunned, the new speed is only stored, and the stun end applies it.
                if (!stunned)
                {
                    agent.speed = currentspeed;
                }
            }
            else if (chase == true)
            {
                // Chase to wander: 15 to 50 seconds at wander speed.
                delay = Random.Range(15f, 50f);
                chase = false;
                if (!gc.speedy)
                {
                    currentspeed = 40;
                }
                else if (gc.speedy)
                {
                    currentspeed = 90;
                }
                if (!stunned)
                {
                    agent.speed = currentspeed;
                }
            }
        }

        // When the stun time runs out, the stored phase speed comes back and the party confetti is
        // hidden.
        if (stunned && !finalhit)
        {
            hitdelay -= 1f * Time.deltaTime;
            if (hitdelay <= 0f)
            {
                stunned = false;
                agent.speed = currentspeed;
                confetti.SetActive(false);
            }
        }
        
        // Once the timer is at zero, it waits until the player is more than 50 units away and the
        // boss is not stunned, then fires at once.
        if (attackdelay > 0f && !chase && !finalhit)
        {
            attackdelay -= 1f * Time.deltaTime;
        }
        else if (attackdelay <= 0f && !chase && Vector3.Distance(player.position, transform.position) > 50f && !stunned && !finalhit)
        {
            // Lower health gives a shorter gap. For example, in normal mode at 18 health the next
            // attack comes in 3 to 7 seconds, and in ultra hard mode at 10 health in 0.5 to 2
            // seconds.
            if (!gc.ultrahard)
            {
                if (health > 20)
                {
                    attackdelay = Random.Range(5f, 8f);
                    Attack();
                }
                else if (health <= 20 && health >= 15)
                {
                    attackdelay = Random.Range(3f, 7f);
                    Attack();
                }
                else if (health < 15 && health >= 5)
                {
                    attackdelay = Random.Range(3f, 6f);
                    Attack();
                }
                else if (health < 5)
                {
                    attackdelay = Random.Range(2f, 5f);
                    Attack();
                }            
            }
            else if (gc.ultrahard)
            {
                if (health > 50)
                {
                    attackdelay = Random.Range(3f, 8f);
                    Attack();
                }
                else if (health <= 50 && health >= 35)
                {
                    attackdelay = Random.Range(2f, 5f);
                    Attack();
                }
                else if (health < 35 && health >= 20)
                {
                    attackdelay = Random.Range(1f, 4f);
                    Attack();
                }
                else if (health < 20 && health >= 15)
                {
                    attackdelay = Random.Range(1f, 3f);
                    Attack();
                }
                else if (health < 15)
                {
                    attackdelay = Random.Range(.5f, 2f);
                    Attack();
                }
            }
        }

        // Every 5 seconds without a new hit the multiplier drops one step and the hit sound pitch
        // falls 0.1, undoing the rise from AddMultiplier.
        if (multiplier > 1)
        {
            multiplierdelay -= 1 * Time.deltaTime;
            if (multiplierdelay <= 0)
            {
                multiplierdelay = 5;
                multiplier--;
                hitsfx.pitch -= 0.1f;
                multiplyanim.SetTrigger("decrese");
                if (multiplier < 11)
                {
                    multiplierimg.sprite = multipliersheet[multiplier];
                }
            }
        }

        // After the final hit the music pitch climbs 0.1 per second, and once the final-hit line
        // ends, lasthit[1] loops.
        if (finalhit)
        {
            music.pitch += 0.1f * Time.deltaTime;
            if (!audioplayer.isPlaying)
            {
               audioplayer.clip = lasthit[1];
               audioplayer.loop = true;
               audioplayer.Play();
            }
            
        }

        // While the controller's timeout flag is set, a projectile is thrown at the player every
        // frame.
        if (gc.timeout)
        {
            transform.LookAt(player.position);
            Instantiate(throwprojectile, transform.position, transform.rotation);
        }
    }

    void OnTriggerEnter (Collider other)
    {
        // Projectiles only count once the fight has started, and the projectile is destroyed so it
        // registers only once.
        if (other.tag == "ProjectileThrow" && start == true)
        {
            Hit();
            Destroy(other.gameObject);
        }
    }

    void Attack ()
    {
        if (!attacking && !finalhit)
        {
            int r = 0; // Default random number, prevents randomizing multiple times if attacks don't simply work
            
            // Integer Random.Range excludes its maximum. Above 20 health (50 in ultra hard) r is 1
            // or 2, the next tier gives 1 to 4, then 1 to 6, and at 10 or less (20 in ultra hard)
            // 1 to 8. For example, normal mode at 12 health uses Range(1,7), so laser stars can
            // appear but chasing projectiles and GlitchMan cannot.
            if (health > 20 && !gc.ultrahard || health > 50 && gc.ultrahard)
            {
                r = Random.Range(1, 3);
            }
            else if (health <= 20 && health > 15 && !gc.ultrahard || health <= 50 && health > 35 && gc.ultrahard)
            {
                r = Random.Range(1, 5);
            }
            else if (health <= 15 && health > 10 && !gc.ultrahard || health <= 35 && health > 20 && gc.ultrahard)
            {
                r = Random.Range(1, 7);
            }
            else if (health <= 10 && !gc.ultrahard || health <= 20 && gc.ultrahard)
            {
                r = Random.Range(1, 9);
            }

            if (r != 0)
            {
                if (r == 1) // Regular projectiles
                {
                    transform.LookAt(player.position);
                    Instantiate(throwprojectile, transform.position, transform.rotation);
                }
                else if (r == 2) // Big Lasers
                {
                    Instantiate(biglaser, player.position, player.rotation);
                }
                else if (r == 3) // "Let's get our bodies shut down" (aka chaos)
                {
                    // Setting attacking blocks new attacks and pauses the phase timer until the
                    // chain clears it.
                    glitchesleft = Random.Range(10, 20);
                    attacking = true;
                    Chaos();
                }
                else if (r == 4) // Triple projectiles
                {
                    transform.LookAt(player.position);
                    Instantiate(tripleprojectile, transform.position, transform.rotation);
                }
                else if (r == 5) // Laggy Lasers
                {
                    glitchesleft = Random.Range(5, 10);
                    attacking = true;
                    ChaosButWithLasers();
                }
                else if (r == 6) // Laser stars (2343829348 reasons to hide)
                {
                    int ur = Random.Range(0, spawnpoints.Count);
                    // The laser star keeps the spawn point's x and z tilt but takes a random yaw
                    // from 0 to 180.
                    Instantiate(laserstar, spawnpoints[ur].position, Quaternion.Euler(spawnpoints[ur].eulerAngles.x, Random.Range(0f, 180f), spawnpoints[ur].eulerAngles.z));                    
                }
                else if (r == 7) // Projectiles (but they chase)
                {
                    glitchesleft = Random.Range(15, 25);
                    attacking = true;
                    ChaosButWithProjectiles();
                }
                else if (r == 8) // GlitchMan (the runner)
                {
                    // The spawned copy is switched on after it is created.
                    Instantiate(glitchman, transform.position, transform.rotation).SetActive(true);
                }
            }
        }
    }
    /// <summary>
    /// Spawns one glitch popup at a random spawn point every 0.3 seconds until glitchesleft reaches
    /// 0, then clears attacking; after the final hit the chain stops there.
    /// </summary>
    void Chaos ()
    {
        glitchesleft--;
        int r = Random.Range(0, spawnpoints.Count);
        Instantiate(glitchpopup, spawnpoints[r].position, spawnpoints[r].rotation);
        if (glitchesleft > 0 && !finalhit)
        {
            Invoke("Chaos", .3f);
        }
        else if (glitchesleft == 0 && !finalhit)
        {
            attacking = false;
        }
    }
    /// <summary>
    /// Same chain with big lasers every 0.6 seconds, each at a random yaw.
    /// </summary>
    void ChaosButWithLasers ()
    {
        glitchesleft--;
        int r = Random.Range(0, spawnpoints.Count);
        Instantiate(biglaser, spawnpoints[r].position, Quaternion.Euler(spawnpoints[r].eulerAngles.x, Random.Range(0f, 180f), spawnpoints[r].eulerAngles.z));
        if (glitchesleft > 0 && !finalhit)
        {
            Invoke("ChaosButWithLasers", .6f);
        }
        else if (glitchesleft == 0 && !finalhit)
        {
            attacking = false;
        }
    }
    /// <summary>
    /// Fires a projectile at the player every 0.4 seconds. When the player is within 50 units it
    /// retries after 1 second without using up a shot. The chain stops after the final hit.
    /// </summary>
    void ChaosButWithProjectiles ()
    {
        if (Vector3.Distance(player.position, transform.position) > 50f && !finalhit)
        {
            glitchesleft--;
            transform.LookAt(player.position);
            Instantiate(throwprojectile, transform.position, transform.rotation);
            if (glitchesleft > 0)
            {
                Invoke("ChaosButWithProjectiles", .4f);
            }
            else if (glitchesleft == 0)
            {
                attacking = false;
            }
        }
        else if (Vector3.Distance(player.position, transform.position) <= 50f && !finalhit)
        {
            Invoke("ChaosButWithProjectiles", 1f);
        }
    }

    /// <summary>
    /// Hits above 2 health are ordinary, the hit at 2 is the final hit, and the hit at 1 ends the
    /// fight. For example, in normal mode at 30 health, 28 ordinary hits bring it to 2, the 29th
    /// sets finalhit and leaves 1, and the 30th ends the fight.
    /// </summary>
    void Hit() ///////HITTT
    {
        // In timed mode every hit adds 5 seconds, and the killing hit adds a further 40.
        if (gc.timedmode)
        {
            gc.timeleft += 5;
        }
        if (health > 2)
        {
            if (party)
            {
                audioplayer.PlayOneShot(partyhorn);
                gc.sm.Add3DSubtitle("*PARTY HORN*",
                    partyhorn.length,
                    new Color32((byte)Random.Range(0, 256), (byte)Random.Range(0, 256), (byte)Random.Range(0, 256), 255),
                    transform);
                // Turning the confetti off and on shows it again even if it is still active from
                // the previous hit.
                confetti.SetActive(false);
                confetti.SetActive(true);
            }
            health--;
            anims.SetTrigger("hit");
            // One index picks both the clip and its subtitle, so hitsoundtexts must line up with
            // hitsounds.
            int r = Random.Range(0, hitsounds.Length);
            audioplayer.clip = hitsounds[r];
            audioplayer.Play();
            gc.sm.Add3DSubtitle(hitsoundtexts[r], hitsounds[r].length, gc.charactercolors[0], transform);
            // Halts the agent for 1 second, and the decrement cuts one second off the current
            // phase.
            stunned = true;
            agent.speed = 0;
            delay--;
            hitdelay = 1f;
            AddMultiplier();
        }
        else if (health == 2)
        {
            health--;
            anims.SetTrigger("finalhit");
            audioplayer.clip = lasthit[0];
            audioplayer.Play();
            // Three subtitle lines whose durations add up to about 10.07 seconds.
            gc.sm.AddChained3DSubtitle(new string[] {"Wait-", "Hey James what are you doing-", "*Incomprehensible*"}, new float[]
            {
                .948f,
                .910f,
                8.211f,
            }, new Color[] {gc.charactercolors[0], gc.charactercolors[0], gc.charactercolors[0]}, transform);
            finalhit = true;
            // No stun timer is set here; with finalhit on, Update no longer moves or un-stuns the
            // agent.
            agent.speed = 0;
            AddMultiplier();
        }
        else if (health == 1)
        {
             // Stored for later loads; FunValue skips its last-boss event once this is 2.
             PlayerPrefs.SetInt("purgatorymode", 2);
             otherrooms.SetActive(true);
             // Fixed indexes: the first four UI elements are hidden and the fifth shown, so
             // uielements needs at least five entries and exits at least four.
             uielements[0].SetActive(false);
             uielements[1].SetActive(false);
             uielements[2].SetActive(false);
             uielements[3].SetActive(false);
             uielements[4].SetActive(true);
             exits[0].SetActive(false);
             exits[1].SetActive(false);
             exits[2].SetActive(false);
             exits[3].SetActive(false);
             barriers.SetActive(false);
             phase2stuff.SetActive(false);
             music.Stop();
             cambop.enabled = false;
             RenderSettings.skybox = normalsky;
             RenderSettings.ambientLight = new Color32(255, 255, 255, 255); // Light goes back to normal
             RenderSettings.fogColor = new Color32(255, 255, 255, 255); // Fog goes back to normal
             playerlight.enabled = false;
             // Normal walking speeds replace the fixed fight speeds.
             playerscript.speed = 11;
             playerscript.sprintSpeed = 17;
             playerscript.slowSpeed = 8;
             gc.memetext.text = "Congratulations.";
             ui.SetActive(true);
             tip.SetActive(false);
             gc.inv.Clear();
             gc.ac.Achievement(11);
             // Removes the final-hit subtitle chain, found by its first line.
             gc.sm.RemoveSubtitle("Wait-");
             if (gc.timedmode)
             {
                 gc.timeleft += 40;
             }
             // Once the boss is destroyed, PlayerHealthController sees a null reference and
             // disables itself.
             Destroy(gameObject);
        }
    }

    /// <summary>
    /// There is a 1 in 10 chance, and only when no voice line is playing and before the final hit.
    /// r 1 uses mocking[0] or [1] (the player took damage), r 2 uses [2] or [3] (a projectile
    /// missed), and any other r does nothing.
    /// </summary>
    public void Mock (int r) // Regular, when hitting something or got hit by player
    {
        if (Random.Range(0, 10) == 0 && !audioplayer.isPlaying && !finalhit)
        {
            if (r == 1)
            {
                int ty = Random.Range(0, 2);
                audioplayer.clip = mocking[ty];
                audioplayer.Play();
                gc.sm.Add3DSubtitle(mockingtexts[ty], mocking[ty].length, gc.charactercolors[0], transform);
            }
            else if (r == 2)
            {
                int ty = Random.Range(2, 4);
                audioplayer.clip = mocking[ty];
                audioplayer.Play();
                gc.sm.Add3DSubtitle(mockingtexts[ty], mocking[ty].length, gc.charactercolors[0], transform);
            }
        }
    }

    /// <summary>
    /// Awards 50 points times the current multiplier before raising it. If the decay timer is
    /// nearly out (0.5 or less) it resets to 5, then gains 2.5. For example, the first hit at
    /// multiplier 1 with the timer at 5 gives 50 points, a 7.5 second timer and multiplier 2. A
    /// quick second hit gives 100 points, about 10 seconds and multiplier 3. The sheet needs at
    /// least 12 sprites.
    /// </summary>
    void AddMultiplier ()
    {
        hpbar.value = health;
		gc.points += 50 * multiplier;
		if (multiplierdelay <= 0.5f)
        {
            multiplierdelay = 5;
        }
        multiplierdelay += 2.5f;
        multiplier++;
        hitsfx.pitch += 0.1f;
        if (multiplier < 11)
        {
            multiplierimg.sprite = multipliersheet[multiplier];
            multiplyanim.SetTrigger("playe");
        }
        else if (multiplier >= 11)
        {
            multiplierimg.sprite = multipliersheet[11];
            multiplyanim.SetTrigger("playe");
        }
    }

    void Wander ()
    {
        // Integer Random.Range excludes the length, so any wander point can come up, including the
        // one just reached.
        wanderpointid = Mathf.RoundToInt(Random.Range(0, wanderpoints.Length));
        agent.SetDestination(wanderpoints[wanderpointid].position);
    }
}
