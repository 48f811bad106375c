/*
 * A results screen revealed in steps. After 0.1 seconds, a single pass writes the texts, adds time
 * and mode bonuses, ranks the score on one of two scales depending on gc.purgatorymode, and saves
 * the best rank under playerpref, or under the tutorial key only sets tutorialcompleted. Reveals
 * then show objects[0] to [2] 0.92 seconds apart, then swap to objects[3] to [5], plus objects[6]
 * under the prefs condition. GoBack sets night lighting and fixed speed values on gc.ps.
 */
using System.Runtime.CompilerServices;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class WinScreenScript : MonoBehaviour
{
    /// <summary>
    /// Value delay is reset to after each reveal step.
    /// </summary>
    float thingy = 0.92f;
    public float delay = 0.92f;
    /// <summary>
    /// Wait before the scoring pass; reveals also hold until it reaches 0.
    /// </summary>
    float otherdelay = 0.1f;
    /// <summary>
    /// Set by the scoring pass so that it runs only once.
    /// </summary>
    bool stop;
    /// <summary>
    /// Four step flags; objects needs seven entries, because objects[6] may be shown.
    /// </summary>
    public bool[] ok;
    public GameController gc;
    public float time;
    public int[] things;
    public float score;
    public int rank;
    public GameObject[] objects;
    public GameObject maintext;
    public TMP_Text[] texts;
    public TMP_Text minimizedtime;
    public string playerpref = "storyrank";
    public AudioSource audioplayer;
    public AudioClip[] music;
    public Image rating;
    public Image bg;
    public Sprite bgverygood;
    public Sprite[] ratings;

    public Material nightsky;

    void Start()
    {
    }
    void Update()
    {
        if (delay > 0f && otherdelay <= 0)
        {
            delay -= 1 * Time.deltaTime;
        }
        else if (delay <= 0 && otherdelay <= 0)
        {
            // Each expiry runs one step, and each step needs the previous flag. Once ok[3] is set,
            // no branch matches and the screen stays as it is.
            if (!ok[0])
            {
                ok[0] = true;
                objects[0].SetActive(true);
                delay = thingy;
            }
            else if (!ok[1] && ok[0])
            {
                ok[1] = true;
                objects[1].SetActive(true);
                delay = thingy;
            }
            else if (!ok[2] && ok[1])
            {
                ok[2] = true;
                objects[2].SetActive(true);
                delay = thingy;
            }
            else if (!ok[3] && ok[2])
            {
                ok[3] = true;
                objects[0].SetActive(false);
                objects[1].SetActive(false);
                objects[2].SetActive(false);
                maintext.SetActive(false);
                objects[3].SetActive(true);
                objects[4].SetActive(true);
                objects[5].SetActive(true);
                // rank is already set here: the scoring pass finishes after 0.1 seconds, long
                // before the 2.76 seconds that three 0.92 second reveals take.
                if (rank == 5)
                {
                    bg.sprite = bgverygood;
                }
                // PlayerPrefs.GetInt returns 0 for a missing key, so an unset spawnglitcheditem or
                // purgatorymode counts as 0 here.
                if (PlayerPrefs.GetInt("spawnglitcheditem") == 0 && PlayerPrefs.GetInt("purgatorymode") == 0 && playerpref != "tutorial")
                {
                    objects[6].SetActive(true);
                }
            }
        }
        if (otherdelay > 0)
        {
            otherdelay -= 1 * Time.deltaTime;
        }
        else if (otherdelay <= 0 && !stop)
        {
            stop = true;
            texts[0].text = time.ToString() + " seconds";
            // The time bonus applies only when gc.endless is false: under 400 seconds adds 1400,
            // 400 to under 700 adds 1200, 700 to under 1000 adds 800, and 1000 or more adds
            // nothing. For example, 720 seconds adds 800 and minimizedtime names that bonus. When
            // gc.endless is true, minimizedtime is left as it was.
            if (time < 400 && !gc.endless)
            {
                gc.points += 1400;
                minimizedtime.text = time.ToString() + " seconds (1400 points bonus)";
            }
            else if (time < 700 && time >= 400 && !gc.endless)
            {
                gc.points += 1200;
                minimizedtime.text = time.ToString() + " seconds (1200 points bonus)";
            }
            else if (time < 1000 && time >= 700 && !gc.endless)
            {
                gc.points += 800;
                minimizedtime.text = time.ToString() + " seconds (800 points bonus)";
            }
            else if (time >= 1000 && !gc.endless)
            {
                minimizedtime.text = time.ToString() + " seconds";
            }

            // texts[1] shows things[1] as a count, texts[2] shows things[2], and texts[4] shows
            // gc.correctanswers.
            texts[1].text = things[1].ToString() + " times";
            texts[2].text = things[2].ToString();
            texts[4].text = gc.correctanswers.ToString();
            // Hell mode and an active funmodifiersstuff[1] each add 300 before score is read.
            if (gc.hellmode)
            {
                gc.points += 300;
            }
            if (gc.funmodifiersstuff[1].activeSelf)
            {
                gc.points += 300;
            }

            score = gc.points;
            texts[3].text = score.ToString();

            // Two scales. The normal one has bands at 600, 1000, 2000 and 4000; purgatory has
            // bands at 4000, 8000, 10000 and 20000. For example, 1500 points on the normal scale
            // gives rank 3, ratings[2], music[2].
            if (!gc.purgatorymode)
            {
                // Rank 0 is an if outside the chain. A score of 0 or less fails every chain test,
                // so it stays 0. Rank 0 uses index 5 in ratings and music; every other rank uses
                // rank minus 1.
                if (score <= 0)
                {
                    rank = 0;
                    rating.sprite = ratings[5];
                    audioplayer.PlayOneShot(music[5]);
                }
                if (score <= 600 && score > 0)
                {
                    rank = 1;
                    rating.sprite = ratings[0];
                    audioplayer.PlayOneShot(music[0]);
                }
                else if (score <= 1000 && score > 600)
                {
                    rank = 2;
                    rating.sprite = ratings[1];
                    audioplayer.PlayOneShot(music[1]);
                }
                else if (score <= 2000 && score > 1000)
                {
                    rank = 3;
                    rating.sprite = ratings[2];
                    audioplayer.PlayOneShot(music[2]);
                }
                else if (score < 4000 && score > 2000)
                {
                    rank = 4;
                    rating.sprite = ratings[3];
                    audioplayer.PlayOneShot(music[3]);
                }
                else if (score >= 4000)
                {
                    rank = 5;
                    rating.sprite = ratings[4];
                    audioplayer.PlayOneShot(music[4]);
                }
            }
            else if (gc.purgatorymode)
            {
                if (score <= 0)
                {
                    rank = 0;
                    rating.sprite = ratings[5];
                    audioplayer.PlayOneShot(music[5]);
                }
                // Same pattern as the normal scale: for example, 9000 gives rank 3 and 25000 gives
                // rank 5.
                if (score <= 4000 && score > 0)
                {
                    rank = 1;
                    rating.sprite = ratings[0];
                    audioplayer.PlayOneShot(music[0]);
                }
                else if (score <= 8000 && score > 4000)
                {
                    rank = 2;
                    rating.sprite = ratings[1];
                    audioplayer.PlayOneShot(music[1]);
                }
                else if (score <= 10000 && score > 8000)
                {
                    rank = 3;
                    rating.sprite = ratings[2];
                    audioplayer.PlayOneShot(music[2]);
                }
                else if (score < 20000 && score > 10000)
                {
                    rank = 4;
                    rating.sprite = ratings[3];
                    audioplayer.PlayOneShot(music[3]);
                }
                else if (score >= 20000)
                {
                    rank = 5;
                    rating.sprite = ratings[4];
                    audioplayer.PlayOneShot(music[4]);
                }
            }

            // Outside the tutorial, the stored rank only rises, except that a stored 6 is replaced
            // by any rank. The tutorial stores no rank, only tutorialcompleted set to 1.
            if (playerpref != "tutorial")
            {
                if (PlayerPrefs.HasKey(playerpref))
                {
                    int x = PlayerPrefs.GetInt(playerpref);
                    if (rank > x)
                    {
                        PlayerPrefs.SetInt(playerpref, rank);
                    }
                    else if (x == 6)
                    {
                        PlayerPrefs.SetInt(playerpref, rank);
                    }
                }
                else
                {
                    PlayerPrefs.SetInt(playerpref, rank);
                }
            }
            else if(playerpref == "tutorial")
            {
                PlayerPrefs.SetInt("tutorialcompleted", 1);
            }
        }
    }
    /// <summary>
    /// Nothing in this class calls it. It switches the skybox and fog to night values and sets
    /// gc.canpause and three speed fields on gc.ps to fixed values.
    /// </summary>
    public void GoBack()
    {
        RenderSettings.skybox = nightsky;
        // Color32 channels run from 0 to 255, so 100 gives an ambient grey of about 0.39 per
        // channel.
        RenderSettings.ambientLight = new Color32(100, 100, 100, 0);
        RenderSettings.fogColor = new Color32(0, 0, 0, 255);
        gc.canpause = false;
        gc.ps.speed = 11;
        gc.ps.sprintSpeed = 17;
        gc.ps.slowSpeed = 8;
    }
}
