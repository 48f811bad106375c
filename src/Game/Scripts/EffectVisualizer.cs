/*
 * Shows one status effect as an icon with a draining slider that slides up into view and back down
 * once the effect ends. SetValues picks the effect by id (1 to 6) and sets the slider's range from
 * the matching player or sec.kon field. Update then mirrors that field each frame and widens the
 * range if the effect is refreshed. When the slider reaches zero, the panel moves down to
 * positions[0] and frees its slot entries in sec.
 */
using UnityEngine;
using UnityEngine.UI;

public class EffectVisualizer : MonoBehaviour
{
    public int id;
    /// <summary>
    /// Index into sec.spotstaken, freed when this panel finishes sliding out.
    /// </summary>
    public int spottaken;
    public StatusEffectController sec;

    public PlayerControlScript player;
    public Slider slide;

    public Image[] graphic;
    public Sprite[] graphics;

    public Image[] sliderthing;

    public Transform[] positions;

    /// <summary>
    /// True from SetValues until the slide-out has finished. Movement and release only happen while
    /// it is set.
    /// </summary>
    private bool start;

    public bool inf;

    /// <summary>
    /// Delays the slide-out by one frame after the value first reaches zero.
    /// </summary>
    private bool stopped;

    // Start is called before the first frame update
    void Start()
    {
        sec = FindObjectOfType<StatusEffectController>();
        player = FindObjectOfType<PlayerControlScript>();
    }

    /// <summary>
    /// Reads player and sec, which Start looks up. ok also selects the icon from graphics.
    /// </summary>
    public void SetValues(int ok, bool infinite)
    {
        id = ok;

        if (id == 1)
        {
            // Speed is shown as the amount above normal: a multiplier of 1.5 fills 0.5, and 1
            // reads as zero, which ends the display.
            slide.maxValue = player.speedmultiplier - 1;
            slide.value = player.speedmultiplier - 1;
        }
        else if (id == 2)
        {
            slide.maxValue = player.dizzydelay;
            slide.value = player.dizzydelay;
        }
        else if (id == 3)
        {
            slide.maxValue = player.invisdelay;
            slide.value = player.invisdelay;
        }
        else if (id == 4) //konmary
        {
            slide.maxValue = sec.kon.detentontime[sec.kon.groundings];
            slide.value = sec.kon.detentiontimeleft;
        }
        else if (id == 5)
        {
            slide.maxValue = player.immovabledelay;
            slide.value = player.immovabledelay;
        }
        else if (id == 6)
        {
            slide.maxValue = player.blinddelay;
            slide.value = player.blinddelay;
        }

        graphic[0].sprite = graphics[ok];
        graphic[1].sprite = graphics[ok];

        // An infinite effect fills a fixed range of 1 and turns the bar purple. For id 3, Update
        // keeps it full until player.invisible becomes false and then drops it to 0.
        if (infinite == true)
        {
            inf = true;
            sliderthing[0].color = new Color32(90, 0, 255, 255);
            sliderthing[1].color = new Color32(90, 0, 255, 255);
            slide.maxValue = 1;
            slide.value = 1;
        }

        stopped = false;
        start = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (id != 0)
        {
            if (id == 1)
            {
                slide.value = player.speedmultiplier - 1;
                if (player.speedmultiplier - 1 > slide.maxValue)
                {
                    slide.maxValue = player.speedmultiplier - 1;
                }
            }
            else if (id == 2)
            {
                slide.value = player.dizzydelay;
                // Unity's Slider clamps value to maxValue, so this test catches a refresh. With a
                // max of 5 and a new dizzydelay of 8, the value is clamped to 5. Since 8 > 5, both
                // max and value become 8.
                if (player.dizzydelay > slide.value)
                {
                    slide.maxValue = player.dizzydelay;
                    slide.value = player.dizzydelay;
                }
            }
            else if (id == 3)
            {
                if (inf == false)
                {
                    slide.value = player.invisdelay;
                    if (player.invisdelay > slide.value)
                    {
                        slide.maxValue = player.invisdelay;
                        slide.value = player.invisdelay;
                    }
                }
                else if (inf == true & player.invisible == false)
                {
                    slide.value = 0;
                }
            }
            else if (id == 4) //konmary
            {
                slide.value = sec.kon.detentiontimeleft;
                if (sec.kon.detentiontimeleft > slide.maxValue)
                {
                    slide.maxValue = sec.kon.detentontime[sec.kon.groundings];
                    slide.value = sec.kon.detentiontimeleft;
                }
            }
            else if (id == 5)
            {
                slide.value = player.immovabledelay;
            }
            else if (id == 6)
            {
                slide.value = player.blinddelay;
            }
        }


        // On the first frame at zero, only stopped is set. On later frames the panel moves down 40
        // units per second. Once at or below positions[0], it decrements sec.ammount and frees its
        // entries in visualiserstaken and spotstaken. Clearing start then stops all further
        // movement.
        if (slide.value <= 0 & start == true)
        {
            if (stopped == false)
            {
                stopped = true;
            }
            else if (stopped == true)
            {
                if (transform.position.y > positions[0].position.y)
                {
                    transform.position = new Vector3(transform.position.x, transform.position.y - (40 * Time.deltaTime), transform.position.z);
                }
                else if (transform.position.y <= positions[0].position.y)
                {
                    sec.ammount -= 1;
                    sec.visualiserstaken[id] = false;
                    sec.spotstaken[spottaken] = false;
                    start = false;
                }
            }
        }
        else if (slide.value > 0 & transform.position.y < positions[1].position.y & start == true)
        {
            transform.position = new Vector3(transform.position.x, transform.position.y + (40 * Time.deltaTime), transform.position.z);
        }

        // Snaps back to positions[1] when a frame's 40 × deltaTime step overshoots it.
        if (transform.position.y > positions[1].position.y)
        {
            transform.position = new Vector3(transform.position.x, positions[1].position.y, transform.position.z);
        }


        

    }
}
