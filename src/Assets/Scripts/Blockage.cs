/*
 * Sometimes blocks the Player's path. On entry there is a one-in-two chance of starting a cycle
 * that raises one random block and later lowers it. While active is false, new entries are ignored
 * and Update runs both timers, playing flute[0] when the block rises and flute[1] when it falls.
 */
using UnityEngine;

public class Blockage : MonoBehaviour
{
    public Animator[] blocks;
    public GameObject[] collision;
    public AudioSource audioplayer;
    int ok;
    float delay;
    float blockwait;
    bool wait;
    bool active = true;
    public AudioClip[] flute;
    void Update()
    {
        if(!active)
        {
            if (blockwait > 0 && wait)
            {
                blockwait -= 1 * Time.deltaTime;
            }
            else if(blockwait <= 0 && wait)
            {
                wait = false;
                // blocks and collision are parallel arrays, and ok picks one index for both that
                // is kept until lowering. Both timers start together at entry (0.2 and 2), so the
                // block stays up for about 1.8 seconds.
                ok = Random.Range(0, blocks.Length);
                blocks[ok].SetTrigger("slideup");
                collision[ok].SetActive(true);
                audioplayer.clip = flute[0];
                audioplayer.Play();
            }
            delay -= 1 * Time.deltaTime;
            if(delay <= 0)
            {
                active = true;
                blocks[ok].SetTrigger("slidedown");
                collision[ok].SetActive(false);
                audioplayer.clip = flute[1];
                audioplayer.Play();
            }
        }
    }
    void OnTriggerEnter(Collider other)
    {
        if (other.name == "Player" && active && Random.Range(0, 2) == 0)
        {
            delay = 2;
            blockwait = 0.2f;
            wait = true;
            active = false;
        }
    }
}
