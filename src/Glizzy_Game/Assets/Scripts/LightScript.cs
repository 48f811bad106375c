using UnityEngine;

public class LightScript : MonoBehaviour
{
    public GameObject lighty;
    public Light actuallight;
    public Transform player;

    public GameController gc;
    private bool dissapear;
    private float delay;

    // Update is called once per frame
    void Update()
    {
        // Grows the light in size to mimic its turn on effect, like an actual lightbulb
        if (actuallight.range < 50f)
        {
            // The range grows 5 units per second, so going from 0 to 50 takes about 10 seconds.
            // The last step can overshoot 50 slightly.
            actuallight.range += 5 * Time.deltaTime;
        }

        // If the player's position is too far, the game won't render the light at all to save performance
        if (Vector3.Distance(player.position, transform.position) > 150f)
        {
            lighty.SetActive(false);
        }
        else if (Vector3.Distance(player.position, transform.position) <= 150f)
        {
            lighty.SetActive(true);
        }

        // When exits reaches 1, the light breaks after a random delay
        if (gc.exits == 1)
        {
            // dissapear latches, so the delay is drawn only once. The return skips the countdown
            // on the frame it is set.
            if (!dissapear)
            {
                delay = Random.Range(1f, 5f);
                dissapear = true;
                return;
            }
        }

        if (dissapear)
        {
            delay -= 1 * Time.deltaTime;

            if (delay <= 0f)
            {
                Destroy(gameObject);
            }
        }

    }
}
