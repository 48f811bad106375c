/*
 * A portal that ends the lap. Touching it freezes time, disables gc.bpm, darkens the ambient light
 * and plays a sound; once that sound finishes, the GameController starts the next lap.
 */
using UnityEngine;

public class Lap2PortalScript : MonoBehaviour
{
    public GameController gc;
    bool ok;
    bool r;

    public AudioSource soundeffect;

    private void OnEnable()
    {
        r = false;
        ok = false;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.name == "Player")
        {
            Time.timeScale = 0f;
            gc.bpm.enabled = false;
            soundeffect.Play();
            ok = true;
            RenderSettings.ambientLight = new Color32(0, 0, 0, 0);
        }
    }

    private void Update()
    {
        // Update still runs while timeScale is 0. r makes the lap start happen only once, and a
        // lapcount of 1 starts neither kind of lap.
        if (ok == true && soundeffect.isPlaying == false && r == false)
        {
            r = true;
            if (gc.lapcount == 0)
            {
                gc.StartLap2();
            }
            else if (gc.lapcount >= 2)
            {
                gc.StartExtraLap();
            }
        }
    }
}
