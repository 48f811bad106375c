/*
 * Handles clicking on a collectible meme and what that collection triggers in each game mode.
 * Start finds the camera, and each enable gives the meme a random sprite. Update raycasts from the
 * screen centre on click and calls into GameController; in endless mode it also runs a
 * hide-and-respawn timer.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class MemePickupScript : MonoBehaviour
{
    public Transform player;
    public Camera cam;

    /// <summary>
    /// Hiding moves memepos to y −500 and respawning puts it back at y 5.
    /// </summary>
    public Transform memepos;  // When a meme is collected in endless mode it is moved far below the map until it respawns
    private float respawndelay;
    private bool endlesscollect;

    public Sprite[] memes;
    public SpriteRenderer sprite;       // The meme sprite is picked randomly on enable so spawned memes are always random

    public GameController gc;
    private AudioSource respawnsfx;
    public AudioClip collect;

    public AudioSource schoolmusic;

    public GameObject quiz;
    // Start is called before the first frame update
    void Start()
    {
        // Scans every GameObject and keeps the Camera of the last one tagged MainCamera.
        GameObject[] objects = GameObject.FindObjectsOfType<GameObject>();

        foreach (GameObject obj in objects)
        {
            if (obj.tag == "MainCamera")
            {
                cam = obj.GetComponent<Camera>();
            }
        }

        respawnsfx = gameObject.GetComponent<AudioSource>();
    }

    private void OnEnable()
    {
        // Draws from indices 0–24, so memes needs at least 25 sprites.
        sprite.sprite = memes[Random.Range(0, 25)];
    }

    // Update is called once per frame
    void Update()
    {
        RaycastHit hit;

        if (Input.GetMouseButtonDown(0) & Time.timeScale != 0 & cam.enabled)
        {
            if (Physics.Raycast(Camera.main.ScreenPointToRay(new Vector3(Screen.width / 2, Screen.height / 2, 0)), out hit))
            {
                // All three checks must hold: the hit object is tagged Meme, it is this object,
                // and the player is within 13 units.
                if (hit.transform.tag == "Meme" & hit.transform == transform & Vector3.Distance(player.position, transform.position) < 13f)
                {
                    gc.CollectMeme();
                    gc.audioplayer.PlayOneShot(collect);

                    // Story mode only, meaning none of the special modes is active. When not in
                    // speedy mode, the game freezes, the cursor is freed and a quiz is spawned
                    // with references to the music and controller. Speedy mode only removes the
                    // meme.
                    if (!gc.endless & !gc.debughellmode & !gc.purgatorymode & !gc.hiomode & !gc.tutorial)
                    {
                        if (!gc.speedy)
                        {
                            Time.timeScale = 0f;
                            Cursor.lockState = CursorLockMode.None;
                            Cursor.visible = true;

                            GameObject quizz = Instantiate(quiz);
                            quizz.GetComponent<QuizScript>().schoolmusic = schoolmusic;
                            quizz.GetComponent<QuizScript>().gc = gc;
                            Destroy(gameObject);
                        }
                        else if (gc.speedy)
                        {
                            Destroy(gameObject);
                        }
                        
                    }
                    else if (gc.endless)   // if in endless mode, hide the meme so it can respawn later
                    {
                        // The timer is 50 seconds of scaled time, so it does not advance while
                        // timeScale is 0.
                        respawndelay = 50f;
                        endlesscollect = true;
                        memepos.position = new Vector3(memepos.position.x, -500, memepos.position.z);
                    }

                    if (gc.debughellmode)
                    {
                        // Debug hell hides the meme without starting the respawn timer, so it
                        // stays hidden.
                        memepos.position = new Vector3(memepos.position.x, -500, memepos.position.z);
                    }

                    if (gc.purgatorymode)   // if purgatory mode, the chasing npc hears where the meme was collected
                    {
                        // Alerts the chasing NPC and sends it to this meme's position before the
                        // meme is removed.
                        gc.deletenpc.heardelay = 20;
                        gc.deletenpc.heardplayer = true;
                        gc.deletenpc.agent.SetDestination(transform.position);
                        Destroy(gameObject);
                    }

                    if (gc.hiomode || gc.tutorial)
                    {
                        gc.hai.DecreaseDelay(gc.angeraddition);
                        Destroy(gameObject);
                    }
                }
            }
        }
        

        if (endlesscollect)
        {
            if (respawndelay > 0f)
            {
                respawndelay -= 1 * Time.deltaTime;
            }
            else if (respawndelay <= 0f & Vector3.Distance(player.position, new Vector3(memepos.position.x, 5f, memepos.position.z)) > 100f & gc.angry)
            {
                endlesscollect = false;
                memepos.position = new Vector3(memepos.position.x, 5f, memepos.position.z);
                respawnsfx.Play();
                gc.sm.Add3DSubtitle("*Page Respawns*", respawnsfx.clip.length, Color.white, transform);
            }
        }
        
        // Checked every frame, so turning on broken mode deactivates each active meme on its next
        // Update.
        if (gc.brokenmode)
        {
            gameObject.SetActive(false);
        }
    }
}
