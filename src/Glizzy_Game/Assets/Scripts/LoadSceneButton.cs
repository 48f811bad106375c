/*
 * Applies a menu button's settings before a scene loads. It first undoes a pause if asked, then
 * writes the mode flags to PlayerPrefs as 1 or 0, sets the boss starting point, and loads the
 * scene by its build index. RageQuit closes the application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class LoadSceneButton : MonoBehaviour
{
    public int SceneId;
    public bool endless;
    public bool debugtrialmode;
    public bool hardmode;
    public bool startfromboss;
    public bool startfromphase2;

    public bool resettimescale;

    public void LoadScene()
    {
        if (resettimescale)
        {
            // Restores normal time and audio, which a pause menu may have stopped, so the new
            // scene does not start frozen.
            Time.timeScale = 1f;
            AudioListener.pause = false;
        }

        if (endless)
        {
            PlayerPrefs.SetInt("EndlessMode", 1);
        }
        else if (!endless)
        {
            PlayerPrefs.SetInt("EndlessMode", 0);
        }

        if (debugtrialmode)
        {
            PlayerPrefs.SetInt("DebugHell", 1);
        }
        else if (!debugtrialmode)
        {
            PlayerPrefs.SetInt("DebugHell", 0);
        }

        if (hardmode)
        {
            PlayerPrefs.SetInt("HardMode", 1);
        }
        else if (!hardmode)
        {
            PlayerPrefs.SetInt("HardMode", 0);
        }

        // When both or neither boss flag is set, nothing is written, so StartFromBoss keeps its
        // earlier value.
        if (startfromboss & !startfromphase2)
        {
            PlayerPrefs.SetInt("StartFromBoss", 1);
        }
        else if (startfromphase2 & !startfromboss)
        {
            PlayerPrefs.SetInt("StartFromBoss", 2);
        }

        SceneManager.LoadScene(SceneId);
    }

    public void RageQuit()
    {
        Application.Quit();
    }
}
