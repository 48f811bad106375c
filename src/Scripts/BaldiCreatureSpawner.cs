/*
 * Runs the creature mode. Outside the boss fight it spawns single creatures on a random timer.
 * Once StartGoodBoss is called, it queues waves that spawn one creature per frame and refills
 * health between waves. Creatures report back through currentcreatures, ShitEverywhere and Damage;
 * when the count reaches zero the next wave starts. After the last wave it sets win and the
 * DebugMenuActive pref, then loads scene 1 once the victory clip ends.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class BaldiCreatureSpawner : MonoBehaviour
{
	public GameObject b;

	public Transform[] spawnpoints;

	public AudioSource thingy;

	public AudioClip boss;

	public AudioClip winner;

    public SubtitleManager sm;

	public bool bosefight;

	public int wave;

	public bool win;

	public GameObject[] stuff;

	public Light playerlight;

	public GameController gc;

	public AudioClip wave5;

	/// <summary>
	/// Seconds until the next spawn outside the boss fight; the first one comes 15 seconds in.
	/// </summary>
	private float delay = 15f;

	/// <summary>
	/// Creatures still queued for the current wave; Update spawns one per frame until this reaches
	/// 0.
	/// </summary>
	private int creaturesleft;

	/// <summary>
	/// Count of live creatures: spawns add to it, and creatures subtract when removed.
	/// </summary>
	public int currentcreatures;

	public int health = 25;

	public Slider healthbar;

    private void Start()
    {
        // Delayed by half a second through Invoke, which looks the method up by name.
        Invoke("PlayStartVoiceline", 0.5f);
    }

    private void PlayStartVoiceline()
    {
        thingy.Play();
        // Each subtitle line pairs with the duration at the same index, all in character colour 0,
        // so the three arrays must stay the same length.
        sm.AddChained2DSubtitle(new string[] { "*evil laugh*", "AAAAAAA you really thought i would just give you the debug menu like that huh?", "you- you really thoguht", "n- no i- uhh you have to uhh<br>if you- if you want-", "if you want the debug menu you're gonna have to fight for it", "uhh beat- beat this ABSOLUTE ABOMINATION of a mode and then i'll think about it" },
            new float[] { 2.8f, 4.413f, 1.709f, 4.413f, 3.849f, 5.707f }, new Color[] { gc.charactercolors[0], gc.charactercolors[0], gc.charactercolors[0], gc.charactercolors[0], gc.charactercolors[0], gc.charactercolors[0] });
    }

    private void Update()
	{
		if (delay > 0f && !bosefight)
		{
			delay -= 1f * Time.deltaTime;
		}
		else if (delay <= 0f && !bosefight && !win)
		{
			if (PlayerPrefs.GetInt("speedy") == 0)
			{
				delay = Random.Range(5f, 40f);
			}
			else if (PlayerPrefs.GetInt("speedy") == 1)
			{
				delay = Random.Range(1f, 7f);
			}
			GameObject creature = Instantiate(b);
			// Random.Range(0, 8) picks spawnpoints 0 to 7, while the boss waves use 9 to 12, so
			// the array needs at least 13 entries.
			creature.transform.position = spawnpoints[Random.Range(0, 8)].position;
			creature.SetActive(true);
			currentcreatures++;
		}
		// Queued wave creatures spawn one per frame, so a wave of 25 appears over 25 frames; they
		// were already counted in currentcreatures when the wave was queued.
		if (creaturesleft > 0)
		{
			creaturesleft--;
			GameObject creature = Instantiate(b);
			creature.transform.position = spawnpoints[Random.Range(9, 13)].position;
			creature.SetActive(true);
		}
		// The whole wave is added to currentcreatures before any of it spawns, so the count
		// reaches zero only after every counted creature has reported back.
		if (bosefight && currentcreatures <= 0)
		{
			StartNextWave();
		}
		// After the win, scene 1 loads once the victory clip has stopped, but not while the game
		// is paused.
		if (win && !thingy.isPlaying && Time.timeScale != 0)
		{
			SceneManager.LoadScene(1);
		}
	}

	public void StartGoodBoss()
	{
		// Int Random.Range excludes the top value, so the opening wave has 10 to 14 creatures.
		int creatures = Random.Range(10, 15);
		bosefight = true;
		playerlight.enabled = true;
		playerlight.range = 40f;
		stuff[1].SetActive(false);
		stuff[2].SetActive(true);
		stuff[3].SetActive(true);
		stuff[4].SetActive(true);
		gc.memetext.text = "survive my good bossfight ok";
		gc.memetext.color = Color.white;
		RenderSettings.ambientLight = new Color32(30, 20, 125, 255);
		creaturesleft = creatures;
		// Added on top of currentcreatures, which may still include creatures from the timed
		// spawns.
		currentcreatures += creatures;
		thingy.clip = boss;
		thingy.Play();
        sm.AddChained2DSubtitle(new string[] { "ok so uh i decided to make this even more difficult because its funny uhh", "so uh<br> yeah survive", "you have to- kill all of them by the way you just- tha- that's what you have to do", "you gotta- kill all of them before-", "before they kill YOU!!!" }, new float[] { 3.816f, 4.309f, 3.475f, 2.413f, 2.137f }, 
            new Color[] { gc.charactercolors[0], gc.charactercolors[0], gc.charactercolors[0], gc.charactercolors[0], gc.charactercolors[0] });
        // Each StartNextWave raises wave. After the opening wave come waves of 20–29, 30–39, 40–49
        // and 50–59 creatures, and the call made with wave 5 ends the fight.
        wave = 1;
    }

    private void StartNextWave()
    {
        // Each cleared wave adds 15 health on top of the starting 25, and the final clear does
        // too.
        health += 15;
        healthbar.value = health;
        if (wave == 1)
        {
            int creatures = Random.Range(20, 30);
            creaturesleft = creatures;
            currentcreatures += creatures;
        }
        else if (wave == 2)
        {
            int creatures = Random.Range(30, 40);
            creaturesleft = creatures;
            currentcreatures += creatures;
        }
        else if (wave == 3)
        {
            int creatures = Random.Range(40, 50);
            creaturesleft = creatures;
            currentcreatures += creatures;
        }
        else if (wave == 4)
        {
            int creatures = Random.Range(50, 60);
            creaturesleft = creatures;
            currentcreatures += creatures;
            gc.music[7].clip = wave5;
            gc.music[7].Play();
        }
        else if (wave == 5)
        {
            bosefight = false;
            PlayerPrefs.SetInt("DebugMenuActive", 1);
            gc.music[7].Stop();
            RenderSettings.ambientLight = Color.white;
            playerlight.enabled = false;
            thingy.clip = winner;
            thingy.Play();
            sm.Add2DSubtitle("i dont feel like captioning this rn lmfao", 2f, Color.white);
            // L runs 27.132 seconds later, again through Invoke by name.
            Invoke("L", 27.132f);
            win = true;
        }
        // memetext shows the number of the wave being started, e.g. WAVE 2 after the opening wave
        // is cleared.
        wave++;
        gc.memetext.text = "WAVE " + wave.ToString();
    }

    public void ShitEverywhere()
    {
        currentcreatures--;
        // Replaces the wave banner with the remaining count.
        gc.memetext.text = currentcreatures.ToString();
    }

    public void Damage()
    {
        // Each hit costs one point; reaching zero ends the run the same way a creature touch does
        // outside the boss fight.
        health--;
        healthbar.value = health;
        if (health <= 0)
        {
            if (PlayerPrefs.GetInt("nocrash") == 0)
            {
                Application.Quit();
            }
            else if (PlayerPrefs.GetInt("nocrash") == 1)
            {
                PlayerPrefs.SetString("killer", "the creature");
                SceneManager.LoadScene(3);
            }
        }
    }

    private void L()
    {
        // Passes 13 to gc.inv.Collect.
        gc.inv.Collect(13);
    }
}
