/*
 * Runs an in-game clock that moves through four numbered times of day. A countdown fires after 60
 * seconds and then every 120 seconds. Each tick rings the bell and steps timeofday, swapping the
 * ambient light and skybox. Steps 3 and 4 also swap the two music tracks and turn the character
 * lights on or off.
 */
using UnityEngine;

public class DayNightCycle : MonoBehaviour
{
    public int timeofday = 1;
    public Color32[] lighting;
    public Material[] skyboxes;

    /// <summary>
    /// Seconds until the next tick. Only the first wait is 60, and each tick resets it to 120. From
    /// timeofday 1, step 2 comes at 60 s, step 3 at 180 s, step 4 at 300 s, and the wrap back to 1
    /// at 420 s.
    /// </summary>
    private float delay = 60;

    public Light[] characterlights;

    public AudioSource bellsound;
    public AudioSource[] music;
    // Update is called once per frame
    void Update()
    {
        delay -= 1 * Time.deltaTime;

        if (delay <= 0)
        {
            delay = 120;
            bellsound.Play();
            if (timeofday < 4)
            {
                timeofday++;
                // lighting and skyboxes are indexed by timeofday, which only takes values 1 to 4
                // here. Both arrays therefore need at least five entries, and index 0 goes unused.
                RenderSettings.ambientLight = lighting[timeofday];
                RenderSettings.skybox = skyboxes[timeofday];
                if (timeofday == 3)
                {
                    music[0].volume = 0;
                    music[1].volume = 0.6f;
                    foreach (Light l in characterlights)
                    {
                        l.enabled = true;
                    }
                }
                else if (timeofday == 4)
                {
                    music[0].volume = 0.6f;
                    music[1].volume = 0;
                    foreach (Light l in characterlights)
                    {
                        l.enabled = false;
                    }
                }
            }
            else if (timeofday == 4)
            {
                timeofday = 1;
                RenderSettings.ambientLight = lighting[timeofday];
                RenderSettings.skybox = skyboxes[timeofday];
            }
        }
    }
}
