/*
 * Plays a stack of music layers whose volumes are switched between 0 and 1. Every 5.64 s, while
 * randomise is set, it may unmute and mute random layers; purgatory mode 1 also gives each layer a
 * random pitch from 0.7 to 2 at Start.
 */
using UnityEngine;

public class MenuMusicScript : MonoBehaviour
{
    public AudioSource[] layer;
    float delay = 5.64f;
    public bool randomise;
    // Start is called before the first frame update
    void Start()
    {
        if (PlayerPrefs.GetInt("purgatorymode") == 1)
        {
            foreach (AudioSource layerr in layer)
            {
                layerr.pitch = Random.Range(0.7f, 2f);
            }
        }
    }

    public void AddLayer(int layerid)
    {
        layer[layerid].volume = 1;
    }
    public void RemoveLayer(int layerid)
    {
        layer[layerid].volume = 0;
    }
    /// <summary>
    /// Flips randomise on each call.
    /// </summary>
    public void whymustyoubelikethisunity()
    {
        if (!randomise)
        {
            randomise = true;
        }
        else if (randomise)
        {
            randomise = false;
        }
    }
    // Update is called once per frame
    void Update()
    {
        if (delay > 0)
        {
            delay -= 1f * Time.deltaTime;
        }
        else if (delay <= 0)
        {
            delay = 5.64f;
            if (randomise)
            {
                // Each tick has a 2 in 3 chance to unmute one random layer, plus 1 in 4 for a
                // second; muting uses the same odds. Indices run 0 to 8, so layer needs at least
                // nine entries.
                if (Random.Range(0, 3) != 0)
                {
                    AddLayer(Random.Range(0, 9));
                    if (Random.Range(0, 4) == 0)
                    {
                        AddLayer(Random.Range(0, 9));
                    }
                }
                if (Random.Range(0, 3) != 0)
                {
                    RemoveLayer(Random.Range(0, 9));
                    if (Random.Range(0, 4) == 0)
                    {
                        RemoveLayer(Random.Range(0, 9));
                    }
                }
            }
        }
    }
}
