/*
 * Runs timed random events. One float counts down both the gap before an event and the length of
 * the current event. Each time it runs out, Update either starts a random event from 1 to 6 or
 * ends the ongoing one. StartEvent and EndEvent are paired by id: time scale, Hai state, sprites
 * and flags changed at the start are undone at the end, and spawned objects are destroyed. A
 * banner shows the event text for 5 seconds and then animates out.
 */
using UnityEngine;
using TMPro;

public class RandomEventsScript : MonoBehaviour
{
    /// <summary>
    /// Serves as the gap before the next event while none is running, and as the remaining duration
    /// while one is.
    /// </summary>
    public float interval = 50;
    
    private bool eventfulchaos;
    private bool eventongoing;
    public bool crazylasers;

    private int currentevent;

    public AudioSource audioplayer;
    public Lipsync tvhai;
    public AudioClip[] eventlines;

    public GameObject eventtext;
    public TMP_Text infotext;
    public string[] events;
    private float textdelay;

    public GameObject vendingmachineperson;
    public HaiAi hai;
    public SpriteRenderer[] haisprites;
    public GameObject lollipopsprite;
    public GameObject cat;
    private int catsleft;
    public Transform[] catspawnpoints;

    public GameController gc;

    // Start is called before the first frame update
    void Start()
    {
        interval = Random.Range(30f, 100f);

        // With the EventChaos preference set to 1, the first event starts on the first Update.
        // EndEvent then schedules each next event 0.5 s later instead of 30 to 100 s.
        if (PlayerPrefs.GetInt("EventChaos") == 1)
        {
            interval = 0f;
            eventfulchaos = true;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (interval > 0)
        {
            interval -= 1 * Time.deltaTime;
        }
        else if (interval <= 0)
        {
            if (eventongoing == false)
            {
                // Unity's integer Random.Range excludes its upper bound, so ids 1 to 6 are picked
                // and index 0 of events is never chosen.
                StartEvent(Random.Range(1, 7));
            }
            else if (eventongoing == true)
            {
                EndEvent(currentevent);
            }
        }

        // While event 2 runs, Hai's boingdelay shrinks by 0.01 per second.
        if (currentevent == 2 & eventongoing == true)
        {
            hai.boingdelay -= 0.01f * Time.deltaTime;
        }

        if (eventtext.activeSelf)
        {
            textdelay -= 1 * Time.deltaTime;
            // The banner's textdelay starts at 5. From 0 down to -0.9 the "out" trigger is set
            // each frame. The first branch catches every value above -0.9, so the banner is hidden
            // once textdelay reaches -0.9 or below.
            if (textdelay <= 0 & textdelay > -0.9f)
            {
                eventtext.GetComponent<Animator>().SetTrigger("out");
            }
            else if (textdelay <= -0.4f)
            {
                eventtext.SetActive(false);
            }
        }

        if (catsleft > 0)
        {
            // Spawns one cat per frame rather than all at once. For example, 60 cats appear over
            // the next 60 frames.
            catsleft -= 1;
            Instantiate(cat).SetActive(true);
        }
    }

    public void StartEvent(int eventid)
    {
        // Event length is 30 to 70 s, except that event 1 overrides it to a fixed 40.
        interval = Random.Range(30f, 70f);
        eventongoing = true;
        infotext.text = events[eventid];
        currentevent = eventid;
        textdelay = 5;
        eventtext.SetActive(true);

        if (eventid == 1) //VIP sale
        {
            interval = 40;
            SpawnGuy();
            SpawnGuy();
            SpawnGuy();
            SpawnGuy();
        }
        else if (eventid == 2) //Invalid pog
        {
            hai.DecreaseDelay(0.2f);
        }
        else if (eventid == 3) //32x playback
        {
            // Time.timeScale and gc.currenttimescale move together by 2, and EndEvent subtracts
            // the same 2 from both.
            Time.timeScale += 2;
            gc.currenttimescale += 2;
        }
        else if (eventid == 4) //Cat :3
        {
            catsleft = Random.Range(40, 80);
        }
        else if (eventid == 5) //Lollipop ;D
        {
            hai.lollipop = true;
            haisprites[0].enabled = false;
            haisprites[1].enabled = false;
            haisprites[2].enabled = false;
            lollipopsprite.SetActive(true);
        }
        else if (eventid == 6) //Crazy lasers owo
        {
            crazylasers = true;
        }
    }

    public void EndEvent(int eventid)
    {
        if (eventfulchaos == false)
        {
            interval = Random.Range(30f, 100f);
        }
        else if (eventfulchaos == true)
        {
            interval = 0.5f;
        }
        eventongoing = false;

        if (eventid == 1)
        {
            // Destroys every active object with this tag, not only the ones SpawnGuy created.
            // Inactive tagged objects are kept.
            foreach (GameObject finder in FindObjectsOfType<GameObject>())
            {
                if (finder.tag == "VendingMachinePerson" & finder.activeSelf == true)
                {
                    Destroy(finder);
                }
            }
        }
        else if (eventid == 2)
        {
            // Clearing currentevent, along with eventongoing, stops the per-frame boingdelay
            // decrease in Update.
            currentevent = 0;
            hai.DecreaseDelay(-1);
        }
        else if (eventid == 3)
        {
            Time.timeScale -= 2;
            gc.currenttimescale -= 2;
        }
        else if (eventid == 4)
        {
            foreach (GameObject finder in FindObjectsOfType<GameObject>())
            {
                if (finder.tag == "Cat" & finder.activeSelf == true)
                {
                    Destroy(finder);
                }
            }
        }
        else if (eventid == 5) //Lollipop ;D
        {
            hai.lollipop = false;
            haisprites[0].enabled = true;
            haisprites[1].enabled = true;
            haisprites[2].enabled = true;
            lollipopsprite.SetActive(false);
        }
        else if (eventid == 6) //Crazy lasers owo
        {
            crazylasers = false;
        }
    }

    void SpawnGuy()
    {
        // Activates the copy so that the result is active even when the source object is kept
        // inactive.
        Instantiate(vendingmachineperson).SetActive(true);
    }

}
