/*
 * Loads saved settings and unlock flags from PlayerPrefs into the menu's sliders and toggles at
 * Start, and writes them back through the Update handlers. With tutorial set, most settings are
 * skipped and the object instead freezes the game until Begin is called, or disables itself if the
 * tutorial was already completed. ResetData clears chosen groups of keys, then Update counts half
 * a second and reloads scene 1.
 */
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MenuController : MonoBehaviour
{
    public Slider sensitivity;
    public PlayerControlScript player;
    public GameController gc;
    /// <summary>
    /// When true, Start loads only sensitivity, volume and subtitles, then runs the tutorial freeze
    /// logic.
    /// </summary>
    public bool tutorial;
    public Slider renderdistance;
    public Toggle flashinglights;
    public Slider volume;
    public Toggle audiopause;
    public Toggle subtitles;
    public Slider scrollspeed;
    public Toggle skipvoicelines;
    public Toggle nocrashing;
    public Toggle debugmenuon;

    /// <summary>
    /// Seconds left before the reload armed by ResetData.
    /// </summary>
    float delaythingy;
    bool erasing;
    public GameObject[] modifiers;
    public GameObject skipvoicelinebutton;
    public GameObject playbuttonnormal;
    public GameObject playbuttoncorrupted;
    public GameObject extras;
    public Toggle[] freakymodifiers;
    public Image logo;
    public Sprite corruptedlogo;
    public Sprite bladlologo;
    public Material corruptedsky;
    public Material bladlosky;
    public AudioClip bladlointro;
    public AudioSource[] introlayers;
    // Start is called before the first frame update
    void Start()
    {
        // Each key is applied only if present, so controls keep their inspector values on a first
        // run.
        if (PlayerPrefs.HasKey("mousesensitivity"))
        {
            sensitivity.value = PlayerPrefs.GetFloat("mousesensitivity");
        }

        if (PlayerPrefs.HasKey("renderdistance") && !tutorial)
        {
            renderdistance.value = PlayerPrefs.GetFloat("renderdistance");
        }

        if (PlayerPrefs.HasKey("flashinglights") && !tutorial)
        {
            // Stored as 0 or 1; any other value leaves the toggle unchanged.
            int framelikethis = PlayerPrefs.GetInt("flashinglights");
            if (framelikethis == 0)
            {
                flashinglights.isOn = false;
            }
            else if (framelikethis == 1)
            {
                flashinglights.isOn = true;
            }
        }

        if (PlayerPrefs.HasKey("gamevolume"))
        {
            volume.value = PlayerPrefs.GetFloat("gamevolume");
            // Volume is applied at once, not just shown on the slider.
            AudioListener.volume = volume.value;
        }

        if (PlayerPrefs.HasKey("audiopause") && !tutorial)
        {
            int framelikethis = PlayerPrefs.GetInt("audiopause");
            if (framelikethis == 0)
            {
                audiopause.isOn = false;
            }
            else if (framelikethis == 1)
            {
                audiopause.isOn = true;
            }
        }

        if (PlayerPrefs.HasKey("subtitles"))
        {
            int framelikethis = PlayerPrefs.GetInt("subtitles");
            if (framelikethis == 0)
            {
                subtitles.isOn = false;
            }
            else if (framelikethis == 1)
            {
                subtitles.isOn = true;
            }
        }

        if (PlayerPrefs.HasKey("invscrollspeed") && !tutorial)
        {
            scrollspeed.value = PlayerPrefs.GetFloat("invscrollspeed");
        }

        // Reveals two modifier objects, so the array needs at least two entries.
        if (PlayerPrefs.GetInt("FunModifiersUnlocked") == 1 && !tutorial)
        {
            modifiers[0].SetActive(true);
            modifiers[1].SetActive(true);
        }

        if (PlayerPrefs.HasKey("purgatorymode") && !tutorial)
        {
            int framelikethis = PlayerPrefs.GetInt("purgatorymode");
            // Mode 1 swaps logo and skybox, stops this object's AudioSource and restarts each
            // intro layer at a pitch in [-1, 2); a negative pitch plays that layer backwards.
            if (framelikethis == 1)
            {
                logo.sprite = corruptedlogo;
                RenderSettings.skybox = corruptedsky;
                GetComponent<AudioSource>().Stop();
                foreach(AudioSource layer in introlayers)
                {
                    layer.pitch = Random.Range(-1f, 2f);
                    layer.Play();
                }
            }
            else if (framelikethis == 2)
            {
                // Mode 2 only reveals extras.
                extras.SetActive(true);
            }
        }

        // A completed tutorial hides this menu; otherwise time stops at scale 0, pausing is
        // blocked and the cursor is freed until Begin.
        if (tutorial && PlayerPrefs.GetInt("tutorialcompleted") == 1)
        {
            this.gameObject.SetActive(false);
        }
        else if (tutorial && PlayerPrefs.GetInt("tutorialcompleted") == 0)
        {
            Time.timeScale = 0f;
            gc.canpause = false;
            gc.gamepaused = true;
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
        }

        // The voice-skip option and its stored choice are restored only after achievement6.
        if (PlayerPrefs.GetInt("achievement6") == 1 && !tutorial)
        {
            skipvoicelinebutton.SetActive(true);
            if (PlayerPrefs.GetInt("skipescapelines") == 1)
            {
                skipvoicelines.isOn = true;
            }
        }

        // Indices 0, 1 and 2 of freakymodifiers map to timedmode, speedy and ultrahardmode,
        // matching UpdateFreaky, UpdateSpeedy and UpdateUltraHard.
        if (PlayerPrefs.GetInt("timedmode") == 1 && !tutorial)
        {
            freakymodifiers[0].isOn = true;
        }
        if (PlayerPrefs.GetInt("speedy") == 1 && !tutorial)
        {
            freakymodifiers[1].isOn = true;
        }
        if (PlayerPrefs.GetInt("ultrahardmode") == 1 && !tutorial)
        {
            freakymodifiers[2].isOn = true;
        }
        if (PlayerPrefs.GetInt("nocrash") == 1 && !tutorial)
        {
            nocrashing.isOn = true;
        }

        // Runs after the purgatory block, so for this name the skybox and logo are overwritten and
        // this object's AudioSource plays the other clip even if it was stopped above.
        if (PlayerPrefs.GetString("PlayerName").ToLower() == "brimetra" && !tutorial)
        {
            RenderSettings.skybox = bladlosky;
            logo.sprite = bladlologo;
            GetComponent<AudioSource>().clip = bladlointro;
            GetComponent<AudioSource>().Play();
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Once 0.5 s has passed, reloading scene 1 runs every Start again against the changed
        // keys.
        if (erasing)
        {
            delaythingy -= 1f * Time.deltaTime;

            if (delaythingy <= 0f)
            {
                SceneManager.LoadScene(1);
            }
        }

        // Any cursor lock applied while the tutorial screen waits is undone on the next frame,
        // until Begin records completion.
        if (tutorial && Cursor.lockState == CursorLockMode.Locked && PlayerPrefs.GetInt("tutorialcompleted") == 0)
        {
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
        }
    }

    /// <summary>
    /// type picks a group: 1 ranks, achievements, unlocks and modifiers; 2 ranks; 3 achievements; 4
    /// settings to defaults; 5 unlocks and modifiers. Any other value changes nothing and arms no
    /// reload.
    /// </summary>
    public void ResetData(int type)
    {
        if (type == 1)
        {
            // Ranks return to 6, the number RankScript uses as an index into its ranks array; type
            // 1 leaves settings, skipescapelines and FunModifiersUnlocked as they are.
            PlayerPrefs.SetInt("storyrank", 6);
            PlayerPrefs.SetInt("endlessrank", 6);
            PlayerPrefs.SetInt("hardmoderank", 6);
            PlayerPrefs.SetInt("hiorank", 6);
            PlayerPrefs.SetInt("purgatoryrank", 6);
            PlayerPrefs.SetInt("achievement1", 0);
            PlayerPrefs.SetInt("achievement2", 0);
            PlayerPrefs.SetInt("achievement3", 0);
            PlayerPrefs.SetInt("achievement4", 0);
            PlayerPrefs.SetInt("achievement5", 0);
            PlayerPrefs.SetInt("achievement6", 0);
            PlayerPrefs.SetInt("achievement7", 0);
            PlayerPrefs.SetInt("achievement8", 0);
            PlayerPrefs.SetInt("achievement9", 0);
            PlayerPrefs.SetInt("achievement10", 0);
            PlayerPrefs.SetInt("achievement11", 0);
            PlayerPrefs.SetInt("achievement12", 0);
            PlayerPrefs.SetInt("DebugMenuActive", 0);
            PlayerPrefs.SetInt("spawnglitcheditem", 0);
            PlayerPrefs.SetInt("purgatorymode", 0);
            PlayerPrefs.SetInt("hardunlocked", 0);
            PlayerPrefs.SetInt("tutorialcompleted", 0);
            PlayerPrefs.SetInt("timedmode", 0);
            PlayerPrefs.SetInt("speedy", 0);
            PlayerPrefs.SetInt("ultrahardmode", 0);
            PlayerPrefs.SetInt("nocrash", 0);
            // Each branch ends by arming the half-second reload in Update.
            delaythingy = 0.5f;
            erasing = true;
            return;
        }

        if (type == 2)
        {
            PlayerPrefs.SetInt("storyrank", 6);
            PlayerPrefs.SetInt("endlessrank", 6);
            PlayerPrefs.SetInt("hardmoderank", 6);
            PlayerPrefs.SetInt("hiorank", 6);
            PlayerPrefs.SetInt("purgatoryrank", 6);
            delaythingy = 0.5f;
            erasing = true;
            return;
        }

        if (type == 3)
        {
            PlayerPrefs.SetInt("achievement1", 0);
            PlayerPrefs.SetInt("achievement2", 0);
            PlayerPrefs.SetInt("achievement3", 0);
            PlayerPrefs.SetInt("achievement4", 0);
            PlayerPrefs.SetInt("achievement5", 0);
            PlayerPrefs.SetInt("achievement6", 0);
            PlayerPrefs.SetInt("achievement7", 0);
            PlayerPrefs.SetInt("achievement8", 0);
            PlayerPrefs.SetInt("achievement9", 0);
            PlayerPrefs.SetInt("achievement10", 0);
            PlayerPrefs.SetInt("achievement11", 0);
            PlayerPrefs.SetInt("achievement12", 0);
            delaythingy = 0.5f;
            erasing = true;
            return;
        }

        if (type == 4)
        {
            // Defaults: sensitivity 600, render distance 5, flashing lights and audio pause on,
            // volume 1, scroll speed 0, subtitles off.
            PlayerPrefs.SetFloat("mousesensitivity", 600f);
            PlayerPrefs.SetFloat("renderdistance", 5f);
            PlayerPrefs.SetInt("flashinglights", 1);
            PlayerPrefs.SetFloat("gamevolume", 1f);
            // Volume is also applied now; the other defaults take effect through the reload.
            AudioListener.volume = 1f;
            PlayerPrefs.SetFloat("invscrollspeed", 0f);
            PlayerPrefs.SetInt("audiopause", 1);
            PlayerPrefs.SetInt("subtitles", 0);
            delaythingy = 0.5f;
            erasing = true;
            return;
        }

        if (type == 5)
        {
            // Unlike type 1, this leaves nocrash, ranks and achievements untouched.
            PlayerPrefs.SetInt("spawnglitcheditem", 0);
            PlayerPrefs.SetInt("purgatorymode", 0);
            PlayerPrefs.SetInt("DebugMenuActive", 0);
            PlayerPrefs.SetInt("hardunlocked", 0);
            PlayerPrefs.SetInt("tutorialcompleted", 0);
            PlayerPrefs.SetInt("timedmode", 0);
            PlayerPrefs.SetInt("speedy", 0);
            PlayerPrefs.SetInt("ultrahardmode", 0);
            delaythingy = 0.5f;
            erasing = true;
        }
    }

    public void UpdateSensitivity()
    {
        PlayerPrefs.SetFloat("mousesensitivity", sensitivity.value);

        // player is optional; without it the value is only saved.
        if (player != null)
        {
            player.mouseSensitivity = sensitivity.value;
        }
    }

    public void UpdateRenderDistance()
    {
        PlayerPrefs.SetFloat("renderdistance", renderdistance.value);
    }

    public void UpdateFlashingLights()
    {
        // The toggle handlers write only while the toggle's GameObject is active; an inactive
        // toggle leaves its key unchanged.
        if (flashinglights.gameObject.activeSelf)
        {
            if (flashinglights.isOn)
            {
                PlayerPrefs.SetInt("flashinglights", 1);
            }
            else if (!flashinglights.isOn)
            {
                PlayerPrefs.SetInt("flashinglights", 0);
            }
        }
    }

    public void UpdateVolume()
    {
        PlayerPrefs.SetFloat("gamevolume", volume.value);

        AudioListener.volume = volume.value;
    }

    public void UpdateAudioPause()
    {
        if (audiopause.gameObject.activeSelf)
        {
            if (audiopause.isOn)
            {
                PlayerPrefs.SetInt("audiopause", 1);
            }
            else if (!audiopause.isOn)
            {
                PlayerPrefs.SetInt("audiopause", 0);
            }
        }
    }

    public void UpdateSubtitles()
    {
        if (subtitles.gameObject.activeSelf)
        {
            if (subtitles.isOn)
            {
                PlayerPrefs.SetInt("subtitles", 1);
            }
            else if (!subtitles.isOn)
            {
                PlayerPrefs.SetInt("subtitles", 0);
            }
        }
    }

    public void UpdateScrollSpeed()
    {
        PlayerPrefs.SetFloat("invscrollspeed", scrollspeed.value);
    }

    public void UpdateDebugMenu()
    {
        // Unlike the other toggle handlers, this writes whether or not debugmenuon is active.
        if (debugmenuon.isOn)
        {
            PlayerPrefs.SetInt("DebugMenuActive", 1);
        }
        else if (!debugmenuon.isOn)
        {
            PlayerPrefs.SetInt("DebugMenuActive", 0);
        }
    }

    public void UpdateVoiceSkip()
    {
        // Checks the button object rather than the toggle, so it writes only after achievement6
        // has revealed it.
        if (skipvoicelinebutton.activeSelf)
        {
            if (skipvoicelines.isOn)
            {
                PlayerPrefs.SetInt("skipescapelines", 1);
            }
            else if (!skipvoicelines.isOn)
            {
                PlayerPrefs.SetInt("skipescapelines", 0);
            }
        }
    }

    public void UpdateFreaky()
    {
        // Writes timedmode from freakymodifiers[0]; UpdateSpeedy and UpdateUltraHard do the same
        // for indices 1 and 2.
        if (freakymodifiers[0].gameObject.activeSelf)
        {
            if (freakymodifiers[0].isOn)
            {
                PlayerPrefs.SetInt("timedmode", 1);
            }
            else if (!freakymodifiers[0].isOn)
            {
                PlayerPrefs.SetInt("timedmode", 0);
            }
        }
    }
    public void UpdateSpeedy()
    {
        if (freakymodifiers[1].gameObject.activeSelf)
        {
            if (freakymodifiers[1].isOn)
            {
                PlayerPrefs.SetInt("speedy", 1);
            }
            else if (!freakymodifiers[1].isOn)
            {
                PlayerPrefs.SetInt("speedy", 0);
            }
        }
    }
    public void UpdateUltraHard()
    {
        if (freakymodifiers[2].gameObject.activeSelf)
        {
            if (freakymodifiers[2].isOn)
            {
                PlayerPrefs.SetInt("ultrahardmode", 1);
            }
            else if (!freakymodifiers[2].isOn)
            {
                PlayerPrefs.SetInt("ultrahardmode", 0);
            }
        }
    }

    public void UpdateCrashing()
    {
        if (nocrashing.gameObject.activeSelf)
        {
            if (nocrashing.isOn)
            {
                PlayerPrefs.SetInt("nocrash", 1);
            }
            else if (!nocrashing.isOn)
            {
                PlayerPrefs.SetInt("nocrash", 0);
            }
        }
    }

    /// <summary>
    /// Ends the freeze set up in Start: hides the menu, records completion so later loads skip it,
    /// restores pausing and normal time, and locks the cursor.
    /// </summary>
    public void Begin()
    {
        this.gameObject.SetActive(false);
        PlayerPrefs.SetInt("tutorialcompleted", 1);
        gc.canpause = true;
        gc.gamepaused = false;
        Cursor.lockState = CursorLockMode.Locked;
        Time.timeScale = 1f;
    }
}
