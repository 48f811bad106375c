/*
 * Implements one of three quiz answer buttons. Randomize blanks the button, and after a random 0.1
 * to 0.7 seconds of unscaled time it lands on a random answer from 1 to 6, or rarely 7. It then
 * reports by raising buttonsdonerandomizing. It never settles on the current target by itself;
 * QuizScript plants the target through SetId once all three have settled. In hard mode a settled
 * button keeps reshuffling, lowering the counter first so the counter counts only settled buttons.
 */
using System;
using UnityEngine;

public class QuizButtonScript : MonoBehaviour
{
    public AudioSource audioplayer;
    public AudioClip swap;
    public int answerid;
    public Sprite[] pictures;
    public UnityEngine.UI.Image img;
    public QuizScript quiz;
    public void SubmitAnswer()
    {
        // An answerid of 0 means blank or still rolling, so clicks then are ignored.
        if (answerid != 0)
        {
            quiz.CheckAnswer(answerid);
        }
    }
    private bool randomizing;
    private float delay = 0.5f;
    private float shuffledelay = 1f;
    public void Randomize()
    {
        img.sprite = pictures[0];
        answerid = 0;
        delay = UnityEngine.Random.Range(0.1f, 0.7f);
        randomizing = true;
    }
    private void FixRandom()
    {
        // Rerolls until the id differs from the target, leaving five possible results.
        answerid = UnityEngine.Random.Range(1, 7);
        img.sprite = pictures[answerid];
        if (answerid == quiz.randomquestion)
        {
            FixRandom();
        }
    }

    private void Update()
    {
        if (randomizing)
        {
            delay -= 1 * Time.unscaledDeltaTime;
            if (delay <= 0)
            {
                randomizing = false;
                answerid = UnityEngine.Random.Range(1, 7);
                img.sprite = pictures[answerid];
                audioplayer.PlayOneShot(swap);
                quiz.buttonsdonerandomizing++;
                // Only 99 out of 0 to 99 gives the id 7 picture, a 1 in 100 chance.
                if (UnityEngine.Random.Range(0, 100) == 99)
                {
                    answerid = 7;
                    img.sprite = pictures[answerid];
                }
                if (answerid == quiz.randomquestion)
                {
                    FixRandom();
                }
            }
        }
        else if (!randomizing && quiz.hard)
        {
            shuffledelay -= 1 * Time.unscaledDeltaTime;
            if (shuffledelay <= 0)
            {
                shuffledelay = UnityEngine.Random.Range(0.5f, 1f);
                quiz.buttonsdonerandomizing--;
                Randomize();
            }
        }
    }
    public void SetId(int id)
    {
        audioplayer.PlayOneShot(swap);
        answerid = id;
        img.sprite = pictures[id];
    }
}
