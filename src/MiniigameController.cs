/*
 * Runs the minigames. ShowUI pauses the game and shows an intro panel; Play moves the player to
 * the chosen game's spawn and starts a countdown. Update drives the countdown, the elapsed timer
 * and the per-frame spawning of characters for game 3. Stop returns the player to spawn 0 and
 * undoes the game's setup. The fungame index set in ShowUI selects the gate, NPC group and spawn
 * used by every later call, so ShowUI has to come first.
 */
using UnityEngine;
using TMPro;
using UnityEngine.AI;
using UnityEngine.UI;

public class MiniigameController : MonoBehaviour
{
    public GameObject minigameui;
    public TMP_Text[] textt;
    public int fungame;
    public Image bg;
    public GameController gc;
    public GameObject[] gates;
    public Transform[] spawnpositions;
    public Transform[] npcspawns;

    public GameObject[] npcs;
    public NavMeshAgent[] npcagents;
    public bool starting;
    public bool started;
    public float delay = 0.375f;
    public int number = 3;
    int charactersleft;

    public GameObject findbladlo;
    bool bladloselected;

    public TMP_Text countdown;
    public TMP_Text timer;
    public float time;

    public AudioSource[] music;

    public Transform playerpos;
    public Animator wontext;
    public Animator lose;

    void Update()
    {
        if (starting)
        {
            // Each step lasts 0.375 seconds. Starting from 3, the count reads 2 at 0.375 s, 1 at
            // 0.75 s and GO at 1.125 s, then clears at 1.5 s when the game begins.
            delay -= 1 * Time.deltaTime;
            if (delay <= 0)
            {
                number--;
                delay = 0.375f;

                if (number == 2)
                {
                    countdown.text = number.ToString();
                    countdown.color = new Color32(255, 160, 0, 255);
                }
                if (number == 1)
                {
                    countdown.text = number.ToString();
                    countdown.color = Color.yellow;
                }
                if (number == 0)
                {
                    countdown.text = "GO!";
                    countdown.color = Color.green;
                }
                if (number == -1)
                {
                    countdown.text = "";
                    starting = false;
                    started = true;
                    // The selected game's gate opens and its NPCs appear only here, once the
                    // countdown has run out.
                    gates[fungame].SetActive(false);
                    npcs[fungame].SetActive(true);
                    music[1].Play();
                    gc.canpause = true;
                    if (fungame == 1)
                    {
                        gc.ps.TurnInvisible(-10);
                        gc.inv.sec.StartVisualizer(3, true);
                    }
                }
            }
        }

        // Game 3 spawns one of its 280 characters per frame, each at a random point inside a fixed
        // square area.
        if (charactersleft > 0)
        {
            charactersleft--;
            GameObject mychar = Instantiate(findbladlo, new Vector3(Random.Range(-445f, -155f), 0, Random.Range(150f, 440f)), Quaternion.Euler(0, 0, 0));
            mychar.SetActive(true);

            // While no target has been chosen, each spawn has a 1 in 10 chance of becoming the
            // character to find. If none is chosen by the spawn that leaves one remaining, that
            // spawn is forced, so a full run picks exactly one.
            int spawnbladlo = Random.Range(0,10);
            if (spawnbladlo == 0 && bladloselected == false)
            {
                bladloselected = true;
                mychar.GetComponent<FindbladloCharacter>().Becomebladlo();
            }
            if (charactersleft == 1 && bladloselected == false)
            {
                bladloselected = true;
                mychar.GetComponent<FindbladloCharacter>().Becomebladlo();
            }
        }

        if (started)
        {
            time += 1 * Time.deltaTime;
            // Shows whole minutes and leftover seconds, each padded to two digits: 75.4 seconds
            // displays as 01:15.
            timer.text = string.Format("{0:00}:{1:00}", Mathf.FloorToInt(time / 60), Mathf.FloorToInt(time % 60));
        }
    }

    public void ShowUI(string name, string desc, Color32 bgcolor, int game)
    {
        // The intro panel freezes time, blocks pausing, and frees the cursor so the panel's
        // buttons can be clicked.
        Time.timeScale = 0;
        gc.canpause = false;
        fungame = game;
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
        textt[0].text = name;
        textt[1].text = desc;
        bg.color = bgcolor;
        minigameui.SetActive(true);
    }
    public void HideUI()
    {
        Time.timeScale = 1f;
        gc.canpause = true;
        Cursor.lockState = CursorLockMode.Locked;
        minigameui.SetActive(false);
    }

    public void Play()
    {
        Time.timeScale = 1f;

        // The character controller is disabled around the teleport because an enabled
        // CharacterController would override a direct position change.
        gc.cc.enabled = false;
        playerpos.position = spawnpositions[fungame].position;
        gc.cc.enabled = true;

        Cursor.lockState = CursorLockMode.Locked;
        minigameui.SetActive(false);
        delay = 0.375f;
        number = 3;
        countdown.text = "3";
        countdown.color = Color.red;
        music[0].Play();

        starting = true;

        time = 0;
        timer.text = "00:00";

        // Only game 3 queues characters. Resetting bladloselected lets a new target be chosen.
        if (fungame == 3)
        {
            bladloselected = false;
            charactersleft = 280;
        }
    }

    public void Stop()
    {
        music[1].Stop();

        gc.cc.enabled = false;
        playerpos.position = spawnpositions[0].position;
        gc.cc.enabled = true;

        // Stop relies on the fungame set before the preceding Play to pick which NPCs and gate to
        // reset.
        npcs[fungame].SetActive(false);

        started = false;

        gc.inv.Clear();
        gates[fungame].SetActive(true);

        if (fungame == 1)
        {
            gc.ps.TurnVisible();
            // Warp moves each of the five agents instantly to the same spawn point.
            npcagents[0].Warp(npcspawns[1].position);
            npcagents[1].Warp(npcspawns[1].position);
            npcagents[2].Warp(npcspawns[1].position);
            npcagents[3].Warp(npcspawns[1].position);
            npcagents[4].Warp(npcspawns[1].position);
            lose.SetTrigger("scary");
        }
        if (fungame == 3)
        {
            // Zeroing the counter stops further spawns before every spawned character is
            // destroyed.
            charactersleft = 0;
            FindbladloCharacter[] bruh = Object.FindObjectsOfType<FindbladloCharacter>();
            foreach (FindbladloCharacter s in bruh)
            {
                Destroy(s.gameObject);
            }
            wontext.SetTrigger("fadeout");
            music[2].Play();
        }
    }
}
