/*
 * Handles the player reaching the exit, choosing a branch from gc's mode flags. In the normal
 * finale it plays a line from Hai, restores the skybox and light, stops the music, hides the
 * characters and may award achievements; Update then calls gc.Win once the line ends. In debug
 * hell mode it plays a debug-unlock line, stores DebugMenuActive, destroys objects tagged
 * BaldiCreature, and Update loads scene 1 after the audio. In purgatory mode gc.Win is called at
 * once. If gc.scary is true and gc.angry is false, scene 3 is loaded with a killer string instead.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class WinScript : MonoBehaviour
{
    public GameController gc;
    public AchievementController ac;
    public Material normalsky;
    public AudioSource haitlak;
    public AudioClip postcompletionline;
    public AudioClip debugunlocked;
    public Lipsync hailipsync;
    public GameObject hai;
    public bool isstorymode;
    public bool giveachievements;
    /// <summary>
    /// ok marks that a finale or debug sequence has started; ok1 makes the normal path call gc.Win
    /// only once.
    /// </summary>
    private bool ok;
    private bool ok1;
    private void Start()
    {
        // Sets the default clip; the debug branch replaces it with debugunlocked before playing.
        haitlak.clip = postcompletionline;
        hailipsync.altSprites = false;
    }
    private void Update()
    {
        // Waits for Hai's line to finish before ending the run.
        if(ok && !haitlak.isPlaying && !ok1 && !gc.debughellmode)
        {
            ok1 = true;
            gc.Win();
        }
        else if(ok && !haitlak.isPlaying && !ok1 && gc.debughellmode)
        {
            SceneManager.LoadScene(1);
        }
    }
    private void OnTriggerEnter(Collider other)
    {
        // Requires gc.finale and at least one exit, and excludes both special modes.
        if(other.name == "Player" && !ok && gc.finale && gc.exits > 0 && !gc.debughellmode && !gc.purgatorymode)
        {
            gc.canpause = false;
            ok = true;
            hai.SetActive(true);
            haitlak.Play();
            gc.sm.AddChained3DSubtitle(new string[]
            {
                "Wow, you win!",
                "@"
            }, new float[]
            {
                1.2f,
                0.2f
            }, new Color[]
            {
                gc.charactercolors[0],
                gc.charactercolors[0]
            }, hai.transform);
            RenderSettings.skybox = normalsky;
            gc.bpm.enabled = false;
            gc.music[2].Stop();
            gc.music[3].Stop();
            gc.music[4].Stop();
            gc.Characters.SetActive(false);
            // Awards achievement 5 for winning, 6 when no answers were correct, and 7 when the
            // Slippery, HellMode and MysteryCubes prefs are all 1.
            if (giveachievements)
            {
                ac.Achievement(5);
                if(gc.correctanswers == 0)
                {
                    ac.Achievement(6);
                }
                if(PlayerPrefs.GetInt("Slippery") == 1 && PlayerPrefs.GetInt("HellMode") == 1 && PlayerPrefs.GetInt("MysteryCubes") == 1)
                {
                    ac.Achievement(7);
                }
            }
            if(gc.youhavemereseconds.activeSelf)
            {
                gc.youhavemereseconds.SetActive(false);
            }
            RenderSettings.ambientLight = new Color32(255, 255, 255, 0);
        }
        // A separate if rather than an else, so this check runs even after the win branch above;
        // the two else-if branches below run only when this check fails.
        if(other.name == "Player" && gc.scary && !gc.angry && !gc.debughellmode && !gc.purgatorymode)
        {
            PlayerPrefs.SetString("killer", "your stupidity");
            SceneManager.LoadScene(3);
        }
        else if(other.name == "Player" && !ok && gc.exits > 0 && gc.debughellmode && !gc.purgatorymode)
        {
            // These branches still require !ok, so they start only once.
            hailipsync.altSprites = false;
            gc.canpause = false;
            ok = true;
            PlayerPrefs.SetInt("DebugMenuActive", 1);
            hai.SetActive(true);
            haitlak.clip = debugunlocked;
            haitlak.Play();
            gc.sm.AddChained3DSubtitle(new string[]
            {
                "Wow, you have proven yourself worthy of having the debug menu!",
                "I guess.",
                "Unless you used unity explorer or something then you SUCK.",
                "I hate you.",
                "Anyway uhh, press TAB to open the debug menu."
            }, new float[]
            {
                3.683f,
                1.304f,
                2.793f,
                0.96f,
                3f
            }, new Color[]
            {
                gc.charactercolors[0],
                gc.charactercolors[0],
                gc.charactercolors[0],
                gc.charactercolors[0],
                gc.charactercolors[0]
            }, hai.transform);
            RenderSettings.ambientLight = new Color32(255, 255, 255, 0);
            // Scans the loaded GameObjects by tag and destroys each tagged one.
            foreach(GameObject o in FindObjectsOfType<GameObject>())
            {
                if(o.tag == "BaldiCreature")
                {
                    Destroy(o);
                }
            }
        }
        else if(other.name == "Player" && !ok && gc.exits > 0 && !gc.debughellmode && gc.purgatorymode)
        {
            // Ends the run without any audio or subtitles.
            gc.Win();
        }
    }
}
