using UnityEngine;
using UnityEngine.SceneManagement;

public class LaserButton : MonoBehaviour
{
    public Transform player;
    public Camera cam;
    public AudioSource audioplayer;
    public SpriteRenderer spritee;
    public Sprite[] sprites;

    public GameObject laser;
    public AudioSource laseraudio;
    public AudioClip press, zap;
    public SubtitleManager sm;

    public RandomEventsScript events;
    private float crazydelay;

    public bool on;
    private bool pressed;
    private float pressdelay;

    private bool good;
    public bool tut;
    public bool haivoiceline;
    public TutorialHai hai;

    // Start is called before the first frame update
    void Start()
    {
        cam = Camera.main;

        // The integer Range gives 0-9, so values 6-9 remove about 40% of non-tutorial buttons
        // together with their parent.
        if (Random.Range(0, 10) > 5 & !tut)
        {
            Destroy(transform.parent.gameObject);
        }
    }

    // Update is called once per frame
    void Update()
    {
        RaycastHit hit;

        // If the player looks at the button and clicks on it within distance, activate it
        if (Input.GetMouseButtonDown(0) & Time.timeScale != 0 & cam.enabled)
        {
            // The ray starts at the screen centre, so the crosshair decides what is clicked, not
            // the mouse position.
            if (Physics.Raycast(Camera.main.ScreenPointToRay(new Vector3(Screen.width / 2, Screen.height / 2, 0)), out hit))
            {
                if (hit.transform == transform & Vector3.Distance(player.position, transform.position) < 13f)
                {
                    Toggle();
                }
            }
        }

        // After the set delay passes, toggle the button back to default
        if (pressed)
        {
            // While pressed, the 0.2 second delay blocks any further toggles, then the sprite
            // resets.
            pressdelay -= 1 * Time.deltaTime;
            if (pressdelay <= 0f)
            {
                pressed = false;
                spritee.sprite = sprites[0];
            }
        }

        // This is for electrical chaos, makes it toggle at random short intervals
        if (!tut)
        {
            if (events.crazylasers)
            {
                crazydelay -= 1 * Time.deltaTime;

                if (crazydelay <= 0f)
                {
                    // crazydelay starts at 0, so the first chaos toggle fires at once and the next
                    // ones come 0.1-1 seconds apart.
                    crazydelay = Random.Range(0.1f, 1f);
                    Toggle();
                }
            }
        }
    }

    private void Toggle()
    {
        // Toggles from clicks, chaos or triggers during the 0.2 second press window are dropped,
        // not queued.
        if (!pressed)
        {
            // If the laser is off, turn it on
            if (!on)
            {
                on = true;
                pressdelay = 0.2f;
                pressed = true;

                audioplayer.PlayOneShot(press);
                spritee.sprite = sprites[1];

                laseraudio.PlayOneShot(zap);
                sm.Add3DSubtitle("*ZAP!*", zap.length, Color.white, laseraudio.transform);

                laser.SetActive(true);
            }
            else if (on) // If the laser is on, turn it off
            {
                on = false;
                pressdelay = 0.2f;
                pressed = true;

                audioplayer.PlayOneShot(press);
                spritee.sprite = sprites[1];

                laseraudio.PlayOneShot(zap);
                sm.Add3DSubtitle("*ZAP!*", zap.length, Color.white, laseraudio.transform);

                laser.SetActive(false);
            }

            // This is for the tutorial
            if (tut & !good & haivoiceline)
            {
                // good is never reset, so each tutorial button plays this line only once.
                good = true;
                hai.PlayExtraLine(1);
            }
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        // Certain characters entering the button's range toggle the laser
        if (other.tag == "Npc")
        {
            // The integer Range gives 0-2, so one NPC entry in three flips the laser.
            if (Random.Range(0, 3) == 0)
            {
                Toggle();
            }
        }
        else if (other.tag == "BreakWindows")
        {
            Toggle();
        }
        else if (other.tag == "Freeze")
        {
            Toggle();
        }
        else if (other.tag == "ProjectileThrow")
        {
            Toggle();
        }
        else if (other.tag == "Delete")
        {
            // Every object tagged Delete must carry DeleteAi, otherwise del is null and the next
            // line throws.
            DeleteAi del = other.GetComponent<DeleteAi>();

            if (!del.bossfight)
            {
                // Outside a boss fight, a non-chasing Delete turns the laser on and a chasing one
                // turns it off; in any other state it does nothing.
                if (!del.chase & !on)
                {
                    Toggle();
                }
                else if (del.chase & on)
                {
                    Toggle();
                }
            }
        }
    }
}
