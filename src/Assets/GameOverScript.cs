/*
 * Runs the game-over screen. On load it shows the saved killer name with a random caption and sets
 * the achievement3 preference. Each frame it counts down a timer, and every time the timer runs
 * out it reveals the next of five text objects in order.
 */
using UnityEngine;
using TMPro;

public class GameOverScript : MonoBehaviour
{
    public bool one;
    public GameObject textone;
    public bool two;
    public GameObject texttwo;
    public bool three;
    public GameObject textthree;
    public bool four;
    public GameObject textfour;
    public bool five;
    public GameObject textfive;

    public float delay = 0.75f;

    public TMP_Text mario;

    public string[] killedbytexts;
    public TMP_Text killedby;

    // Start is called before the first frame update
    void Start()
    {
        if (PlayerPrefs.HasKey("killer"))
        {
            //mario
            mario.text = PlayerPrefs.GetString("killer");

            // Random.Range with int bounds excludes the upper bound, so the index is 0 to 23 and
            // killedbytexts needs at least 24 entries.
            killedby.text = killedbytexts[Random.Range(0, 24)];
        }
        // Set on every load of this screen, whether or not a killer was saved.
        PlayerPrefs.SetInt("achievement3", 1);
    }

    // Update is called once per frame
    void Update()
    {
        if (delay > 0)
        {
            delay -= ( 1 * Time.deltaTime);
        }
        else if (delay <= 0)
        {
            if (!one)
            {
                delay = 0.75f;
                textone.SetActive(true);
                one = true;
            }
            else if (!two && one)
            {
                delay = 0.75f;
                texttwo.SetActive(true);
                two = true;
            }
            else if (!three && two)
            {
                delay = 0.75f;
                textthree.SetActive(true);
                three = true;
            }
            else if (!four && three)
            {
                // After the fourth text the wait doubles to 1.5 s, so from load the texts appear
                // at about 0.75, 1.5, 2.25, 3.0 and 4.5 s. Once all five are shown no branch
                // matches and the timer stays expired.
                delay = 1.5f;
                textfour.SetActive(true);
                four = true;
            }
            else if (!five && four)
            {
                delay = 1.5f;
                textfive.SetActive(true);
                five = true;
            }
        }
    }
}
