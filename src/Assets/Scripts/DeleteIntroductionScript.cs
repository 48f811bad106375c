/*
 * Runs a one-time spoken introduction when an object named "Player" enters this trigger.
 * OnTriggerEnter starts the audio, queues the first block of chained 3D subtitles, stores a
 * PlayerPrefs flag and arms a countdown. Update lowers that countdown each frame, and each time it
 * reaches zero it queues the next block, moving sub from 0 up to 4. Once the audio stops, scene
 * index 1 is loaded. The fields ok, subtitledelay and sub carry this state between the two
 * callbacks.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class DeleteIntroductionScript : MonoBehaviour
{
    /// <summary>
    /// Set on the first player entry and never cleared, so the introduction cannot restart, and
    /// Update does nothing before it.
    /// </summary>
    private bool ok;
    public AudioSource myaudo;
    /// <summary>
    /// Seconds left before the next subtitle block is queued.
    /// </summary>
    private float subtitledelay;
    /// <summary>
    /// Index of the next block Update will queue; 4 means every block has been queued.
    /// </summary>
    private int sub;
    public Transform o;
    public GameObject map;
    public GameController gc;
    /// <summary>
    /// The subtitle colour arrays below use colors[0] and colors[1] for the two speakers, so this
    /// array needs at least two entries.
    /// </summary>
    public Color32[] colors;
    private void Update()
    {
        // Checked every frame once the introduction has started, so the scene changes as soon as
        // the clip ends, whatever stage sub has reached.
        if (!myaudo.isPlaying && ok)
        {
            SceneManager.LoadScene(1);
        }
        if (ok)
        {
            if(subtitledelay > 0)
            {
                subtitledelay -= 1 * Time.deltaTime;
            }
            // Each new delay is about the total of the durations just queued, so a block starts
            // after the previous one ends: 5.719 + 2.792 + 3.088 + 5.996 = 17.595, which gives
            // about 17.59.
            if(subtitledelay <= 0 && sub == 0)
            {
                subtitledelay = 17.59f;
                sub = 1;
                // The text, duration and colour arrays run in parallel, so each needs the same
                // length.
                gc.sm.AddChained3DSubtitle(new string[]
                {
                    "I don't really remember how we got in this situation at this point, but you need to help us",
                    "So basically, i want you to go back to regular mode...",
                    "Go all the way to the cafeteria",
                    "Then, exit the school through the cafeteria's exit and you'll find this glitched item i made that should let you unlock a mode"
                }, new float[]
                {
                    5.719f,
                    2.792f,
                    3.088f,
                    5.996f
                }, new Color[]
                {
                    colors[0],
                    colors[0],
                    colors[0],
                    colors[0]
                },
                o);
            }
            else if(subtitledelay <= 0 && sub == 1)
            {
                // The two lines last 3.329 + 2.101 = 5.43 seconds; this delay is slightly longer.
                subtitledelay = 5.489f;
                sub = 2;
                gc.sm.AddChained3DSubtitle(new string[]
{
                    "And in that mode there will be these coded projectiles that should be able to kill us",
                    "WHAT?!"
}, new float[]
{
                    3.329f,
                    2.101f,
}, new Color[]
{
                    colors[0],
                    colors[1]
}, 
o);
            }
            else if(subtitledelay <= 0 && sub == 2)
            {
                // The six durations add up to 20.724 seconds.
                subtitledelay = 20.736f;
                sub = 3;
                gc.sm.AddChained3DSubtitle(new string[]
                {
                    "Dude. There is Absolutely NO WAY, THAT was your plan.",
                    "What else do you want me to do?",
                    "I DON'T KNOW?! JUST SOMETHING THAT DOESN'T INVOLVE KILLING US BOTH",
                    "THAT'S LITERALLY THE ONLY WAY! DO YOU REALLY THINK A GAME DEVELOPER IS GOING TO BE LIKE:",
                    "Oh i'm gonna add an exit door right here this will be really convenient for people stuck inside of the game!",
                    "LIKE THAT'S A NORMAL EVERYDAY THING?!"
                },
                new float[]
                {
                    4.611f,
                    1.456f,
                    3.354f,
                    3.86f,
                    4.848f,
                    2.595f
                },
                new Color[]
                {
                    colors[1],
                    colors[0],
                    colors[1],
                    colors[0],
                    colors[0],
                    colors[0]
                }, 
                o);
            }
            else if(subtitledelay <= 0 && sub == 3)
            {
                // No branch handles sub 4, so this delay is never waited on; loading the scene
                // when the audio ends finishes the sequence.
                subtitledelay = 99;
                sub = 4;
                gc.sm.AddChained3DSubtitle(new string[]
                {
                    "Okay, lemme just repeat myself.",
                    "Go to the cafeteria in regular mode, exit the school, click on the glitched item.",
                    "I'll send you to the menu now.",
                    "YOU'RE INSUFFERABLE!"
                }, new float[]
                {
                    1.696f,
                    4.332f,
                    1.387f,
                    1.005f
                }, new Color[]
                {
                    colors[0],
                    colors[0],
                    colors[0],
                    colors[1]
                }, o);
            }
        }
    }
    /// <summary>
    /// The !ok check lets only the first player entry start the audio and subtitles.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        if(other.name == "Player" && !ok)
        {
            myaudo.Play();
            // Equals the total of the eleven durations queued below: 1.428 + 1.835 + … + 6.449 =
            // 30.93.
            subtitledelay = 30.93f;
            ok = true;
            gc.sm.AddChained3DSubtitle(new string[]
            {
                "O- OH MY GOODNESS!!!",
                "LOOK! THE PLAYER FOUND US!",
                "OH!",
                "OKAY. OKAY. So uhhh... My name is James",
                "And... Wait, you never even told me your name",
                "Oh my name is-[DELETE]",
                "Oh, okay! Hi Delete!",
                "Wait wha- NO THAT'S NOT WHAT I SAID!!!",
                "Anyways, i'm gonna explain this in the fastest way possible because i know you don't wanna sit here for like 3 minutes listening to me rambling.",
                "So, to explain this in the simplest way...",
                "We are kind of just two people stuck inside of this same, weird test npc."
            }, new float[]
            {
                1.428f,
                1.835f,
                0.367f,
                2.936f,
                2.829f,
                2.297f,
                0.873f,
                1.424f,
                7.271f,
                3.221f,
                6.449f
            }, new Color[]
            {
                colors[0],
                colors[0],
                colors[1],
                colors[0],
                colors[0],
                colors[1],
                colors[0],
                colors[1],
                colors[0],
                colors[0],
                colors[0]
            }, o);
            // Persisted so that it outlasts the scene load in Update.
            PlayerPrefs.SetInt("spawnglitcheditem", 1);
        }
    }
}
