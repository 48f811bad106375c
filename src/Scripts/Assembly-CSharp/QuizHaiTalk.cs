/*
 * Chains the host's quiz voice lines. Praise plays a praise clip and, while fewer than three
 * rounds are done, queues the Click on... line. When that line ends, Update plays nextline, which
 * names the question, along with its subtitle. Each step waits for the audio source to stop, and
 * QuizScript clears both flags to cut the chain.
 */
using UnityEngine;

public class QuizHaiTalk : MonoBehaviour
{
    public AudioSource audioplayer;
    public AudioClip clickon;
    public AudioClip nextline;
    public QuizScript quiz;
    public bool talking;
    public bool praising;
    private void Start()
    {
    }
    private void Update()
    {
        if (praising && !audioplayer.isPlaying)
        {
            praising = false;
            PlayVoiceLine(clickon);
        }
        if (talking && !audioplayer.isPlaying)
        {
            talking = false;
            audioplayer.clip = nextline;
            audioplayer.Play();
            quiz.gc.sm.Add2DSubtitle(quiz.subtitlequestions[quiz.randomquestion], quiz.haiquestion[quiz.randomquestion].length, quiz.gc.charactercolors[0]);
        }
    }
    public void PlayVoiceLine(AudioClip line)
    {
        audioplayer.clip = clickon;
        audioplayer.Play();
        quiz.gc.sm.Add2DSubtitle("Click on...", clickon.length, quiz.gc.charactercolors[0]);
        talking = true;
    }
    public void Praise(AudioClip praiseline, AudioClip nextlinee)
    {
        audioplayer.clip = praiseline;
        audioplayer.Play();
        nextline = nextlinee;
        // Reads question before QuizScript increments it, so praise after round 2 still chains to
        // the next prompt but praise after round 3 does not.
        if (quiz.question < 3)
        {
            praising = true;
        }
    }
}
