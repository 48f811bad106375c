/*
 * Runs a four-round picture quiz. Each round picks a target id and shows its prompt. The three
 * buttons roll pictures, Update plants the target on one of them, and CheckAnswer grades the
 * click. Grading marks the round's result image and either adds points or switches to the angry
 * scary state. When memes is above 1, the fourth round uses the fixed prompt 8. After the fourth
 * answer Update waits three seconds, calls TempDelayDecrease according to the wrong answers,
 * restores time and the cursor, and destroys the quiz.
 */
using System;
using TMPro;
using UnityEngine;

public class QuizScript : MonoBehaviour
{
    /// <summary>
    /// Current target, 1 to 6, or 8 for the final prompt when memes is above 1. It indexes
    /// questions, subtitlequestions and haiquestion.
    /// </summary>
    public int randomquestion;
    /// <summary>
    /// Seconds of unscaled time between the fourth answer and closing the quiz.
    /// </summary>
    private float delay = 3;
    public bool angry;
    public bool hard;
    public TMP_Text questiontext;
    public int wronganswers;
    private string[] youwontexts = new string[]
    {
        "Great job, you have successfully used your brain!",
        "you so smart i give you cookie",
        "YOu shall now recieve a wonderful prize"
    };
    private string[] youlosttexts = new string[]
    {
        "You cannot be serious.",
        "I will literally kill you.",
        "You can't keep running forever.",
        "I know where you are."
    };
    private string[] ultimatefailure = new string[]
    {
        "HOW DO YOU FAIL THIS MISERABLY",
        "I WILL RIP YOU APART",
        "YOU WILL NOT SEE THE LIGHT OF DAY",
        "WHY",
    };
    public string[] questions;
    public UnityEngine.UI.Image[] results;
    public QuizButtonScript[] buttons;
    /// <summary>
    /// Count of buttons that have finished rolling. The target is planted only when it equals 3.
    /// </summary>
    public int buttonsdonerandomizing;
    public Sprite correct;
    public Sprite wrong;
    /// <summary>
    /// Rounds answered, 0 to 4. It indexes results, so results needs four entries, and 4 means the
    /// quiz is over.
    /// </summary>
    public int question;
    public AudioSource music;
    public AudioSource schoolmusic;
    public GameController gc;
    public AudioSource wrongsfx;

    public AudioSource haitalk;
    public QuizHaiTalk haitalkiong;
    public GameObject haiobject;
    public Lipsync hai;
    public AudioClip haiintro;
    public string[] subtitlequestions;
    public string[] subtitlespraise;
    public string[] subtitleswrong;
    public AudioClip[] haiquestion;
    public AudioClip[] haipraise;
    public AudioClip[] haiwrong;
    /// <summary>
    /// Last host subtitle, passed to RemoveSubtitle when a new line cuts it off.
    /// </summary>
    private string previous;
    public GameObject waffle;

    private void Start()
    {
        previous = "Ok so before you can start learning how to be funny...";
        // Range excludes its upper bound, so the target is 1 to 6 and questions index 0 never
        // starts a round.
        randomquestion = UnityEngine.Random.Range(1, 7);
        questiontext.text = questions[randomquestion];
        UpdateButtons();
        // Pausing stays off until Update finishes the quiz.
        gc.canpause = false;
        if (!gc.scary)
        {
            schoolmusic.Stop();
            music.Play();
            if (gc.memes == 1)
            {
                // question is still 0 when Praise checks it, so the intro chains through Click
                // on... to the first question's clip.
                haitalkiong.Praise(haiintro, haiquestion[randomquestion]);
                gc.sm.AddChained2DSubtitle(new string[] {
                    "Ok so before you can start learning how to be funny...",
                    "You gotta pass my 10 tests okay?",
                    "So just...",
                    "Click on the thing that i tell you to click and you're fine.",
                    "Don't mess up, okay?",
                }, new float[] { 2.3f, 3f, 1f, 2f, 2f }, new Color[] {
                    gc.charactercolors[0],
                    gc.charactercolors[0],
                    gc.charactercolors[0],
                    gc.charactercolors[0],
                    gc.charactercolors[0],
                });
            }
            else if (gc.memes == 2 && !gc.scary)
            {
                haitalkiong.nextline = haiquestion[randomquestion];
                haitalkiong.PlayVoiceLine(haitalkiong.clickon);
                previous = "Click on...";
                gc.sm.Add2DSubtitle("Click on...", 0.8f, gc.charactercolors[0]);
            }
        }
        else if (gc.scary)
            haiobject.SetActive(false);
        // On timeout every win and loss text becomes the same message.
        if (gc.timeout)
        {
            youwontexts[0] =
            youwontexts[1] =
            youwontexts[2] =
            youlosttexts[0] =
            youlosttexts[1] =
            youlosttexts[2] =
            youlosttexts[3] =
            ultimatefailure[0] =
            ultimatefailure[1] =
            ultimatefailure[2] =
            ultimatefailure[3] = "TIME'S UP";
        }
        // Hard mode makes settled buttons keep reshuffling.
        if (PlayerPrefs.GetInt("HardMode") == 1)
            hard = true;
    }
    private void Update()
    {
        // The wait runs only after all four answers, and unscaled time keeps it running when the
        // time scale is zero.
        if (delay > 0 && question == 4)
        {
            delay -= 1 * Time.unscaledDeltaTime;
        }
        else if (delay < 0.001f && question == 4)
        {
            // Zero or one wrong answer changes nothing. Two pass half of superanger and raise it
            // by 0.01. Three or more pass all of it and raise it by 0.025, so superanger 0.2 with
            // three wrong answers passes 0.2 and leaves 0.225.
            if (wronganswers == 2)
            {
                gc.hai.TempDelayDecrease(gc.superanger * 0.5f);
                gc.superanger += 0.01f;
            }
            else if (wronganswers > 2)
            {
                gc.hai.TempDelayDecrease(gc.superanger);
                gc.superanger += 0.025f;
            }
            if (!gc.scary)
            {
                gc.SpawnBonusItem();
                schoolmusic.Play();
            }
            Time.timeScale = 1;
            gc.canpause = true;
            Cursor.lockState = CursorLockMode.Locked;
            Destroy(gameObject);
        }
        // Buttons never roll the target themselves, so once all three settle, one random button is
        // set to it. When memes is 2 or more this stops from the fourth round, whose target 8 no
        // button can show.
        if (buttons[0].answerid != randomquestion && buttons[1].answerid != randomquestion
            && buttons[2].answerid != randomquestion && buttonsdonerandomizing == 3)
        {
            if (gc.memes < 2)
            {
                buttons[UnityEngine.Random.Range(0, 3)].SetId(randomquestion);
            }
            else if ((gc.memes >= 2 && question < 3))
            {
                buttons[UnityEngine.Random.Range(0, 3)].SetId(randomquestion);
            }
        }
    }
    /// <summary>
    /// Marks the current round correct before CheckAnswer advances question. It rolls a new target,
    /// which may repeat, and plays one of four praise clips that chain to the new prompt. It also
    /// adds 50 points.
    /// </summary>
    private void haihappyandpraiseu()
    {
        results[question].sprite = correct;
        randomquestion = UnityEngine.Random.Range(1, 7);
        questiontext.text = questions[randomquestion];
        if (!gc.scary)
        {
            haitalkiong.talking = false;
            haitalkiong.praising = false;
            gc.sm.RemoveSubtitle(previous);
            int r = UnityEngine.Random.Range(0, 4);
            previous = subtitlespraise[r];
            haitalkiong.Praise(haipraise[r], haiquestion[randomquestion]);
            gc.sm.Add2DSubtitle(subtitlespraise[r], haipraise[r].length, gc.charactercolors[0]);
        }
        gc.correctanswers++;
        gc.points += 50;
    }
    /// <summary>
    /// Marks the round wrong, rolls a new target and counts the miss. Outside scary mode it stops
    /// the music, calls ActivateScary, switches the host to alternate sprites and plays one of
    /// three wrong lines with a 3-second subtitle. In hellmode every call spawns another haiobj.
    /// </summary>
    private void wrongyoustupid()
    {
        results[question].sprite = wrong;
        randomquestion = UnityEngine.Random.Range(1, 7);
        questiontext.text = questions[randomquestion];
        wronganswers++;
        angry = true;
        if (!gc.scary)
        {
            wrongsfx.Play();
            music.Stop();
            gc.ActivateScary();
            hai.altSprites = true;
            haitalkiong.talking = false;
            haitalkiong.praising = false;
            gc.sm.RemoveSubtitle(previous);
            int r = UnityEngine.Random.Range(0, 3);
            previous = subtitleswrong[r];
            haitalk.clip = haiwrong[r];
            haitalk.Play();
            gc.sm.Add2DSubtitle(subtitleswrong[r], 3, gc.charactercolors[0]);
        }
        if (gc.hellmode)
        {
            Instantiate(gc.haiobj);
        }
    }
    /// <summary>
    /// Same effects as wrongyoustupid but keeps the target, because it serves the final round,
    /// where no new question follows.
    /// </summary>
    private void wrong2()
    {
        results[question].sprite = wrong;
        angry = true;
        wronganswers++;
        if (!gc.scary)
        {
            wrongsfx.Play();
            music.Stop();
            gc.ActivateScary();
            hai.altSprites = true;
            haitalkiong.talking = false;
            haitalkiong.praising = false;
            gc.sm.RemoveSubtitle(previous);
            int r = UnityEngine.Random.Range(0, 3);
            previous = subtitleswrong[r];
            haitalk.clip = haiwrong[r];
            haitalk.Play();
            gc.sm.Add2DSubtitle(subtitleswrong[r], 3, gc.charactercolors[0]);

        }
        if (gc.hellmode)
        {
            Instantiate(gc.haiobj);
        }
    }
    /// <summary>
    /// Zeroes the settled count before the rolls start, so the target is planted only after this
    /// round's three rolls finish.
    /// </summary>
    private void UpdateButtons()
    {
        buttonsdonerandomizing = 0;
        buttons[0].Randomize();
        buttons[1].Randomize();
        buttons[2].Randomize();
    }
    /// <summary>
    /// Branch order decides each case. When memes is below 2, rounds 0 to 2 use the generic
    /// branches and round 3 ends the quiz. When memes is above 1, rounds 0 and 1 are generic, round
    /// 2 switches the target to 8 either way, and round 3 ends the quiz. Clicks after round 4 are
    /// ignored.
    /// </summary>
    public void CheckAnswer(int answerid)
    {
        if (question < 4)
        {
            if (answerid == randomquestion && question < 3 && gc.memes < 2)
            {
                haihappyandpraiseu();
                UpdateButtons();
                question++;
            }
            else if (answerid == randomquestion && question < 2 && gc.memes > 1)
            {
                haihappyandpraiseu();
                UpdateButtons();
                question++;
            }
            else if (question == 3 && answerid == randomquestion)
            {
                results[question].sprite = correct;
                questiontext.text = youwontexts[UnityEngine.Random.Range(0, 3)];
                if (!gc.scary)
                {
                    haitalkiong.talking = false;
                    haitalkiong.praising = false;
                    gc.sm.RemoveSubtitle(previous);
                    int r = UnityEngine.Random.Range(0, 4);
                    previous = subtitlespraise[r];
                    haitalkiong.Praise(haipraise[r], haiquestion[randomquestion]);
                    gc.sm.Add2DSubtitle(subtitlespraise[r], haipraise[r].length, gc.charactercolors[0]);
                }
                gc.correctanswers++;
                gc.points += 50;
                question++;
            }
            else if (question == 2 && answerid == randomquestion && gc.memes > 1)
            {
                results[question].sprite = correct;
                randomquestion = 8;
                questiontext.text = questions[randomquestion];
                if (!gc.scary)
                {
                    haitalkiong.talking = false;
                    haitalkiong.praising = false;
                    gc.sm.RemoveSubtitle(previous);
                    int r = UnityEngine.Random.Range(0, 4);
                    previous = subtitlespraise[r];
                    haitalkiong.Praise(haipraise[r], haiquestion[randomquestion]);
                    gc.sm.Add2DSubtitle(subtitlespraise[r], haipraise[r].length, gc.charactercolors[0]);
                }
                gc.correctanswers++;
                gc.points += 50;
                question++;
            }
            else if (question == 3 && answerid != randomquestion)
            {
                // On a lost final round, fewer than three misses in total pick from youlosttexts,
                // and three or more pick from ultimatefailure.
                wrong2();
                if (wronganswers < 3)
                    questiontext.text = youlosttexts[UnityEngine.Random.Range(0, 4)];
                else if (wronganswers >= 3)
                    questiontext.text = ultimatefailure[UnityEngine.Random.Range(0, 4)];
                question++;
            }
            else if (!(answerid == randomquestion) && question < 2)
            {
                wrongyoustupid();
                UpdateButtons();
                question++;
            }
            else if (!(answerid == randomquestion) && question == 2 && gc.memes < 2)
            {
                wrongyoustupid();
                UpdateButtons();
                question++;
            }
            else if (!(answerid == randomquestion) && question == 2 && gc.memes > 1)
            {
                results[question].sprite = wrong;
                randomquestion = 8;
                questiontext.text = questions[randomquestion];
                wronganswers++;
                angry = true;
                if (!gc.scary)
                {
                    wrongsfx.Play();
                    music.Stop();
                    gc.ActivateScary();
                    hai.altSprites = true;
                    haitalkiong.talking = false;
                    haitalkiong.praising = false;
                    gc.sm.RemoveSubtitle(previous);
                    haitalk.clip = haiwrong[UnityEngine.Random.Range(0, 3)];
                    haitalk.Play();
                }
                question++;
            }
            // Runs after grading, so the rare answer 7, which never equals a target, is first
            // counted wrong. It then shows waffle and silences the host voice, the wrong sound and
            // the music.
            if (answerid == 7) // waffle house
            {
                waffle.SetActive(true);
                haitalk.volume = 0;
                music.Stop();
                wrongsfx.volume = 0;
            }
        }
    }
}
