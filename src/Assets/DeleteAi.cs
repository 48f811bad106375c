/*
 * Drives an enemy NavMeshAgent through two stages. In the roaming stage it wanders between points,
 * chases the player when a raycast sees them, heads for a playing tape, and ends the game on
 * contact. In the boss stage, entered through GoToBossPoint, thrown projectiles lower its health
 * through Hit. Update handles per-frame timers, speed ramps and the switches into the boss chase
 * and into phase two, while FixedUpdate runs the sight check and the death exit. Flags such as
 * chase, bossfight, gottobosspoint, bosschase and phase2starting gate one another, and when phase
 * two's intro music ends the object starts the phase2 component and destroys itself.
 */
using UnityEngine;
using UnityEngine.AI;
using TMPro;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class DeleteAi : MonoBehaviour
{
    public NavMeshAgent agent;
    public bool party;
    public AudioSource audioplayer;
    public AudioSource chaseaudio;
    public AudioSource jumpscare;
    public AudioClip[] wanderlines;
    public string wanderline0line1;
    public AudioClip[] jumpscarelines;
    public AudioClip[] spottedlines;
    public AudioClip[] spawninglines;
    public AudioClip slippingline;
    public PlayerControlScript player;
    public GameObject playerconfetti;
    public CharacterController cc;
    public InventoryScript inv;
    public Camera playercam;
    public GameObject jumpscarecam;
    public Transform playerpos;
    public Light chaselight;
    public SpriteRenderer image;
    public Sprite[] sprites;
    public GameObject normalsprite;
    public GameObject frozensprite;
    public Transform tapeplayer;
    public Transform[] bossstartpoints;
    public Transform[] wanderpoints;
    /// <summary>
    /// Index into wanderpoints, picked at random by Wander each time a new destination is chosen.
    /// </summary>
    int wanderpointid;
    public bool frozen;
    float frozendelay;
    public bool heardplayer;
    /// <summary>
    /// Counted down by one per frame in which the wander branch runs, not scaled by time; once it
    /// falls below 1, heardplayer is cleared and wandering resumes.
    /// </summary>
    public int heardelay;
    public bool chase;
    public bool spawning;
    public GameObject tip;
    /// <summary>
    /// Seconds of chase left. A sighting sets it to 15–25 s with the flashlight on or 5–15 s with
    /// it off, and a time-out sets it to 99; the wander branch in Update only runs once it is at or
    /// below zero.
    /// </summary>
    float chasedelay;
    public bool killedplayer;
    public GetPushedScript  pushingfun;
    /// <summary>
    /// Remembers that the current slip's voice line has started, so the line plays once per slip
    /// and is stopped when the slip ends.
    /// </summary>
    bool slippingfunningyummyfun;
    public bool altvoiceline;
    public bool bossfight;
    /// <summary>
    /// Set once the agent enters the BossPoint trigger; it stops the intro from replaying and is
    /// required before the boss chase can begin.
    /// </summary>
    bool gottobosspoint;
    public Animator anims;
    public bool bosschase;
    public bool phase2starting;
    /// <summary>
    /// Stun timer in seconds; Hit sets it to 1 on each middle hit.
    /// </summary>
    float delay;
    public bool stunned;
    public float speed;
    /// <summary>
    /// Speed used on ultrahard. It starts from speed when the boss chase begins, grows slowly
    /// during that chase, and is what a stun restores on ultrahard instead of speed.
    /// </summary>
    float myspeed;
    public GameObject ui;
    public GameObject bossui;
    public Slider hpbar;
    public AudioClip introline;
    public AudioClip introlineloop;
    public AudioClip introhitline;
    public AudioClip[] hitsounds;
    public AudioClip partyhorn;
    public GameObject confetti;
    public AudioClip phase2introline;
    public string[] hitsoundtexts;
    public AudioSource hitsfx;
    public AudioSource[] music;
    public AudioClip phase2intro;
    public AudioClip introhit;
    public GameObject startprojectiles;
    public GameObject spawner;
    public CrazyScript cambop;
    public ProjectileSpawner spawnerscript;
    public GameObject holder;
    public ProjectileHolder projectileholder;
    public Light playerlight;
    public GameController gc;
    public GameObject haiclone;
    public GameObject items;
    public GameObject barriers;
    public GameObject[] exits;
    /// <summary>
    /// The boss start index last passed to GoToBossPoint; the exits entry with the same index is
    /// reactivated on reaching the boss point.
    /// </summary>
    int lastexitid;
    public GameObject phase2stuff;
    public GameObject[] healthbars;
    public DeletePhase2Ai phase2;
    /// <summary>
    /// Resting speed. Post-chase slowdown eases toward it, and the end of a spawning line restores
    /// it; Start raises it to 50 in speedy mode.
    /// </summary>
    public float defaultspeed = 25f;
    /// <summary>
    /// Traced through Hit: the first hit takes 21 to 20, nineteen middle hits take 20 down to 1,
    /// and the hit at 1 starts phase two, so a fight takes 21 hits.
    /// </summary>
    public int health = 21;
    public int maxhealth = 21;
    /// <summary>
    /// Seconds from the start of phase two until the player is moved; Hit resets it to the same
    /// value when phase two begins.
    /// </summary>
    float teleporttocafe = 21.348f;
    /// <summary>
    /// Seconds until the score multiplier drops one step.
    /// </summary>
    float multiplierdelay = 5f;
    public int multiplier = 1;
    public Image multiplierimg;
    public Sprite[] multipliersheet;
    public Animator multiplyanim;
    // Start is called before the first frame update
    void Start()
    {
        // Replaces any inspector-assigned agent with the component on this object, then doubles
        // the speeds in speedy mode.
        agent = GetComponent<NavMeshAgent>();
        if (gc.speedy == true)
        {
            agent.speed = 50;
            defaultspeed = 50;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Wander
        if (agent.velocity.magnitude <= 1 & frozen == false & chasedelay <= 0 & bossfight == false & killedplayer == false & inv.tapeplaying == false & Time.timeScale != 0)
        {
            // This block runs only while the agent has nearly stopped (speed at most 1), the chase
            // timer has run out, and there is no boss fight, death, playing tape or zero time
            // scale. A new destination is therefore picked only after the last one is reached or
            // the agent stalls, and while heardplayer is set the current course is kept.
            if (heardplayer == false)
            {
                Wander();
            }
            // Per-frame countdown; see the heardelay field.
            heardelay -= 1;
            if (heardelay < 1)
            {
                heardplayer = false;
            }

            // Every stopped frame in this state also resets the chase look: normal light and no
            // chase music.
            chase = false;
            chaselight.intensity = 5;
            chaseaudio.Stop();
            // Delete Ai voicelines
            if (Random.Range(0, 200) == 0 & audioplayer.isPlaying == false)
            {
                // The integer Random.Range excludes its upper bound, so the index is 0–10.
                // wanderlines must therefore hold at least 11 clips, and RandomSubtitles has a
                // branch for each index. The 1-in-200 roll is per eligible frame and only fires
                // when nothing else is playing.
                int whichvoiceline = Random.Range(0, 11);
                audioplayer.clip = wanderlines[whichvoiceline];
                audioplayer.Play();

                RandomSubtitles(whichvoiceline);
            }
        }
        // Edge detection on pushingfun.slipping. On the first frame of a slip, the line and its
        // chained subtitles start once; on the first frame after it ends, the audio stops and the
        // subtitle is removed by its first text, "WOAH!".
        if (pushingfun.slipping == true & slippingfunningyummyfun == false)
        {
            slippingfunningyummyfun = true;
            audioplayer.clip = slippingline;
            audioplayer.Play();
            gc.sm.AddChained3DSubtitle(new string[] { "WOAH!", "WOOAH!", "WOOOAAOOOOAOAOOOOOOAOOH!" }, new float[] { 0.722f, 0.592f, 4.500f }, new Color[] { gc.charactercolors[0], gc.charactercolors[0], gc.charactercolors[0] }, this.transform);
        }
        else if (pushingfun.slipping == false & slippingfunningyummyfun == true)
        {
            slippingfunningyummyfun = false;
            audioplayer.Stop();
            gc.sm.RemoveSubtitle("WOAH!");
        }
        if (chase == true & bossfight == false & killedplayer == false)
        {
            // During a normal chase, speed climbs 4 units per second with no cap here and the
            // chase timer counts down. Chase is reissued only when the agent has nearly stopped;
            // FixedUpdate also reissues it while the player stays in sight.
            agent.speed += 4 * Time.deltaTime;
            chasedelay -= 1 * Time.deltaTime;
            if (agent.velocity.magnitude <= 1)
            {
                Chase();
            }
        }
        else if (chase == false & bossfight == false & killedplayer == false)
        {
            // Outside a chase, speed eases back at 1 unit per second until it reaches
            // defaultspeed; from 45 down to 25 this takes 20 s.
            if (agent.speed > defaultspeed)
            {
                agent.speed -= 1 * Time.deltaTime;
            }
        }
        if (bosschase == true & killedplayer == false)
        {
            // During the boss chase the destination is reset to the player every frame.
            Chase();

            if (gc.ultrahard == true & phase2starting == false)
            {
                // On ultrahard, agent.speed and myspeed both creep up 0.2 per second until phase
                // two. They stay in step, so a stun restores the raised value.
                agent.speed += 0.2f * Time.deltaTime;
                myspeed += 0.2f * Time.deltaTime;
            }
        }

        // Tapes
        if (inv.tapeplaying == true & bossfight == false & chase == false)
        {
            // While a tape plays outside a chase, the agent heads for the tape player and gains 15
            // units per second with no cap here. Afterwards the 1-per-second decay brings it back
            // toward defaultspeed.
            agent.speed += 15 * Time.deltaTime;
            agent.SetDestination(tapeplayer.position);
        }

        // The boss chase starts once the first hit has landed (health below max), the agent has
        // reached the boss point, and the non-looping intro-hit clip that Hit put in music[0] has
        // finished. A zero time scale blocks the switch.
        if (bosschase == false & health < maxhealth & music[0].isPlaying == false & bossfight == true & gottobosspoint == true & Time.timeScale != 0)    // If not playing the normal music anymore
        {
            // Seeds myspeed from speed so that ultrahard increments start from the boss speed.
            myspeed = speed;
            bosschase = true;
            music[1].Play();
            cambop.enabled = true;
            audioplayer.loop = false;
            agent.speed = speed;
            spawner.SetActive(true);
            bossui.SetActive(true);
            confetti.SetActive(false);
        }
        // Phase two begins when the phase2intro clip in music[0] finishes. This block configures
        // and starts the phase2 AI, resets the multiplier and hit pitch, swaps the health bars and
        // destroys this GameObject. Destroy takes effect at the end of the frame, so the checks
        // below still run once.
        if (phase2starting == true & music[0].isPlaying == false & Time.timeScale != 0)
        {
            if (gc.speedy==true)
            {
                phase2.agent.speed = 90;
            }
            phase2.start = true;
            multiplierdelay = 5;
            multiplier = 1;
            hitsfx.pitch = 1;
            music[2].Play();
            cambop.enabled = true;
            healthbars[0].SetActive(false);
            healthbars[1].SetActive(true);
            healthbars[2].SetActive(true);
            bossui.SetActive(true);
            Destroy(this.gameObject);

        }
        // Stunned
        if (stunned == true)
        {
            // The stun lasts delay seconds. When it ends, the agent gets speed back (myspeed on
            // ultrahard) and the confetti is hidden.
            delay -= 1 * Time.deltaTime;
            if (delay <= 0)
            {
                stunned = false;
                agent.speed = speed;
                if (gc.ultrahard==true)
                {
                    agent.speed = myspeed;
                }
                confetti.SetActive(false);
            }
        }
        
        if (phase2starting == true)
        {
            // Counts down from 21.348 s after phase two starts. The phase2stuff.activeSelf check
            // makes the teleport happen only once.
            teleporttocafe -= 1 * Time.deltaTime;
            if (teleporttocafe < 0f & phase2stuff.activeSelf==false)
            {
                // The CharacterController is disabled around the direct position write so the
                // controller does not undo the move; only x and z change, keeping the player's
                // height.
                cc.enabled = false;
                playerpos.position = new Vector3(5f, playerpos.position.y, 435f);
                phase2stuff.SetActive(true);
                normalsprite.SetActive(false);
                phase2.party = party;
                chaselight.enabled = false;
                cc.enabled = true;
            }
            // While paused, the phase-two intro is frozen by setting its pitch to 0 rather than
            // pausing the source, and unpausing sets it back to 1. Comparing the current pitch
            // makes each switch happen once.
            if (gc.gamepaused==true & music[0].pitch==1) {
                music[0].pitch = 0;
            }
            else if (gc.gamepaused == false & music[0].pitch == 0)
            {
                music[0].pitch = 1;
            }
        }

        // Decrese multiplier
        if (multiplier > 1)
        {
            // The multiplier drops one step every 5 s after the last change, and each step lowers
            // hit pitch by 0.1, mirroring AddMultiplier. From 3 it reaches 2 after 5 s and 1 after
            // 10 s, then stops. The sprite only changes below 11.
            multiplierdelay -= 1 * Time.deltaTime;
            if (multiplierdelay <= 0f)
            {
                multiplierdelay = 5;
                multiplier -= 1;
                hitsfx.pitch -= 0.1f;
                multiplyanim.SetTrigger("decrese");
                if (multiplier < 11)
                {
                    multiplierimg.sprite = multipliersheet[multiplier];
                }
            }
        }

        if (health == 1 & stunned == false & phase2starting == false)
        {
            // At 1 health and not stunned, the boss speeds up by 10 per second and the boss music
            // pitch rises 0.1 per second until the final hit.
            agent.speed += 10f * Time.deltaTime;
            music[1].pitch += 0.1f * Time.deltaTime;
        }

        if (gc.timeout == true & bosschase == false & bossfight == false)
        {
            // A time-out outside the boss fight forces a chase that does not end, because
            // chasedelay 99 is rewritten every frame and the wander branch needs it at zero.
            // Inside the boss chase, a time-out instead adds 20 units per second to the boss
            // speed.
            chasedelay = 99;
            Chase();
            chase = true;
            chaselight.intensity = 10;
            if (chaseaudio.isPlaying == false)
            {
                chaseaudio.Play();
            }
        }
        else if (gc.timeout == true & bosschase == true & bossfight == true)
        {
            agent.speed += 20f * Time.deltaTime;
        }

        if (spawning == true & audioplayer.isPlaying==false)
        {
            // RecieveNotebookCount sets speed to 0 during a spawning line; this restores
            // defaultspeed once the line ends. While spawning is set, the sight raycasts in
            // FixedUpdate are also skipped.
            spawning = false;
            agent.speed = defaultspeed;
        }
    }
    public void RecieveNotebookCount()
    {
        // Acts only when gc.memes is exactly 5 or 8 and no chase is running; other counts do
        // nothing.
        if (gc.memes == 5 & chase == false)
        {
            tip.SetActive(false);
            gc.Characters.SetActive(true);  // Activate the other AIs
            // At 5, the other characters are switched on and the existing hai agent is warped to
            // this position. The agent freezes until the line ends.
            gc.haiagent.Warp(this.transform.position);  // the best way to teleport the hai ai
            audioplayer.clip = spawninglines[0];
            audioplayer.Play();

            gc.sm.AddChained3DSubtitle(new string[] { "Okay, you know what? I've had enough.", "I'm just gonna spawn in this idiot and-", "Wh- What the hell???", "Uh- Whatever i hope this works." }, new float[] { 1.895f, 2.473f, 2.467f, 1.539f },  new Color[] {gc.charactercolors[0],gc.charactercolors[0] ,gc.charactercolors[0] ,gc.charactercolors[0] }, this.transform);
            spawning = true;
            agent.speed = 0;
        }
        else if (gc.memes == 8 & chase == false)
        {
            // At 8, a new copy of gc.haiobj is created here and stored in haiclone, which
            // GoToBossPoint later hides.
            haiclone = Instantiate(gc.haiobj, this.transform.position, this.transform.rotation);     // Spawn a hai ai
            audioplayer.clip = spawninglines[1];
            audioplayer.Play();

            gc.sm.AddChained3DSubtitle(new string[] { "Oh you're still not dead?", "LET'S ADD ANOTHER ONE THEN!" }, new float[] { 1.460f, 1.518f }, new Color[] {gc.charactercolors[0], gc.charactercolors[0] }, this.transform);
            spawning = true;
            agent.speed = 0;
        }
    }
    void RandomSubtitles(int line)
    {
        // Maps a wander clip index to its subtitles; indices outside 0–10 show nothing. Each
        // chained call pairs its text, duration and colour arrays entry by entry. Index 0 takes
        // its first text from the wanderline0line1 field.
        if (line == 0)
        {
            gc.sm.AddChained3DSubtitle(new string[] { wanderline0line1, "*Mocking*", "SHUT UP!", "You did this to yourself!", "...Idiot." }, new float[] { 2.900f, 1.000f, 1.000f, 3.000f, 2.000f }, new Color[] {gc.charactercolors[0], gc.charactercolors[0], gc.charactercolors[0], gc.charactercolors[0], gc.charactercolors[0] }, this.transform);
        }
        else if (line == 1)
        {
            gc.sm.Add3DSubtitle("Y'know this would've been over MUCH FASTER if you just gave up.", 4f,  gc.charactercolors[0], this.transform);
        }
        else if (line == 2)
        {
            gc.sm.AddChained3DSubtitle(new string[] { "How did you even believe in the theory that killing us would free us from the game?", "Like seriously,", "how do you believe that?" }, new float[] { 4.800f, 0.900f, 1.200f }, new Color[] {gc.charactercolors[0], gc.charactercolors[0], gc.charactercolors[0] }, this.transform);
        }
        else if (line == 3)
        {
            gc.sm.Add3DSubtitle("Oooh i'm gonna find you!", 2f, gc.charactercolors[0], this.transform);
        }
        else if (line == 4)
        {
            gc.sm.AddChained3DSubtitle(new string[] { "Okay this is actually getting annoying", "can you like...", "...Stop?" }, new float[] { 1.400f, 0.500f, 0.400f }, new Color[] {gc.charactercolors[0], gc.charactercolors[0], gc.charactercolors[0] }, this.transform);
        }
        else if (line == 5)
        {
            gc.sm.Add3DSubtitle("*Humming*", 2.5f, gc.charactercolors[0], this.transform);
        }
        else if (line == 6)
        {
            gc.sm.Add3DSubtitle("This is not going to get you anywhere you know?", 2.200f, gc.charactercolors[0], this.transform);
        }
        else if (line == 7)
        {
            gc.sm.AddChained3DSubtitle(new string[] { "Hey you wanna know a pro tip?", "If i see you...", "you better start running." }, new float[] { 2.500f, 0.900f, 0.600f }, new Color[] {gc.charactercolors[0], gc.charactercolors[0] ,gc.charactercolors[0] }, this.transform);
        }
        else if (line == 8)
        {
            gc.sm.AddChained3DSubtitle(new string[] { "Dude, i am seriously not asking for much,", "all you have to do is close the game.", "Like what do you want a tutorial? ..On how to close the game?", "s-<br>step-<br>Step 1: Press ALT F4. or something.<br>...Y'know?", "That- that's not difficult to do. Like press ALT and then F4.", "Like- Press- Like- <br>...Hold on, no like-", "Press ALT and then press F4 while you're still holding ALT." }, new float[] { 2.236f, 2.183f, 4.992f, 4.759f, 4.222f, 2.576f, 3.739f }, new Color[] {gc.charactercolors[0], gc.charactercolors[0] ,gc.charactercolors[0] ,gc.charactercolors[0] ,gc.charactercolors[0], gc.charactercolors[0] ,gc.charactercolors[0]  }, this.transform);
        }
        else if (line == 9)
        {
            gc.sm.AddChained3DSubtitle(new string[] { "UUUUUUGH...", "...", "I am like- seriously-", "I- I do not have the energy to do this right now." }, new float[] { 1.848f, 2.207f, 1.867f, 3.095f }, new Color[] {gc.charactercolors[0], gc.charactercolors[0] ,gc.charactercolors[0] ,gc.charactercolors[0]}, this.transform);
        }
        else if (line == 10)
        {
            gc.sm.Add3DSubtitle("I swear i am GOING TO<br>LOSE IT!", 2.400f, gc.charactercolors[0], this.transform);
        }
    }
    private void FixedUpdate()
    {
        Ray ray = new Ray();
        RaycastHit hit;

        // Casts a ray from 2 units above the agent toward the player, with unlimited length and a
        // fixed layer mask, ignoring triggers. The player counts as seen only if the first hit is
        // tagged Player. With the flashlight on there is no range limit; with it off, the player
        // must also be within 55 units and the chase is shorter.
        if (player.flashlight.enabled == true & bossfight == false & killedplayer == false & spawning == false)
        {
            Vector3 dir = playerpos.position - transform.position;
            ray.origin = transform.position + Vector3.up * 2;
            ray.direction = dir;

            if (Physics.Raycast(ray, out hit, Mathf.Infinity, 769, QueryTriggerInteraction.Ignore))
            {
                if (hit.transform.tag == "Player" & frozen == false)
                {
                    Chase();
                    // Re-rolled on every physics step the player stays visible, so the countdown
                    // only really runs after sight is lost.
                    chasedelay = Random.Range(15f, 25f);
                    chase = true;
                    chaselight.intensity = 10;
                    if (chaseaudio.isPlaying == false)
                    {
                        chaseaudio.Play();
                    }
                }
            }
        }
        else if (player.flashlight.enabled == false & bossfight == false & killedplayer == false & spawning == false)
        {
            Vector3 dir = playerpos.position - transform.position;
            ray.origin = transform.position + Vector3.up * 2;
            ray.direction = dir;

            if (Physics.Raycast(ray, out hit, Mathf.Infinity, 769, QueryTriggerInteraction.Ignore))
            {
                if (hit.transform.tag == "Player" & frozen == false & Vector3.Distance(playerpos.position, transform.position) < 55)
                {
                    Chase();
                    chasedelay = Random.Range(5f, 15f);
                    chase = true;
                    chaselight.intensity = 10;
                    if (chaseaudio.isPlaying == false)
                    {
                        chaseaudio.Play();
                    }
                }
            }
        }
        // After a kill, the level geometry is re-randomised every physics step until the jumpscare
        // audio ends.
        if (killedplayer == true)
        {
            ShakeEverything();
            if (jumpscare.isPlaying==false)
            {
                if (bossfight == false)
                {
                    // Outside the boss fight, the outcome depends on the nocrash preference: 0
                    // quits the application, and 1 clears the killer key and loads scene 3. Any
                    // other value does nothing, so the shaking continues.
                    if (PlayerPrefs.GetInt("nocrash") == 0)
                    {
                        Application.Quit();
                    }
                    else if (PlayerPrefs.GetInt("nocrash") == 1)
                    {
                        PlayerPrefs.SetString("killer", "");
                        SceneManager.LoadScene(3);
                    }
                }
                else if (bossfight == true)
                {
                    // A boss-fight death flags StartFromBoss and loads scene 6.
                    PlayerPrefs.SetInt("StartFromBoss", 1);
                    SceneManager.LoadScene(6);
                }
            }

        }
    }
    void Wander()
    {
        if (heardplayer == false & bossfight == false)
        {
            // The integer Random.Range already returns 0 to Length−1, so RoundToInt changes
            // nothing. wanderpoints must not be empty, and the same point can be picked twice in a
            // row.
            wanderpointid = Mathf.RoundToInt(Random.Range(0, wanderpoints.Length));
            agent.SetDestination(wanderpoints[wanderpointid].position);
        }
    }
    void Chase()
    {
        if (bossfight == false)
        {
            // Outside the boss fight on ultrahard, being chased is fatal at once: the same kill
            // sequence as a touch, without the jumpscare line. Otherwise the agent just targets
            // the player.
            if (gc.ultrahard == false)
            {
                agent.SetDestination(playerpos.position);
            }
            else if (gc.ultrahard == true)
            {
                player.gameover = true;
                jumpscare.Play();
                killedplayer = true;
                playercam.enabled = false;
                jumpscarecam.SetActive(true);
                ui.SetActive(false);
            }
        }
        else if (bossfight == true)
        {
            agent.SetDestination(playerpos.position);
        }
    }
    public void GoToBossPoint(int pointid)
    {
        // Starts the boss stage. pointid must be a valid index into both bossstartpoints and
        // exits. Speed 150 rushes the agent to the start point. Roaming items, the other
        // characters and the clone are hidden, and barriers go up; the BossPoint trigger handles
        // the rest.
        bossfight = true;
        agent.speed = 150;
        agent.SetDestination(bossstartpoints[pointid].position);
        lastexitid = pointid;
        gc.music[2].Stop();
        chaseaudio.Stop();
        audioplayer.Stop();
        items.SetActive(false);
        barriers.SetActive(true);
        gc.Characters.SetActive(false);
        haiclone.SetActive(false);
    }
    private void OnTriggerEnter(Collider other)
    {
        // A touch kills outside the boss fight whenever the boss is not stunned. Inside the boss
        // fight, it kills only during the boss chase and before phase two starts.
        if (other.name == "Player" & killedplayer == false & stunned == false & bossfight == false || other.name == "Player" & killedplayer == false & stunned == false & bossfight == true & bosschase == true & phase2starting==false)
        {
            if (stunned == false)
            {
                player.gameover = true;
                jumpscare.Play();
                killedplayer = true;
                playercam.enabled = false;
                jumpscarecam.SetActive(true);
                ui.SetActive(false);
                // One time in four, one of two jumpscare clips is assigned to audioplayer and its
                // matching subtitles are shown.
                int random = Random.Range(0, 4);
                if (random == 0)
                {
                    int whichjumpscareline = Random.Range(0, 2);
                    audioplayer.clip = jumpscarelines[whichjumpscareline];
                    if (whichjumpscareline == 0)
                    {
                        gc.sm.AddChained3DSubtitle(new string[] { "...", "Haha!" }, new float[] { 0.300f, 0.500f }, new Color[] {gc.charactercolors[0], gc.charactercolors[0] }, this.transform);
                    }
                    else if (whichjumpscareline == 1)
                    {
                        gc.sm.AddChained3DSubtitle(new string[] { "You look like an idiot right now.", "Do you realise how much of an idiot you look like right now?" }, new float[] { 1.500f, 2.500f }, new Color[] {gc.charactercolors[0], gc.charactercolors[0] }, this.transform);
                    }
                }
            }
        }
        if (other.name == "BossPoint" & gottobosspoint == false & bossfight == true)
        {
            // Runs once per fight because of gottobosspoint. In speedy mode the boss speed becomes
            // 60. altvoiceline swaps the long intro subtitles for a short pair.
            exits[lastexitid].SetActive(true);

            if (gc.speedy==true)
            {
                speed = 60;
            }
            audioplayer.clip = introline;
            audioplayer.Play();
            if (altvoiceline == false)
            {
                gc.sm.AddChained3DSubtitle(new string[] { "A HA HA!", "YOU IDIOT!!!", "Did you REALLY think there was an ending to this mode?", "No!", "No no no what-", "You are actually just stupid!", "LOOK WHAT I DID!", "I CLOSED THE LAST EXIT", "WHICH MEANS YOU'RE SOFTLOCKED FOREVER!", "You have 2 options here buddy.", "Either LEAVE THE GAME", "..FOREVER", "Or...", "A- actually wait...", "Wait- no-", "actually-", "Wait actually-", "There's not really anything else you could do.", "Um...", "Whatever.", "Y- yeah but STILL!", "STILL Y-", "*Stuttering*", "YOU LOST!", "YOU FAILED!", "Y- YOU CAN'T DO-", "???", "I will never let you play this game again.", "I will never let you play any other mode AGAIN!", "Ha HA HA HA!" }, new float[] { 1.186f, 1.700f, 4.100f, 0.900f, 1.200f, 3.200f, 0.900f, 1.300f, 2.200f, 2.300f, 1.400f, 1.100f, 1.400f, 1.300f, 0.700f, 2.700f, 1.400f, 1.800f, 2.300f, 2.000f, 2.400f, 0.600f, 0.900f, 0.900f, 2.400f, 1.300f, 0.300f, 2.700f, 4.100f, 2.100f }, new Color[] {gc.charactercolors[0], gc.charactercolors[0], gc.charactercolors[0], gc.charactercolors[0] ,gc.charactercolors[0] ,gc.charactercolors[0], gc.charactercolors[0] ,gc.charactercolors[0] ,gc.charactercolors[0] ,gc.charactercolors[0], gc.charactercolors[0] ,gc.charactercolors[0] ,gc.charactercolors[0] ,gc.charactercolors[0] ,gc.charactercolors[0], gc.charactercolors[0] ,gc.charactercolors[0] ,gc.charactercolors[0] ,gc.charactercolors[0], gc.charactercolors[0] ,gc.charactercolors[0] ,gc.charactercolors[0] ,gc.charactercolors[0], gc.charactercolors[0] ,gc.charactercolors[0] ,gc.charactercolors[0] ,gc.charactercolors[0], gc.charactercolors[0] ,gc.charactercolors[0], gc.charactercolors[0] ,gc.charactercolors[0], gc.charactercolors[0]  }, this.transform);
            }
            else if (altvoiceline == true)
            {
                gc.sm.AddChained3DSubtitle(new string[] { "..", "Just get to the point." }, new float[] { 0.900f, 0.500f }, new Color[] { gc.charactercolors[0], gc.charactercolors[0] }, this.transform);
            }
            // Starts the intro track that Hit later replaces. Enables the opening projectiles and
            // the holder, takes the flashlight away in favour of playerlight, and replaces the
            // ambient light.
            music[0].Play();
            gottobosspoint = true;
            playerconfetti.SetActive(false);
            startprojectiles.SetActive(true);
            ui.SetActive(false);
            holder.SetActive(true);
            player.hasflashlight = false;
            player.flashlight.enabled = false;
            playerlight.enabled = true;
            RenderSettings.ambientLight = new Color32(60,14,17,0);
            if (inv.tpparticles.activeSelf==true)
            {
                inv.tpparticles.SetActive(false);
            }
        }
        // Each projectile tagged ProjectileThrow counts as one hit and is destroyed; once phase
        // two starts they are ignored.
        if (other.tag == "ProjectileThrow" & phase2starting == false)
        {
            Hit();
            Destroy(other.gameObject);
        }
    }
    void ShakeEverything()
    {
        // Scans every GameObject in the scene on each call and tilts those whose names start with
        // Wall, Floor or Ceiling to random angles of 0–90° on each axis.
        GameObject[] objects = FindObjectsOfType<GameObject>();
        foreach (GameObject go in objects)
        {
            if (go.name.StartsWith("Wall") | (go.name.StartsWith("Floor")) | (go.name.StartsWith("Ceiling")))
            {
                float x = UnityEngine.Random.Range(0f, 90f);
                float y = UnityEngine.Random.Range(0f, 90f);
                float z = UnityEngine.Random.Range(0f, 90f);
                go.transform.rotation = Quaternion.Euler(x, y, z);
            }
        }
    }
    void Hit()
    {
        // Hit picks one of three stages by health. The first stage applies only at full health: it
        // adds 35 s in timed mode, stops the opening projectiles and restarts the projectile
        // sequence at 0.
        if (health == maxhealth)
        {
            if (gc.timedmode == true)
            {
                gc.timeleft += 35;
            }

            health -= 1;
            anims.SetTrigger("hit");
            startprojectiles.SetActive(false);
            projectileholder.projectileid = 0;
            // The intro-hit clip plays once without looping; Update starts the boss chase when it
            // ends. Until then the agent is held at 0, and the player's three speeds are set to
            // the boss speed.
            music[0].clip = introhit;
            music[0].Play();
            music[0].loop = false;
            YIPPIE();
            audioplayer.clip = introhitline;
            audioplayer.Play();

            gc.sm.RemoveSubtitle("A HA HA!");
            gc.sm.AddChained3DSubtitle(new string[] { "#!*&&*!IGEWISK389*#(@@#*))", "OH!","OH OKAY!","SO THAT'S HOW YOU WANNA PLAY THIS GAME HUH?", "I AM GOING TO MAKE YOU REGRET EVERY SINGLE LIFE CHOICE YOU HAVE MADE UP TO THIS POINT.", "!#%^&!@(%#(^*!(*!*^$@!*^$*!(%^#(!)))))" }, new float[] { 1.679f,0.916f,1.528f,2.250f,4.881f,1.160f }, new Color[] {gc.charactercolors[0], gc.charactercolors[0], gc.charactercolors[0], gc.charactercolors[0], gc.charactercolors[0], gc.charactercolors[0] }, this.transform);

            agent.speed = 0;
            player.speed = speed;
            player.sprintSpeed = speed;
            player.slowSpeed = speed;
        }
        else if (health < maxhealth & health > 1 & bosschase == true)
        {
            // Middle hits count only during the boss chase, so hits between the first hit and the
            // chase starting are ignored. Each adds 5 s in timed mode and stuns the boss for 1 s.
            // It also raises the boss and player speeds together by 4: from 40, five hits give 60.
            if (gc.timedmode == true)
            {
                gc.timeleft += 5;
            }

            health -= 1;
            anims.SetTrigger("hit");
            stunned = true;
            myspeed += 4;
            speed += 4;
            player.speed = speed;
            player.sprintSpeed = speed;
            player.slowSpeed = speed;
            delay = 1f;
            agent.speed = 0;
            // One random index selects both the clip and its text, so hitsoundtexts must be at
            // least as long as hitsounds.
            int random = Random.Range(0, hitsounds.Length);
            YIPPIE();
            audioplayer.clip = hitsounds[random];
            audioplayer.Play();
            gc.sm.Add3DSubtitle(hitsoundtexts[random], hitsounds[random].length, gc.charactercolors[0], this.transform);
            AddMultiplier();
            // Each middle hit shortens the spawner interval by 0.3 s (5.7 s over all 19) and
            // speeds up the music and camera beat in step.
            spawnerscript.interval -= 0.3f;
            music[1].pitch += 0.0025f;
            cambop.beatlength -= 0.0025f;
        }
        else if (health == 1)
        {
            // The final hit, at health 1, adds 22 s in timed mode, stops the boss music and plays
            // phase2intro on music[0]. Update watches for the end of that clip to start phase two.
            if (gc.timedmode == true)
            {
                gc.timeleft += 22;
            }

            health -= 1;
            agent.speed = 0;
            speed = 0;
            music[1].Stop();
            music[0].clip = phase2intro;
            music[0].Play();
            YIPPIE();
            audioplayer.clip = phase2introline;
            audioplayer.Play();
            gc.sm.AddChained3DSubtitle(new string[] { "Ugh...", "Y'know what?", "I think that's enough.", "Did you SERIOUSLY think that was all i was capable of?", "NO!!!", "I've had enough of holding back.", "I'm ending this","RIGHT HERE.","RIGHT NOW."}, new float[] { 0.549f,1.166f,1.756f,4.020f, 1.880f,2.072f,1.250f,1.194f,1.098f }, new Color[] {gc.charactercolors[0], gc.charactercolors[0], gc.charactercolors[0], gc.charactercolors[0], gc.charactercolors[0], gc.charactercolors[0], gc.charactercolors[0], gc.charactercolors[0], gc.charactercolors[0] }, this.transform);

            cambop.enabled = false;
            // Restores the beat length, undoing the per-hit decrements.
            cambop.beatlength = 0.3243f;
            spawner.SetActive(false);
            bossui.SetActive(false);

            // The player's speed is fixed for the phase-two run-up: 30, or 80 in speedy mode.
            if (gc.speedy==false)
            {
                player.speed = 30;
                player.sprintSpeed = 30;
                player.slowSpeed = 30;
            }
            else if (gc.speedy == true)
            {
                player.speed = 80;
                player.sprintSpeed = 80;
                player.slowSpeed = 80;
            }

            teleporttocafe = 21.348f;
            phase2starting = true;
        }
    }
    void YIPPIE()
    {
        // Only in party mode. The horn plays as a one-shot so it does not replace audioplayer's
        // clip, and its subtitle gets a random opaque colour. Toggling the confetti off and then
        // on restarts it.
        if (party == true)
        {
            audioplayer.PlayOneShot(partyhorn);
            gc.sm.Add3DSubtitle("*PARTY HORN*", partyhorn.length, new Color32((byte)Random.Range(0, 256), (byte)Random.Range(0, 256), (byte)Random.Range(0, 256), 255), this.transform);
            confetti.SetActive(false);
            confetti.SetActive(true);
        }
    }
    void AddMultiplier()
    {
        // Refreshes the health bar, then awards 50 times the current multiplier before raising it:
        // at multiplier 3 the hit scores 150 and the multiplier becomes 4.
        hpbar.value = health;

        gc.points += 50 * multiplier;
            // If the window has nearly run out, it is reset to 5 first; then 2.5 s is added. Hits
            // in quick succession therefore stack the window: 5, then 7.5, then 10, with no cap.
            if (multiplierdelay <= 0.5f)
            {
                multiplierdelay = 5;
            }
            multiplierdelay += 2.5f;
            multiplier += 1;
            hitsfx.pitch += 0.1f;
        // Sprites go up to index 11 only, so multipliersheet needs at least 12 entries, and any
        // multiplier of 11 or more shows the last one.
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
}
