/*
 * Animates a mouth from the loudness of an AudioSource while it plays. Each frame it turns the
 * game volume setting into a silence threshold, then measures the mean absolute amplitude of the
 * current output. In sprite mode that level picks a frame from syncedSprites (or syncedAltSprites)
 * for a SpriteRenderer and/or Image; otherwise it scrubs one Animator state to a matching
 * normalized time.
 */
using UnityEngine;
using UnityEngine.UI;

public class Lipsync : MonoBehaviour
{
    public bool useSprites;
    public bool altSprites;
    public string animName;
    public Sprite[] syncedSprites;
    public Sprite[] syncedAltSprites;
    public AudioSource audioDevice;
    private SpriteRenderer spriteRenderer;
    private Image image;
    private Animator animator;

    /// <summary>
    /// Rewritten every frame from gamevolume unless ignoregamevolume is set, so an inspector value
    /// only holds in that case.
    /// </summary>
    public float volumeThreshold = 0.1f;
    public bool ignoregamevolume;
    /// <summary>
    /// Stays at 1 when the "gamevolume" key is missing, which selects the 0.07 threshold.
    /// </summary>
    private float gamevolume = 1f;
    private float timeSinceLastSpriteChange = 0f;

    void Start()
    {
        if (PlayerPrefs.HasKey("gamevolume"))
        {
            gamevolume = PlayerPrefs.GetFloat("gamevolume");
        }

        if (useSprites)
        {
            // Both components are looked up, and either may be absent; Update null-checks each
            // before assigning.
            spriteRenderer = GetComponent<SpriteRenderer>();
            image = GetComponent<Image>();
        }
        else
        {
            animator = GetComponent<Animator>();
        }
    }


    void Update()
    {
        if (PlayerPrefs.HasKey("gamevolume"))
        {
            float newvolume = PlayerPrefs.GetFloat("gamevolume");
            if (gamevolume != newvolume)
            {
                gamevolume = PlayerPrefs.GetFloat("gamevolume");
            }
        }

        if (!ignoregamevolume)
        {
            // Quieter settings get lower thresholds: above 0.8 gives 0.07, above 0.6 gives 0.05,
            // above 0.4 gives 0.03, and anything else gives 0.01.
            if (gamevolume > 0.8f)
            {
                volumeThreshold = 0.07f;
            }
            else if (gamevolume <= 0.8f & gamevolume > 0.6f)
            {
                volumeThreshold = 0.05f;
            }
            else if (gamevolume <= 0.6f & gamevolume > 0.4f)
            {
                volumeThreshold = 0.03f;
            }
            else if (gamevolume <= 0.4f)
            {
                volumeThreshold = 0.01f;
            }
        }

        if (audioDevice.isPlaying)
        {
            int spriteIndex = 0;

            float volumeLevel = GetVolumeLevel();
            if (useSprites)
            {

                // With 5 sprites and a level of 0.6, floor(0.6 × 4) gives 2.
                spriteIndex = Mathf.FloorToInt(volumeLevel * (syncedSprites.Length - 1));
                if (volumeLevel < volumeThreshold)
                {
                    spriteIndex = 0;
                }
                
                timeSinceLastSpriteChange += Time.deltaTime;
                if (timeSinceLastSpriteChange >= 0.1f)
                {
                    // Every 0.1 seconds the frame is pushed one step further, wrapping to 0 past
                    // the end, so the mouth still moves when the level is steady.
                    spriteIndex = (spriteIndex + 1) % syncedSprites.Length;
                    timeSinceLastSpriteChange = 0f;
                }

                if (spriteRenderer != null)
                {
                    if (!altSprites)
                    {
                        spriteRenderer.sprite = syncedSprites[spriteIndex];
                    }
                    else
                    {
                        // Uses the same index as syncedSprites, so the alt array needs at least as
                        // many entries.
                        spriteRenderer.sprite = syncedAltSprites[spriteIndex];
                    }
                }

                if (image != null)
                {
                    if (!altSprites)
                    {
                        image.sprite = syncedSprites[spriteIndex];
                    }
                    else
                    {
                        image.sprite = syncedAltSprites[spriteIndex];
                    }
                }
            }
            else
            {
                float normlaizedTime = volumeLevel;
                if (volumeLevel < volumeThreshold)
                {
                    // Below the threshold the level is mirrored, so a level of 0.02 plays the clip
                    // at 0.98.
                    normlaizedTime = 1f - volumeLevel;
                }
                normlaizedTime = Mathf.Clamp01(normlaizedTime);
                animator.Play(animName, -1, normlaizedTime);
            }
        }
    }

    /// <summary>
    /// Returns the mean absolute sample over 256 samples of channel 0, scaled by the threshold and
    /// clamped to 0–1. For example, a mean of 0.035 with threshold 0.07 gives 0.5, and any mean at
    /// or above the threshold gives 1.
    /// </summary>
    float GetVolumeLevel()
    {
        float[] spectrum = new float[256];
        audioDevice.GetOutputData(spectrum, 0);

        float volume = 0f;
        for (int i = 0; i < spectrum.Length; i++)
        {
            volume += Mathf.Abs(spectrum[i]);
        }

        return Mathf.Clamp01(volume / spectrum.Length / volumeThreshold);
    }
}
