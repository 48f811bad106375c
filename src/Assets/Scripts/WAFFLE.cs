/*
 * Quits the application once the assigned audio source is no longer playing.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class WAFFLE : MonoBehaviour {
    public AudioSource ok;
    void Update ()
    {
      if (!ok.isPlaying)
      {
        Application.Quit();
      }
    }
}
