/*
 * Runs a TV cutaway once down is true. First it shows static for half a second with the audio
 * pitch at 0; then the static hides, hai appears and the pitch returns to 1. When the clip is no
 * longer playing and timeScale is not 0, down and r reset, the animator gets "up" and hai hides.
 * The r flag stops the static from restarting during the same cutaway.
 */
using UnityEngine;

public class TvScript : MonoBehaviour
{
    public Animator anim;
    public Lipsync haitalk;
    public GameObject hai;
    public GameObject tvstatic;
    public AudioSource audioplayer;
    public AudioClip allmemesline;
    public AudioClip exit1line;
    public bool down;
    bool staticthing;
    bool r;
    float staticdelay;

    void Update()
    {
        if (down && !audioplayer.isPlaying && Time.timeScale != 0)
        {
            r = false;
            down = false;
            anim.SetTrigger("up");
            hai.SetActive(false);
        }
        if (down && !staticthing && !r)
        {
            audioplayer.pitch = 0.0f;
            tvstatic.SetActive(true);
            staticdelay = 0.5f;
            staticthing = true;
        }
        if (staticthing)
        {
            staticdelay -= 1 * Time.deltaTime;
            if (staticdelay <= 0)
            {
                staticthing = false;
                r = true;
                tvstatic.SetActive(false);
                hai.SetActive(true);
                audioplayer.pitch = 1;
            }
        }
    }
}
