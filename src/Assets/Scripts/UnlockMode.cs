/*
 * Unlock either sets the PlayerPrefs key named by playerpref to 1, shows modename and plays the
 * sound, leaving Update to load scene 1 once the sound ends; or, when the key already holds 1,
 * clears othertext and loads scene 1 at once.
 */
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class UnlockMode : MonoBehaviour
{
    public TMP_Text texto;
    public AudioSource audioplayer;
    bool yeah;
    public string playerpref;
    public string modename;
    public TMP_Text othertext;

    void Update()
    {
        if(yeah && !audioplayer.isPlaying)
        {
            SceneManager.LoadScene(1);
        }
    }
    public void Unlock()
    {
        // When HardMode is 1, the key and name set on the component are replaced, so this call
        // targets FunModifiersUnlocked instead.
        if (PlayerPrefs.GetInt("HardMode") == 1)
        {
            playerpref = "FunModifiersUnlocked";
            modename = "FUN MODIFIERS";
        }
        if (!PlayerPrefs.HasKey(playerpref))
        {
            PlayerPrefs.SetInt(playerpref, 1);
            texto.text = modename;
            audioplayer.Play();
            yeah = true;
        }
        else if (PlayerPrefs.HasKey(playerpref))
        {
            int i = PlayerPrefs.GetInt(playerpref);

            // A stored 0 counts as locked, except under the tutorial key, which loads straight
            // away. Any other stored value, such as 2, matches no branch and does nothing.
            if(i == 0 && playerpref != "tutorial")
            {
                PlayerPrefs.SetInt(playerpref, 1);
                texto.text = modename;
                audioplayer.Play();
                yeah = true;
            }
            else if(i == 1)
            {
                othertext.text = "";
                texto.text = "ITSLOADING";
                SceneManager.LoadScene(1);
            }
            else if(i == 0 && playerpref == "tutorial")
            {
                othertext.text = "";
                texto.text = "ITSLOADING";
                SceneManager.LoadScene(1);
            }
        }
            
    }
}
