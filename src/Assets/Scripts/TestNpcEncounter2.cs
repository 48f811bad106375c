/*
 * Runs the ending after the glitched item is taken. Once okstartpls is set, it waits delay
 * seconds, then swaps sprite for deletesprite and stores the purgatory preferences. It quits the
 * application when the audio source stops, and after the wait it keeps recolouring level geometry.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TestNpcEncounter2 : MonoBehaviour {
    public bool okstartpls;
    public float delay = 8f;
    float glitchdelay = 9.7f;
    public GameObject sprite;
    public GameObject deletesprite;
    public AudioSource audioo;
    void Update ()
    {
        if (delay > 0 && okstartpls)
        {
            delay -= 1 * Time.deltaTime;
        }
        else if (delay <= 0 && delay > -10 && okstartpls)
        {
            delay = -20; // Prevent game from loading more than once
            sprite.SetActive(false);
            deletesprite.SetActive(true);
            PlayerPrefs.SetInt("purgatorymode", 1);
            PlayerPrefs.SetInt("spawnglitcheditem", 0);
        }

        // The preferences are written here as well, since quitting can come before the timed swap.
        if (!audioo.isPlaying && okstartpls)
        {
            PlayerPrefs.SetInt("purgatorymode", 1);
            PlayerPrefs.SetInt("spawnglitcheditem", 0);
            Application.Quit();
        }
        // After 9.7 seconds, then every 0.5 to 1 seconds, each object named Wall, Floor or Ceiling
        // has a 1 in 6 chance of getting a random colour.
        if (delay <= 0)
        {
            glitchdelay -= 1 * Time.deltaTime;
            if (glitchdelay <= 0)
            {
                glitchdelay = Random.Range(0.5f, 1f);
                foreach (GameObject g in FindObjectsOfType<GameObject>())
                {
                    if (g.name.StartsWith("Wall") || g.name.StartsWith("Floor") || g.name.StartsWith("Ceiling"))
                    {
                        if (Random.Range(0, 6) == 0)
                        {
                            g.GetComponent<MeshRenderer>().material.SetColor("_Color", new Color32((byte)Random.Range(0, 256), (byte)Random.Range(0, 256), (byte)Random.Range(0, 256), 255));
                        }
                    }
                }
            }
        }
    }
}
