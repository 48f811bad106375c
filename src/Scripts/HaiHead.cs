/*
 * Spins a transform around the vertical axis at a random speed and direction picked at Start. The
 * angle is kept in mario and applied as an absolute yaw each frame.
 */
using UnityEngine;

public class HaiHead : MonoBehaviour
{
    public Transform yeah;
    public bool gofaster;
    public bool rare;
    private float mario;
    private float yes;
    private int goright;

    public Sprite bladlohead;
    public SpriteRenderer render;

    // Start is called before the first frame update
    void Start()
    {
        // yes is the speed in degrees per second; goright is 0 or 1, and 1 means the angle
        // increases. At 10 degrees per second and 60 fps, each frame turns about 0.17 degrees.
        yes = Random.Range(5f, 15f);
        goright = Random.Range(0, 2);

        if (gofaster)
        {
            yes = Random.Range(5f, 35f);
        }
        if (rare)
        {
            yes = Random.Range(70f, 130f);

            // Random.Range(1, 5) returns 1 to 4, so a rare head survives only one time in four.
            if (Random.Range(1, 5) > 1)
            {
                Destroy(gameObject);
            }
        }

        if (gofaster || rare)
        {
            // Changes the sprite when the stored player name, in lower case, matches a fixed
            // string.
            if (PlayerPrefs.GetString("PlayerName").ToLower() == "brimetra")
            {
                render.sprite = bladlohead;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (goright == 1)
        {
            mario += yes * Time.deltaTime;
            yeah.rotation = Quaternion.Euler(0f, mario, 0f);
        }
        else if (goright == 0)
        {
            mario -= yes * Time.deltaTime;
            yeah.rotation = Quaternion.Euler(0f, mario, 0f);
        }
        
    }
}
