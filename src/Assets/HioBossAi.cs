/*
 * Runs a boss fight against a NavMesh chaser. Thrown projectiles call Hit, which lowers health,
 * stuns and speeds up the boss, raises a score multiplier and ends the fight at low health. Update
 * starts the chase only after the first hit's intro clip has finished, counts down the stun and
 * multiplier timers, and on ultrahard speeds up a boss that goes unhit. The first hit only starts
 * the intro clip on music[0], and later hits do no damage until that clip stops. Player contact
 * during the chase hides the arena and shows theroom.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

public class HioBossAi : MonoBehaviour
{
    public NavMeshAgent agent;

    public int health = 16;
    public int maxhealth = 16;

    public bool party;
    public AudioSource[] music;

    public GameController gc;

    public int multiplier = 1;

    private float multiplierdelay;

    public Image multiplierimg;
    public Sprite[] multipliersheet;

    public Animator multiplyanim;

    public CrazyScript cambop;

    public AudioClip introhit;

    public AudioSource audioplayer;
    public AudioClip[] hitsounds;

    public AudioClip partyhorn;
    public GameObject confetti;

    public string[] hitsoundtext;
    public Color[] hitsoundcolor;

    public AudioClip die;

    // Start is called before the first frame update
    void Start()
    {
        agent = GetComponent<NavMeshAgent>();
        gc.sm.AddChained3DSubtitle(new string[] { "YOU", "YOU YOU", "YOU YOU YOU", "YOU YOU YOU YOU", "YOU YOU YOU YOU YOU", "I KILL YOU" },
            new float[] { 0.7f, 0.2f, 0.2f, 0.2f, 0.2f, 1f }, new Color[] { Color.yellow, Color.yellow,
            Color.yellow, Color.yellow, Color.yellow, Color.yellow }, transform);

        // speed is the chase speed applied when the chase starts and after every stun. Hit raises
        // it by 2.5 per hit and copies it to the player.
        if (gc.speedy)
        {
            speed = 60;
        }
    }

    public Animator anim;

    private float delay = 0;

    public bool start;
    public bool stunned;

    public float speed;

    private void Update()
    {
        // Fires once: after the first hit has lowered health and the non-looping intro clip on
        // music[0] has finished, and never while timeScale is 0.
        if (start == false && health < maxhealth && !music[0].isPlaying && Time.timeScale != 0)
        {
            start = true;
            music[1].Play();
            cambop.enabled = true;

            agent.speed = speed;

            spawner.SetActive(true);

            confetti.SetActive(false);

            bossui.SetActive(true);

            // The int overload excludes 5, so blockages appear at the start one time in five.
            // Otherwise they appear when health reaches 10.
            if (Random.Range(0, 5) == 0)
            {
                blockages.SetActive(true);

            }
        }
        if (start == true && stunned == false)
        {
            agent.SetDestination(playerpos.position);
            // Each hit sets patience to 2, and it drains at 0.5 per second. After 4 s without a
            // hit, the boss gains 1 unit/s of speed every second, until a stun resets agent.speed.
            if (gc.ultrahard == true)
            {
                if (patience > 0)
                {
                    patience -= 0.5f * Time.deltaTime;
                }
                else if (patience <= 0)
                {
                    agent.speed += 1 * Time.deltaTime;
                }
            }
        }

        if (stunned)
        {
            // The stun length comes from Hit (1 s). agent.speed is 0 meanwhile, so the boss stands
            // still.
            delay -= 1 * Time.deltaTime;

            if (delay <= 0)
            {
                stunned = false;
                agent.speed = speed;

                confetti.SetActive(false);
            }
        }

        // Every 5 s without a refreshing hit, the multiplier drops by one and the hit-sound pitch
        // by 0.1. The sprite changes only below 11, because higher values share the capped sprite
        // set in Hit.
        if (multiplier > 1)
        {
            multiplierdelay -= 1 * Time.deltaTime;

            if (multiplierdelay <= 0)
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
    }

    public PlayerControlScript player;

    private void OnTriggerEnter(Collider other)
    {
        // The projectile is destroyed even when the hit deals no damage.
        if (other.tag == "ProjectileThrow")
        {
            Hit();
            Destroy(other.gameObject);
        }

        // During an active, unstunned chase, contact hides the map, decor, boss objects and boss
        // UI, shows theroom and stops the chase music. The boss object itself stays active.
        if (other.name == "Player" && stunned == false && start == true)
        {
            map.SetActive(false);
            decor.SetActive(false);

            cambop.enabled = false;

            theroom.SetActive(true);

            bossstuff.SetActive(false);
            bossui.SetActive(false);
            RenderSettings.ambientLight = Color.white;

            music[1].Stop();
        }
    }

    public Transform playerpos;

    public GameObject bossui;

    public GameObject theroom;

    public GameObject blockages;
    public GameObject decor;
    public GameObject map;
    public GameObject credits;

    public Slider hpbar;

    public AudioSource hitsfx;

    public GameObject startprojectiles;
    public GameObject spawner;
    public ProjectileSpawner spawnerscript;

    public GameObject bossstuff;

    public GameObject win;

    public GameObject trigger;

    private float patience;

    private void Hit()
    {
        if (party)
        {
            audioplayer.PlayOneShot(partyhorn);
            gc.sm.Add3DSubtitle("*PARTY HORN*", partyhorn.length, new Color32((byte)Random.Range(0,256), (byte)Random.Range(0, 256), (byte)Random.Range(0, 256), 255), transform);
            confetti.SetActive(true);
        }

        if (gc.timedmode)
        {
            gc.timeleft += 10;
        }

        if (gc.ultrahard == true)
        {
            patience = 2;
        }

        // First hit: drops health by one (16 to 15 by default) and starts the intro clip. The
        // stun, multiplier and points logic waits until that clip ends.
        if (health == maxhealth)
        {
            health -= 1;
            startprojectiles.SetActive(false);

            music[0].clip = introhit;
            music[0].Play();

            music[0].loop = false;

            anim.SetTrigger("hit");

            int hitsound = Random.Range(0, hitsounds.Length);

            audioplayer.PlayOneShot(hitsounds[hitsound]);
            gc.sm.Add3DSubtitle(hitsoundtext[hitsound], hitsounds[hitsound].length, hitsoundcolor[hitsound], transform);

            // The player's normal, sprint and slow speeds all become the boss's speed, and they
            // stay matched as later hits raise it.
            player.speed = speed;
            player.sprintSpeed = speed;
            player.slowSpeed = speed;
        }
        else if (health < maxhealth && health > 1 && !music[0].isPlaying)
        {
            health -= 1;
            agent.speed = 0;
            speed += 2.5f;
            delay = 1f;
            stunned = true;

            anim.SetTrigger("hit");

            int hitsound = Random.Range(0, hitsounds.Length);

            audioplayer.PlayOneShot(hitsounds[hitsound]);
            gc.sm.Add3DSubtitle(hitsoundtext[hitsound], hitsounds[hitsound].length, hitsoundcolor[hitsound], transform);

            player.speed = speed;
            player.sprintSpeed = speed;
            player.slowSpeed = speed;

            music[1].pitch += 0.01f;
            cambop.beatlength -= 0.01f;

            hpbar.value = health;

            gc.points += 100 * multiplier;

            // Extends the multiplier window. A nearly expired timer is first reset to 5, then 2.5
            // is added: 0.3 s left becomes 7.5 s, while 3 s left becomes 5.5 s.
            if (multiplierdelay <= 0.5f)
            {
                multiplierdelay = 5;
            }
            multiplierdelay += 2.5f;
            multiplier += 1;
            hitsfx.pitch += 0.1f;

            // The sprite index is capped at 11, so multipliersheet needs at least 12 entries.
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

            spawnerscript.interval -= 0.3f;
        }

        // Checked after the damage above, so the hit taking health from 2 to 1 also ends the fight
        // in the same call. It leaves health at 0 and adds the multiplied points a second time.
        // With 16 max health, that is 15 hits counting the intro hit.
        if (health == 10)
        {
            blockages.SetActive(true);
        }
        else if (health == 1 && !music[0].isPlaying)
        {
            music[1].Stop();
            spawner.SetActive(false);
            health -= 1;

            agent.speed = 0;

            gc.audioplayer.PlayOneShot(die);

            cambop.enabled = false;
            bossstuff.SetActive(false);

            win.SetActive(true);

            gc.points += 100 * multiplier;

            trigger.SetActive(false);
            credits.SetActive(true);
            gameObject.SetActive(false);
        }
    }
}
