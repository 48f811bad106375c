/*
 * Lets the player take the glitched item and starts the scare sequence. A left click, ignored
 * while time is frozen, casts a ray through the screen centre. If the ray hits an object named
 * glitcheditem within 13 units of the player, it shows the scare object, blocks pausing and plays
 * a ten-line subtitle chain. It then hides the characters and sets okstartpls so TestNpcEncounter2
 * runs the timed ending. Finally it removes the item.
 */
using UnityEngine;

public class GlitchedItem : MonoBehaviour {
    public Transform player;
    public GameObject scareo;
    public TestNpcEncounter2 r;
    public GameController gc;
    public Color32[] colors;
    public GameObject characters;
    private void Start()
    {

    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0) && Time.timeScale != 0)
        {
            RaycastHit hit;
            // The name check accepts any object called glitcheditem, while the distance is
            // measured to this object.
            if (Physics.Raycast(Camera.main.ScreenPointToRay(new Vector3(Screen.width / 2, Screen.height / 2, 0f)), out hit))
            {
                if (hit.transform.name == "glitcheditem")
                {
                    if (Vector3.Distance(player.position, transform.position) < 13f)
                    {
                        scareo.SetActive(true);
                        gc.canpause = false;
                        // The three arrays line up by index, giving each line its duration and
                        // speaker colour, so colors needs two entries.
                        gc.sm.AddChained3DSubtitle(new string[] { "Okay nice you got the thing.",
                        "And now, you SHOULD have that mode unlocked",
                        "OKAY NO THAT'S IT!",
                        "I AM ABSOLUTELY **NOT** GOING TO LET YOU KILL BOTH OF US",
                        "Wh- hey what the hell are you doi-ING",
                        "*Incomprehensible*",
                        "Yep, no. That is NOT going to happen.",
                        "I don't think you should be even allowed to play this game no more.",
                        "I'm gonna give you your RIGHTFULL PUNISHMENT.",
                        "See ya!",
                           }, new float[]
                           {
                               1.838f,
                               2.399f,
                               0.379f,
                               2.612f,
                               1.548f,
                               4.159f,
                               2.941f,
                               3.598f,
                               2.534f,
                               .638f,
                           }, new Color[]
                           {
                               colors[0],
                               colors[0],
                               colors[1],
                               colors[1],
                               colors[0],
                               colors[0],
                               colors[1],
                               colors[1],
                               colors[1],
                               colors[1],
                           }
                        , scareo.transform);
                        characters.SetActive(false);
                        r.okstartpls = true;
                        Destroy(gameObject);
                    }
                }
            }
        }
    }
}
