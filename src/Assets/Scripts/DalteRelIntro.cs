/*
 * Runs the intro: two seconds after Start it fires the logo animation and sound, waits five
 * seconds, then swaps the logo for the warning screen. Pressing Return opens the naming screen,
 * which sets r2 and halts the timed sequence. CheckName compares the name with badnames and either
 * shows mad or, once confirmed, saves PlayerName and loads the next scene through Continue.
 */
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class DalteRelIntro : MonoBehaviour
{
    public Animator ok;
    public AudioSource intro;
    public GameObject logo;
    public GameObject warningscreen;
    public GameObject namingscreen;
    public GameObject mad;
    public TMP_InputField nameinput;
    public Camera cam;
    float delay;
    /// <summary>
    /// Starts true so the delay countdown stays idle until showthething clears it.
    /// </summary>
    bool r = true;
    string[] badnames = new string[]
    {
        "exampleuserone","lego","exampleusertwo","exampleuserthree","exampleuserfour","evil skibidi toilet 1","evil skibidi toilet 2","evil skibidi toilet 3","exampleuserfive","exampleusersix"
    };
    /// <summary>
    /// Once set by NameScreen, showthething does nothing and Update stops the intro, Return and F9.
    /// </summary>
    bool r2;
    float fiveseconds = 5f;
    // Start is called before the first frame update
    void Start()
    {
        Invoke("showthething", 2f);
        if (PlayerPrefs.HasKey("gamevolume"))
        {
            AudioListener.volume = PlayerPrefs.GetFloat("gamevolume");
        }
    }

    void showthething()
    {
        if (!r2)
        {
            ok.SetTrigger("ok");
            intro.Play();
            delay = 5;
            r = false;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (delay > 0 && !r && !r2)
        {
            delay -= 1f * Time.deltaTime;
        }
        else if (delay <= 0 && !r && !r2)
        {
            // Setting r back to true makes this branch fire only once.
            r = true;
            logo.SetActive(false);
            warningscreen.SetActive(true);
        }

        if (Input.GetKeyDown(KeyCode.Return) && !r2)
        {
            NameScreen();
        }

        if (Input.GetKeyDown(KeyCode.F9) && !r2)
        {
            PlayerPrefs.SetString("PlayerName", "lorem ipsum dolor sit amet");
        }

        // Trace: r is true from the first frame, so this counts about 2 s, pauses through the 5 s
        // logo delay, then resumes on the warning screen and ends about 3 s later; if Return is
        // pressed before 2 s it ends at 5 s.
        if (r)
        {
            fiveseconds -= 1f * Time.deltaTime;

            if (fiveseconds <= 0f)
            {
                PlayerPrefs.SetInt("achievement10", 1);
            }
        }
    }

    public void NameScreen()
    {
        r2 = true;
        cam.backgroundColor = Color.white;
        // A saved name is checked with oke false, so a listed name goes straight to mad while any
        // other waits for confirmation.
        if (PlayerPrefs.HasKey("PlayerName"))
        {
            nameinput.text = PlayerPrefs.GetString("PlayerName");
            CheckName(false);
        }
        namingscreen.SetActive(true);
        warningscreen.SetActive(false);
        logo.SetActive(false);
    }
    public void CheckName(bool oke)
    {
        // The input is lowercased, so case does not matter; otherwise it must equal the entry
        // exactly, and a match skips saving.
        if (nameinput.text.ToLower() == badnames[0])
        {
            Hell();
            return;
        }

        if (nameinput.text.ToLower() == badnames[1])
        {
            Hell();
            return;
        }

        if (nameinput.text.ToLower() == badnames[2])
        {
            Hell();
            return;
        }

        if (nameinput.text.ToLower() == badnames[3])
        {
            Hell();
            return;
        }

        if (nameinput.text.ToLower() == badnames[4])
        {
            Hell();
            return;
        }

        if (nameinput.text.ToLower() == badnames[5])
        {
            Hell();
            return;
        }

        if (nameinput.text.ToLower() == badnames[6])
        {
            Hell();
            return;
        }

        if (nameinput.text.ToLower() == badnames[7])
        {
            Hell();
            return;
        }

        if (nameinput.text.ToLower() == badnames[8])
        {
            Hell();
            return;
        }

        if (nameinput.text.ToLower() == badnames[9])
        {
            Hell();
            return;
        }


        if (oke)
        {
            cam.backgroundColor = Color.black;
            PlayerPrefs.SetString("PlayerName", nameinput.text);
            namingscreen.SetActive(false);
            Continue();
        }
    }

    void Hell()
    {
        namingscreen.SetActive(false);
        mad.SetActive(true);
    }
    public void Continue()
    {
        // GetInt returns 0 for a missing key, so a first run loads scene 8; any other value loads
        // nothing.
        if (PlayerPrefs.GetInt("tutorialcompleted") == 1)
        {
            SceneManager.LoadScene(1);
        }
        else if (PlayerPrefs.GetInt("tutorialcompleted") == 0)
        {
            SceneManager.LoadScene(8);
        }
    }
}
