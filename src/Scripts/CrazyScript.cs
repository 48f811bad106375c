/*
 * Drives a beat-timed effect. After a start delay it sets start; then every beatlength seconds it
 * may pick a random ambient light colour and narrow the camera's field of view. Colour flashing
 * depends on the flashinglights PlayerPrefs value read in OnEnable.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CrazyScript : MonoBehaviour
{
    public float beatlength = 0.375f;
    public float startdelay = 11.99f;
    private float playercamfov = 70;
    public bool start;
    public bool changelightingcolor;
    public bool docamerafovdance;
    public Color32[] colors;
    public Animator playercamera;
    public Camera plrcam;
    private bool fovchanged;
    private int prevcolor;
    public int length;
    private float delay;
    public Transform stamina;
    public Transform inventory;
    public Transform memecounter;
    public Transform memeshadow;
    private bool ok;
    private int dothethingornot;

    private void OnEnable()
    {
        // Without the key, dothethingornot keeps its default 0, which behaves like flashing lights
        // turned off.
        if (PlayerPrefs.HasKey("flashinglights"))
        {
            dothethingornot = PlayerPrefs.GetInt("flashinglights");
        }
    }

    private void Update()
    {
        // Runs only after start is true; each time the beat timer empties, it resets to beatlength
        // (0.375 seconds by default).
        if (delay > 0 && start)
        {
            delay -= 1f * Time.deltaTime;
        }
        else if (delay <= 0f && start)
        {
            delay = beatlength;
            if (changelightingcolor && dothethingornot == 1)
            {
                // Random.Range(0, length) gives 0 to length-1. A repeat of the previous colour is
                // bumped to the next index with wraparound, e.g. with length 4 a repeat of 3
                // becomes 0, so the colour always changes when length is over 1.
                int color = Random.Range(0, length);
                if (color != prevcolor)
                {
                    prevcolor = color;
                    RenderSettings.ambientLight = colors[color];
                }
                else if (color == prevcolor)
                {
                    color = (color + 1) % length;
                    prevcolor = color;
                    RenderSettings.ambientLight = colors[color];
                }
            }
            if (docamerafovdance)
            {
                // Lowers the FOV by 2.5 per beat with no reset here, so 8 beats take 70 down to
                // 50.
                plrcam.fieldOfView -= 2.5f;
            }
        }
        // Once started, the start countdown below is skipped.
        if (start)
        {
            return;
        }
        if (startdelay > 0f)
        {
            startdelay -= 1f * Time.deltaTime;
        }
        else
        {
            if (!(startdelay <= 0f))
            {
                return;
            }
            // With flashing off, a colour-changing instance sets one fixed red ambient colour
            // instead of recording the camera FOV. The other cases record the FOV in playercamfov.
            // Only the values 0 and 1 ever set start.
            if (dothethingornot == 0)
            {
                if (changelightingcolor)
                {
                    RenderSettings.ambientLight = new Color32(255, 0, 0, 0);
                    start = true;
                }
                else if (!changelightingcolor)
                {
                    playercamfov = plrcam.fieldOfView;
                    start = true;
                }
            }
            else if (dothethingornot == 1)
            {
                playercamfov = plrcam.fieldOfView;
                start = true;
            }
        }
    }
}
