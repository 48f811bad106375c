/*
 * Runs one play session: it reads the PlayerPrefs mode flags once in Start and tunes characters,
 * items, music and lighting to match. It then moves the run through its phases as other scripts
 * call in: the intro lines, page pickups that raise the chaser's anger, the finale once every page
 * is found, exits, extra laps, and the win or endless results screens. Update handles pausing, the
 * debug menu, score time, endless points and the timed-mode countdown. The memes, exits, finale,
 * angry and timeleft fields are the state shared between these calls and the frame loop.
 */
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.AI;

public class GameController : MonoBehaviour
{
	/// <summary>
	/// memes counts collected pages; exits counts opened exits and is lowered again by RemoveExit.
	/// </summary>
	public int memes, maxmemes, exits;
	public TMP_Text memetext;

	public int currentscene;
	public bool gamepaused;

	public GameObject pausemenu;

	public bool scary;
	/// <summary>
	/// Guards the one-time "Leave." line that Update plays after scary turns on.
	/// </summary>
	private bool angryhaitalked;
	public bool angry;
	/// <summary>
	/// Makes the finale block in Update run only once.
	/// </summary>
	private bool playedthesound;

	public bool finale;
	/// <summary>
	/// True from the first exit until RemoveExit brings exits back to 0, so the angry-school setup
	/// in GetExit can run again after that.
	/// </summary>
	private bool firstexitgot;

	public bool gamebeaten;

	public int computerson;

	public AudioSource[] music;

	public CrazyScript bpm;

	public AudioSource audioplayer;
	public bool endless;

	public Animator happyhaianim;

	public AudioSource happyhaiaudio;

	public AudioClip haibonusline;

	public GameObject bonusitem;
	public AudioClip hesangry;
	public GameObject happyhai;
	public AudioClip[] welcomelines;
	public int tutorhaianger;
	public AudioClip[] doorlines;
	public string[] doorlinetexts;
	public GameObject starttrigger, angrytrigger;

	public Lipsync happyhaitalk;
	public GameObject Characters;
	public GameObject bombler;
	public BomblerAi bom;
	public GameObject youhavemereseconds, rollerskatesbombler;
	public HaiAi hai;
	public TvScript tv;
	public GameObject haiobj;
	public GameObject[] othercharacters;
	public KonAi kon;
	public NavMeshAgent ben, sabri;
	public SabriAi troom;
	public NavMeshAgent hansy;
	public NavMeshAgent[] agents;
	public DavidAi david;
	public PurplyAi purply;

	public AudioClip[] getmad;
	public AudioClip allmemes;
	public AudioClip exit1;

	public Material angrysky;

	public GameObject endlessstuff;
	public GameObject[] funmodifiersstuff;
	public int lapcount;

	public bool lap2happening, hellmode, slipperymode, tutorial, hardmode, hiomode, minigamemode;

	public GameObject[] nerfeditems;
	public GameObject hardmodelighting;

	[Header("Scripts")]
	public ExitScript[] exitos;
	public BananaSpawner bananas;
	public NavMeshAgent haiagent;
	public PlayerControlScript ps;
	public CharacterController cc;
	public Transform playerpos;
	[HideInInspector]
	public float superanger = 0.7f, angeraddition = 0.15f;
	public AchievementController ac;
	public InventoryScript inv;
	public UnlockMode unlock;

	public bool canpause = true;

	public GameObject pointcounter;
	public TMP_Text pointstext;
	public int points;
	private float timetaken;
	public int correctanswers;
	public WinScreenScript winscreen;
	public WinScreenEndless endlesswin;
	public GameObject results, resultsendless;

	public bool subtitleson;
	public SubtitleManager sm;
	public Color32[] charactercolors;
	public TMP_Text modetext;

	public bool debughellmode;
	public GameObject trialboss;

	public float currenttimescale = 1;

	public bool brokenmode;
	public Material corruptedsky;

	public bool purgatorymode;
	public DeleteAi deletenpc;
	/// <summary>
	/// Endless-mode countdown in scaled seconds; each time it runs out, 50 points are added and it
	/// resets to 60.
	/// </summary>
	private float minute = 60;

	public DebugMenuScript d; //for skyboxes
	private bool debugmenu;
	public GameObject debugmenuobj;

	/// <summary>
	/// 1 pauses all audio on pause, 0 pauses only music[3]; any other stored value pauses neither.
	/// </summary>
	private int pauseaudio = 1;

	public GameObject glitcheditem;

	public bool timedmode;
	public GameObject timerparent;
	public TMP_Text timer;
	public AudioSource runningoutoftime;
	public Animator clock;
	public GameObject clocko;
	public AudioClip ring;
	public float timeleft;
	public bool timeout;

	public bool speedy;
	public bool ultrahard;

	private float volume = 1;

	private bool bbcrchaosmode;

	private void Start() {
		// A large starting value, so the timer can only run out when timed mode replaces it with
		// 20 further down.
		timeleft = 99999;
		pauseaudio = 1;

		if (PlayerPrefs.HasKey("audiopause"))
		{
			pauseaudio = PlayerPrefs.GetInt("audiopause");
		}

		if (PlayerPrefs.HasKey("gamevolume"))
		{
			volume = PlayerPrefs.GetFloat("gamevolume");
		}

		if (PlayerPrefs.HasKey("HellMode"))
		{
			if (PlayerPrefs.GetInt("HellMode") == 1)
			{
				hellmode = true;
				modetext.text = "Regular mode (Modified)";
			}
		}

		// GetInt returns 0 for a missing key, so this needs no HasKey check.
		if (PlayerPrefs.GetInt("Slippery") == 1)
		{
			slipperymode = true;
			modetext.text = "Regular mode (Modified)";

			hai.speed = 1000;
			hai.constspeed = 1000;
			haiagent.acceleration = 500;
			kon.speed = 130;
			agents[0].acceleration = 30;
			ben.speed = 130;
			ben.acceleration = 30;
			sabri.speed = 170;
			sabri.acceleration = 30;
			agents[1].speed = 130;
			agents[1].acceleration = 30;
			david.currentspeed = 130;
			agents[2].speed = 130;
			agents[2].acceleration = 30;
			agents[3].GetComponent<BglombAi>().walkspeed = 130;
			agents[3].GetComponent<BglombAi>().runspeed = 160;
			agents[3].acceleration = 30;
		}

		// Endless, hard mode and debug hell have to be read before the glitched-item check below,
		// because that check tests the flags they set.
		if (PlayerPrefs.HasKey("EndlessMode"))
		{
			if (PlayerPrefs.GetInt("EndlessMode") == 1)
			{
				endless = true;
				hai.endless = true;
				memetext.text = "0 Pages";
				modetext.text = "Endless mode";
			}
		}

		if (PlayerPrefs.HasKey("DebugMenuActive"))
		{
			if (PlayerPrefs.GetInt("DebugMenuActive") == 1)
			{
				debugmenu = true;
			}
		}

		if (PlayerPrefs.HasKey("DebugHell"))
		{
			if (PlayerPrefs.GetInt("DebugHell") == 1)
			{
				debughellmode = true;
				happyhai.SetActive(false);
				scary = true; angry = true;
				audioplayer.volume = 0;
				music[0].Stop();
				music[2].volume = 0;
				music[3].volume = 0;
				RenderSettings.ambientLight = new Color32(150, 150, 150, 0);
				starttrigger.SetActive(false);
				GetComponent<BaldiCreatureSpawner>().enabled = true;
				modetext.text = "THE TRIAL";
			}
		}

		if (PlayerPrefs.HasKey("HardMode"))
		{
			if (PlayerPrefs.GetInt("HardMode") == 1)
			{
				hardmode = true;
				modetext.text = "Hard mode";
				winscreen.playerpref = "hardmoderank";

				hai.speed = 75;
				hai.DecreaseDelay(0.15f);
				kon.speed = 40;
				ben.speed = 40;
				sabri.speed = 65;
				hansy.speed = 100;
				purply.hard = true;
				troom.hard = true;

				inv.sodasplash = nerfeditems[0];
				inv.rockthrow = nerfeditems[1];
				inv.freezeray = nerfeditems[2];
			}
		}

		// & is evaluated without short-circuiting, but every operand here is a plain bool, so the
		// result is the same as with &&.
		if (PlayerPrefs.HasKey("spawnglitcheditem") & hardmode == false & debughellmode == false & hiomode == false & endless == false & tutorial == false)
		{
			if (PlayerPrefs.GetInt("spawnglitcheditem") == 1)
			{
				glitcheditem.SetActive(true);
			}
		}

		// The first branch runs when the stored flag is 1 and this scene is not itself purgatory;
		// it also recolours the music and sky. The second runs inside purgatory for any stored
		// value of 1 or more and only darkens geometry.
		if (PlayerPrefs.HasKey("purgatorymode"))
		{
			if (PlayerPrefs.GetInt("purgatorymode") == 1 & purgatorymode == false)
			{
				modetext.text = "GET OUT";
				music[0].pitch = -0.1f;
				music[1].pitch = -0.1f;
				brokenmode = true;
				RenderSettings.skybox = corruptedsky;

				foreach (GameObject o in FindObjectsOfType<GameObject>()) //purgahtory
				{
					if (o.name.StartsWith("Wall") || o.name.StartsWith("Floor") || o.name.StartsWith("Ceiling") || o.name.StartsWith("Front") || o.name.StartsWith("Back") || o.name.StartsWith("Cube"))
					{
						// Random.Range with ints leaves out the upper bound, so each matching
						// object with a MeshRenderer has a 1 in 6 chance of turning black.
						if (Random.Range(0, 6) == 0 & o.GetComponent<MeshRenderer>() != null)
						{
							o.GetComponent<MeshRenderer>().material.SetColor("_Color", Color.black);
						}
					}
				}
			} else if (PlayerPrefs.GetInt("purgatorymode") >= 1 & purgatorymode == true)
			{
				foreach (GameObject o in FindObjectsOfType<GameObject>()) //purgahtory
				{
					if (o.name.StartsWith("Wall") || o.name.StartsWith("Floor") || o.name.StartsWith("Ceiling") || o.name.StartsWith("Front") || o.name.StartsWith("Back") || o.name.StartsWith("Cube"))
					{
						if (Random.Range(0, 6) == 0 & o.GetComponent<MeshRenderer>() != null)
						{
							o.GetComponent<MeshRenderer>().material.SetColor("_Color", Color.black);
						}
					}
				}
			}
		}

		if (PlayerPrefs.GetInt("timedmode") == 1 & minigamemode == false)
        {
			timeleft = 20;
			timedmode = true;
			timerparent.SetActive(true);
			// TextMeshPro turns <br> into a line break, so modifiers pile up under the mode name.
			modetext.text = modetext.text + "<br>+ Timed mode";
		}

		if ((PlayerPrefs.GetInt("speedy") == 1) & minigamemode == false)
		{
			speedy = true;
			// Speedy mode turns off the first five extra characters and, outside hio mode, two
			// more, then mutes the music slots.
			othercharacters[0].SetActive(false);
			othercharacters[1].SetActive(false);
			othercharacters[2].SetActive(false);
			othercharacters[3].SetActive(false);
			othercharacters[4].SetActive(false);
			if (hiomode == false)
			{
				othercharacters[5].SetActive(false);
				othercharacters[6].SetActive(false);
			}
			music[0].volume = 0; //friendly
			music[1].volume = 0; //antagonistic
			music[2].volume = 0; //finale hall
			if (timedmode == true)
			{
				runningoutoftime.pitch = 2f;
			}
			if (hiomode == false)
			{
				music[3].volume = 0;
			}
			music[4].volume = 0;
			music[5].volume = 0; //endless

			correctanswers = 3;

			ps.speed = 40;
			ps.sprintSpeed = 56;
			ps.slowSpeed = 30;

			hai.boingdelay = 0.15f;
			if (purgatorymode == true)
            {
				deletenpc.agent.speed = 50;
				deletenpc.defaultspeed = 50;
			}
			modetext.text = modetext.text + "<br>+ Speedy mode";
		}

		// Stacks with speedy: in purgatory the delete NPC can get 50 from speedy plus 15 here, for
		// 65.
		if ((PlayerPrefs.GetInt("ultrahardmode") == 1) & minigamemode == false)
        {
			ultrahard = true;
			if (purgatorymode == true)
            {
				deletenpc.defaultspeed += 15;
				deletenpc.agent.speed += 15;
			}
			modetext.text = modetext.text + "<br>+ Ultra hard mode";
		}

		if (PlayerPrefs.GetString("PlayerName").ToLower() == "enablechaos")
		{
			bbcrchaosmode = true;
		}
	}

	private void Update()
	{
		// Waiting for a nonzero time scale keeps the finale line from starting while the game is
		// paused or the debug menu is open.
		if (finale == true && Time.timeScale != 0 && playedthesound == false)
		{
			playedthesound = true;
			music[2].Play();
			if (hiomode == false && debughellmode == false && purgatorymode == false && tutorial == false && PlayerPrefs.GetInt("skipescapelines") == 0 && speedy == false)
			{
				audioplayer.clip = allmemes;
				audioplayer.Play();
				sm.AddChained2DSubtitle(new string[] { "CONGRATULATIONS!", "YOU FOUND ALL 10 OF THE PAGES!", "Y'KNOW WHAT YOU GOTTA DO NOW?", "G E T O U T ! ! ! ! !" }, new float[] { 1.977f, 2.45f, 2.222f, 3 }, new Color[] { charactercolors[0], charactercolors[0], charactercolors[0], Color.red });
			}
			if (hiomode == true)
			{
				RenderSettings.ambientLight = Color.red;
			}

			if (PlayerPrefs.HasKey("Lap2Portal"))
			{
				if (PlayerPrefs.GetInt("Lap2Portal") == 1)
				{
					funmodifiersstuff[0].SetActive(true);
					modetext.text = "Regular mode (Modified)";
				}
			}
			if (PlayerPrefs.HasKey("spawnglitcheditem"))
			{
				if (PlayerPrefs.GetInt("spawnglitcheditem") == 1)
				{
					glitcheditem.SetActive(false);
				}
			}
		}

		// Fires once after ActivateScary or debug setup sets scary; speedy runs skip the voice
		// line but still set the guard.
		if (scary == true && angryhaitalked == false && Time.timeScale != 0 && debughellmode == false && purgatorymode == false)
		{
			angryhaitalked = true;
			if (speedy == false)
			{
				happyhaiaudio.PlayOneShot(hesangry);
				sm.Add3DSubtitle("Leave.", 1.2f, charactercolors[0], happyhai.transform);
			}
		}

		// Escape switches between paused and running. Resuming uses currenttimescale and not 1, so
		// a changed game speed is kept.
		if (Input.GetKeyDown(KeyCode.Escape) && canpause == true)
		{
			if (gamepaused == false)
			{
				gamepaused = true;
				Cursor.lockState = CursorLockMode.None;
				Cursor.visible = true;
				pausemenu.SetActive(true);
				Time.timeScale = 0;
				if (pauseaudio == 1)
				{
					AudioListener.pause = true;
					// AudioListener.pause does not cover this boing source when the delay is very
					// short, so it is stopped by hand.
					if (hai.boingdelay < 0.1f)
					{
						hai.boingplayer.Stop();
					}
				} else if (pauseaudio == 0)
                {
					music[3].Pause();
				}
			}
			else if (gamepaused == true)
			{
				gamepaused = false;
				Cursor.lockState = CursorLockMode.Locked;
				pausemenu.SetActive(false);
				Time.timeScale = currenttimescale;
				if (pauseaudio == 1)
				{
					AudioListener.pause = false;
				}
				else if (pauseaudio == 0)
				{
					music[3].UnPause();
				}
			}
		}

		// timetaken uses unscaled time, so slow motion does not change the recorded run time. It
		// stops while paused and after the win.
		if (gamepaused == false && gamebeaten == false)
		{
			timetaken += 1 * Time.unscaledDeltaTime;
			if (endless == true & angry == true)
			{
				// Uses scaled time, so endless points pause with the game. For example, 60 seconds
				// of unpaused angry play gives +50.
				minute -= 1 * Time.deltaTime;
				if (minute <= 0)
				{
					minute = 60;
					points += 50;
				}
			}
		}

		// The debug menu opens only when not paused and turns off canpause so Escape can't open
		// the pause menu over it. Closing it puts both back.
		if (Input.GetKeyDown(KeyCode.Tab) & debugmenu == true)
		{
			if (debugmenuobj.activeSelf == false & gamepaused == false)
			{
				debugmenuobj.SetActive(true);
				canpause = false;
				Cursor.lockState = CursorLockMode.None;
				Cursor.visible = true;
				Time.timeScale = 0;
			} else if (debugmenuobj.activeSelf == true & gamepaused == false)
            {
				debugmenuobj.SetActive(false);
				canpause = true;
				Cursor.lockState = CursorLockMode.Locked;
				Time.timeScale = currenttimescale;
			}
		}

		// The text is only rewritten when the value changed and the counter is visible.
		if (pointstext.text != points.ToString() && pointcounter.activeSelf == true)
		{
			pointstext.text = points.ToString();
		}

		if (timedmode == true)
		{
			// Speedy drains 1.5 seconds per second, so the starting 20 lasts about 13.3 real
			// seconds.
			timeleft -= 1 * Time.deltaTime;
			if (speedy == true)
            {
				timeleft -= 0.5f * Time.deltaTime;
            }
			if (timeout == false)
			{
				timer.text = timeleft.ToString("0");
			}
			// Below 10 seconds the warning track plays and all six music slots go silent. Climbing
			// back to 10 or more (for example after +15 from a page) stops it and sets the music
			// back to 0.6.
			if (timeleft < 10 && runningoutoftime.isPlaying == false & timeout == false)
			{
				runningoutoftime.Play();
				music[0].volume = 0;
				music[1].volume = 0;
				music[2].volume = 0;
				music[3].volume = 0;
				music[4].volume = 0;
				music[5].volume = 0;
			} else if (timeleft >= 10 && runningoutoftime.isPlaying == true & timeout == false)
			{
				runningoutoftime.Stop();
				music[0].volume = 0.6f;
				music[1].volume = 0.6f;
				music[2].volume = 0.6f;
				music[3].volume = 0.6f;
				music[4].volume = 0.6f;
				music[5].volume = 0.6f;
			}
			// Time-out happens once, guarded by timeout. In hio or purgatory mode only the timer
			// UI is hidden; otherwise the clock rings and the characters are removed.
			if (timeleft <= 0 && timeout == false)
			{
				timeout = true;
				timer.text = "";
				if (hiomode == false & purgatorymode == false)
                {
					audioplayer.PlayOneShot(ring);
					clock.SetTrigger("ring");
					clocko.SetActive(true);
					happyhai.SetActive(false);
					Characters.SetActive(false);
                } else
                {
					timerparent.SetActive(false);
                }
			}
		}

		// Both blocks run every frame after time-out, so anything that changes the light or turns
		// Characters back on is undone on the next frame, except that hio mode keeps its
		// characters.
		if (timeout == true & RenderSettings.ambientLight != new Color32(70, 70, 70, 255))
		{
			RenderSettings.ambientLight = new Color32(70, 70, 70, 255);
		}

		if (timeout == true & Characters.activeSelf == true & hiomode == false)
		{
			Characters.SetActive(false);
		}
	}

	private void FixedUpdate()
	{
		// Runs once per physics step, so the drain per second depends on the fixed timestep and
		// not on frame rate.
		if (bom.timesup == true && gamebeaten == false)
		{
			points -= 1;
		}

		// Raising the count past 13 keeps the achievement from firing again, but it only fires if
		// the count is exactly 13 during a physics step.
		if (computerson == 13)
		{
			computerson += 1;
			ac.Achievement(8);
		}

		if (exits == 3 & gamebeaten == false & ultrahard & purgatorymode == false)
		{
			// Time.deltaTime inside FixedUpdate gives the fixed step, so ultra hard anger grows at
			// a steady 0.2 per second while three exits are open.
			hai.DecreaseDelay(0.2f * Time.deltaTime);
		}
	}

	/// <summary>
	/// Does the same steps as the Escape resume branch in Update, and like that branch it leaves
	/// the cursor visibility alone.
	/// </summary>
	public void Unpause()
	{
		gamepaused = false;
		Cursor.lockState = CursorLockMode.Locked;
		pausemenu.SetActive(false);
		Time.timeScale = currenttimescale;
		if (pauseaudio == 1)
		{
			AudioListener.pause = false;
		} else if (pauseaudio == 0)
        {
			music[3].UnPause();
		}
	}

	public void RestartRun()
	{
		SceneManager.LoadScene(currentscene);
		// Time.timeScale is global and survives a scene load, so without this a restart from the
		// pause menu would start the new run frozen.
		Time.timeScale = 1;
		if (pauseaudio == 1)
		{
			AudioListener.pause = false;
		}
	}

	public void StartTheGame()
	{
		music[0].Stop();
		music[1].Play();

		// The int overload leaves out the upper bound, so one of three intros (0, 1 or 2) plays.
		// Intro 0 plays whatever clip the audio source already holds.
		int randomthing = Random.Range(0, 3);

		if (randomthing == 0)
		{
			happyhaianim.SetTrigger("crazy");
			happyhaiaudio.Play();
			sm.AddChained3DSubtitle(new string[] { "*Incomprehensible noises*", "Hello! Welcome to my school!", "Yeah" }, new float[] { 3.3f, 3.5f, 1.7f }, new Color[] { charactercolors[0], charactercolors[0], charactercolors[0] }, happyhai.transform);
		} else if (randomthing == 1)
		{
			happyhaianim.SetTrigger("fall");
			happyhaiaudio.clip = welcomelines[1];
			happyhaiaudio.Play();
			sm.AddChained3DSubtitle(new string[] { "OW!", "Hi, welcome to my-", "???", "Welcome to my school." }, new float[] { 1.2f, 1.4f, 2.4f, 1 }, new Color[] { charactercolors[0], charactercolors[0], charactercolors[0], charactercolors[0] }, happyhai.transform);
		} else if (randomthing == 2)
		{
			happyhaianim.SetTrigger("bom");
			happyhaiaudio.clip = welcomelines[2];
			happyhaiaudio.Play();
			sm.AddChained3DSubtitle(new string[] { "a bom", "Hello.", "Welcome to my school!"}, new float[] { 1.5f, 1.2f, 2 }, new Color[] { charactercolors[0], charactercolors[0], charactercolors[0] }, happyhai.transform);
		}
	}

	public void CollectMeme()
	{
		memes += 1;
		// In timed mode each page adds 15 seconds, or 23 in purgatory.
		if (timedmode == true)
        {
			timeleft += 15f;
			if (purgatorymode == true)
            {
				timeleft += 8;
            }
        }
		// Non-endless runs show a count such as "7/10 Pages" and enter the finale when memes
		// reaches maxmemes; endless shows only the count and spawns more bananas.
		if (endless == false)
		{
			memetext.text = memes.ToString() + "/" + maxmemes.ToString() + " Pages";
			if (memes == maxmemes)
			{
				finale = true;
			}
		}
		else if (endless == true)
		{
			memetext.text = memes.ToString() + " Pages";
			bananas.SpawnMore();
		}
		// Regular runs anger the chaser once per page from the third on, while purgatory waits
		// until the fifth. In endless, each page past the second gives 150 points and calls
		// DecreaseDelay with a negative value, then cuts delayrate to 30% (or 20% once boingdelay
		// is 0.5 or less). For example, a delayrate of 1 becomes 0.3.
		if (memes > 2 && endless == false && speedy == false)
		{
			if (purgatorymode == false)
			{
				hai.DecreaseDelay(angeraddition);
			} else if (purgatorymode == true && memes >= 5)
            {
				hai.DecreaseDelay(angeraddition);
			}
		} else if (memes > 2 && endless == true)
		{
			points += 150;
			if (hai.boingdelay > 0.5f)
			{
				hai.DecreaseDelay(-0.06f);
				hai.delayrate -= (hai.delayrate * 0.7f);
			}
			else if (hai.boingdelay <= 0.5f)
			{
				hai.DecreaseDelay(-0.15f);
				hai.delayrate -= (hai.delayrate * 0.8f);
			}
		}
		// The second page starts the angry phase in endless and speedy runs; speedy also turns the
		// chaser hostile right away, and the angry check keeps this from running twice.
		if (memes == 2 && endless == true)
		{
			music[1].Stop();
			ActivateScary();
		}
		if (memes == 2 && speedy == true && angry == false)
        {
			music[1].Stop();
			ActivateScary();
			MakeHaiMad();
        }
		// & binds tighter than ||, so this reads as (first page and hio mode) or (first page and
		// tutorial).
		if (memes == 1 & hiomode == true || memes == 1 & tutorial == true)
		{
			music[1].Stop();
			MakeHaiMad();
		}
		if (purgatorymode == true)
        {
			deletenpc.RecieveNotebookCount();
		}

		if (bbcrchaosmode == true)
        {
			// Chaos mode clones the chaser and every extra character on each page. The clones get
			// the NpcClone tag so Win and EndEndless can find and destroy them.
			Instantiate(haiobj).tag = "NpcClone";
			foreach (GameObject otherchar in othercharacters)
            {
				Instantiate(otherchar).tag = "NpcClone";
			}
        }

		// Each page refills stamina to its maximum.
		if (ps.stamina < ps.maxstamina)
		{
			ps.stamina = ps.maxstamina;
		}
	}

	public void SpawnBonusItem()
	{
		bonusitem.SetActive(true);
	}

	public void GetExit()
	{
		// Timed bonus per exit is 15 seconds, plus 10 in purgatory or plus 25 in debug hell.
		if (timedmode == true)
        {
			timeleft += 15f;
			if (purgatorymode == true)
			{
				timeleft += 10f;
			}
			if (debughellmode == true)
            {
				timeleft += 25f;
			}
        }
		exits += 1;
		sm.Add2DSubtitle("*SLAM!*", 1, Color.white);
		// Only the first exit after a reset runs this block. Debug hell, purgatory and tutorial
		// skip the sky, lighting, Bombler and music change but still set the flag.
		if (exits == 1 && firstexitgot == false)
		{
			firstexitgot = true;
			if (debughellmode == false && purgatorymode == false && tutorial == false)
			{
				RenderSettings.skybox = angrysky;
				bpm.enabled = true;
				RenderSettings.ambientLight = new Color32(255, 200, 200, 0);
				RenderSettings.fogColor = Color.red;
				if (PlayerPrefs.GetInt("skipescapelines") == 0 & speedy == false & slipperymode == false)
				{
					// Removing the finale line first keeps the two chained voice lines from
					// showing at the same time.
					sm.RemoveSubtitle("CONGRATULATIONS!");
					audioplayer.clip = exit1;
					audioplayer.Play();
					sm.AddChained2DSubtitle(new string[] { "Wow, you really fell for it!", "You're OBVIOUSLY not going to leave that easily like come on!", "Say hi to this lil' friend i made though,", "his name's Bombler! Don't worry he's not harmful!", "All he'll do is", "BLOW YOU UP IN 2 MINUTES!" }, new float[] { 2.091f, 3.725f, 1.668f, 2.742f, 0.64f, 2 }, new Color[] { charactercolors[0], charactercolors[0], charactercolors[0], charactercolors[0], charactercolors[0], Color.red });
				}
				if (speedy == false)
				{
					if (slipperymode == false)
					{
						bombler.SetActive(true);
					} else if (slipperymode == true)
                    {
						rollerskatesbombler.SetActive(true);
                    }
				}
				if (speedy == true)
                {
					hai.boingdelay = 0.01f;
					hai.speed = 120;
					hai.constspeed = 120;
                }
				music[2].Stop();
				music[3].Play();
			}
		}
		// Runs only in debug hell, on the fourth exit: it switches to music[7], speeds the player
		// up and starts the boss.
		if (exits == 4 && debughellmode == true)
		{
			music[3].Stop();
			music[7].Play();
			ps.speed += 19f;
			ps.sprintSpeed += 23f;
			ps.slowSpeed += 17f;
			GetComponent<BaldiCreatureSpawner>().StartGoodBoss();
		}
	}

	public void RemoveExit()
	{
		exits -= 1;
		// Closing every exit undoes GetExit's first-exit changes and clears firstexitgot, so the
		// next exit sets them up again.
		if (exits == 0 && firstexitgot == true)
		{
			firstexitgot = false;
			RenderSettings.skybox = d.skyboxes[1];
			bpm.enabled = false;
			RenderSettings.ambientLight = new Color32(255, 255, 255, 0);
			RenderSettings.fogColor = new Color32(132, 132, 132, 255);
			bombler.SetActive(false);
			rollerskatesbombler.SetActive(false);
			music[3].Stop();
		}
	}

	public void Win()
	{
		if (timedmode == true)
		{
			// Turning timed mode off stops the countdown in Update, so the run can't time out on
			// the results screen.
			timedmode = false;
		}
		RenderSettings.fogColor = new Color32(132, 132, 132, 255);
		canpause = false;
		gamebeaten = true;
		// Player speeds drop to zero and canpause goes off, which freezes the player behind the
		// results screen.
		ps.speed = 0;
		ps.sprintSpeed = 0;
		ps.slowSpeed = 0;
		results.SetActive(true);
		winscreen.time = timetaken;
		// Only slots 1 and 2 are filled here, with the groundings and items-used counts.
		winscreen.things[1] = kon.groundings;
		winscreen.things[2] = inv.itemsused;
		GameObject[] npcss = GameObject.FindGameObjectsWithTag("NpcClone");
		foreach (GameObject corpse in npcss)
		{
			Destroy(corpse);
		}
	}

	public void EndEndless()
	{
		if (timedmode == true)
		{
			timedmode = false;
		}
		// The endless counterpart of Win: it hides the characters, stops the endless music and
		// hands the same stats to the endless results screen.
		Characters.SetActive(false);
		resultsendless.SetActive(true);
		music[5].Stop();
		endlesswin.time = timetaken;
		endlesswin.things[1] = kon.groundings;
		endlesswin.things[2] = inv.itemsused;
		GameObject[] npcss = GameObject.FindGameObjectsWithTag("NpcClone");
		foreach (GameObject corpse in npcss)
		{
			Destroy(corpse);
		}
	}

	public void StartLap2()
	{
		if (timedmode == true)
		{
			timeleft += 80f;
		}
		lap2happening = true;
		// All four exits close and exits goes back to 0. firstexitgot stays true, so reopening
		// exits this lap won't run GetExit's first-exit setup again.
		exitos[0].Close();
		exitos[1].Close();
		exitos[2].Close();
		exitos[3].Close();
		exits = 0;
		hai.speed = 90;
		hai.constspeed = 90;
		hai.boingdelay = 0.9f;
		bombler.SetActive(false);
		rollerskatesbombler.SetActive(true);
		RenderSettings.ambientLight = Color.red;
		// A CharacterController overwrites direct position changes while enabled, so it is turned
		// off around the teleport and back on after it.
		cc.enabled = false;
		canpause = true;
		ps.speed = 19;
		ps.sprintSpeed = 25;
		ps.slowSpeed = 14;
		ps.stamina = 200;
		ps.staminarate = 5;
		// The lap starts at 1x time with a faster beat, swaps the portal object for the next-lap
		// object, and moves the chaser to a fixed start point with Warp.
		ps.speedmultiplier += 1;
		Time.timeScale = 1f;
		bpm.startdelay = 0.63f;
		bpm.beatlength = 0.31f;
		bpm.enabled = true;
		funmodifiersstuff[0].SetActive(false);
		funmodifiersstuff[1].SetActive(true);
		music[3].Stop();
		music[4].Play();
		playerpos.position = new Vector3(5, playerpos.position.y, 15);
		haiagent.Warp(new Vector3(5, 1, 105));
		cc.enabled = true;
		lapcount = 2;
	}

	public void StartExtraLap()
	{
		if (timedmode == true)
		{
			timeleft += 60f;
		}
		Time.timeScale = 1f;
		// Each extra lap raises the lap music pitch by 0.05, adds 100 points and 60 timed seconds,
		// and makes both the chaser and the player 5 faster.
		music[4].pitch += 0.05f;
		// Turning this object off and then on again in the same call fires its OnDisable and
		// OnEnable.
		funmodifiersstuff[1].SetActive(false);
		points += 100;
		exitos[0].Close();
		exitos[1].Close();
		exitos[2].Close();
		exitos[3].Close();
		RenderSettings.ambientLight = Color.red;
		exits = 0;
		hai.speed += 5;
		hai.constspeed += 5;
		hai.DecreaseDelay(0.4f);
		haiagent.Warp(new Vector3(5, 1, 105));
		canpause = true;
		ps.speed += 5;
		ps.sprintSpeed += 5;
		ps.slowSpeed += 5;
		ps.stamina = 200;
		funmodifiersstuff[1].SetActive(true);
		// Stamina rate drops by 0.1 each lap, while the speed multiplier rises by one.
		ps.staminarate -= 0.1f;
		ps.speedmultiplier += 1;
		cc.enabled = false;
		playerpos.position = new Vector3(5, playerpos.position.y, 15);
		cc.enabled = true;
		lapcount += 1;
		// Lap 3 removes the first six extra characters; lap 4 removes the rollerskate Bombler.
		if (lapcount == 3)
		{
			othercharacters[0].SetActive(false);
			othercharacters[1].SetActive(false);
			othercharacters[2].SetActive(false);
			othercharacters[3].SetActive(false);
			othercharacters[4].SetActive(false);
			othercharacters[5].SetActive(false);
		}
		else if (lapcount == 4)
		{
			rollerskatesbombler.SetActive(false);
		}
	}

	/// <summary>
	/// Setting scary makes Update play the "Leave." line on the next unpaused frame.
	/// </summary>
	public void ActivateScary()
	{
		angrytrigger.SetActive(true);
		happyhaitalk.altSprites = true;
		scary = true;
	}

	public void MakeHaiMad()
	{
		angry = true;
		Characters.SetActive(true);
		happyhai.SetActive(false);
		// A value of 0 or 1 picks both the voice clip and its matching subtitle.
		int whichone = Random.Range(0, 2);
		if (tutorial == false && speedy == false)
        {
			audioplayer.PlayOneShot(getmad[whichone]);
		}
		if (whichone == 0 && hiomode == false && debughellmode == false && purgatorymode == false && tutorial == false && speedy == false)
		{
			sm.AddChained2DSubtitle(new string[] { "EXCUSE ME?!", "DID YOU NOT HEAR WHAT I JUST TOLD YOU TO DO?", "GET BACK HERE!!!" }, new float[] { 1.5f, 4f, 1.7f }, new Color[] { charactercolors[0], charactercolors[0], charactercolors[0] });
		}
		else if (whichone == 1 && hiomode == false && debughellmode == false && purgatorymode == false && tutorial == false && speedy == false)
		{
			sm.Add2DSubtitle("OK THAT'S IT YOU'RE DONE FOR!", 2f, charactercolors[0]);
		}
		if (endless == true)
		{
			music[5].Play();
			music[6].Play();
			endlessstuff.SetActive(true);
		}
		if (hardmode == true)
		{
			RenderSettings.ambientLight = new Color32(111, 63, 63, 0);
			hardmodelighting.SetActive(true);
		}
		// In the tutorial the first page jumps straight to the finale with one exit counted, so
		// Update's finale block runs next frame.
		if (tutorial == true)
		{
			finale = true;
			exits = 1;
		}
		if (PlayerPrefs.HasKey("MysteryCubes"))
		{
			if (PlayerPrefs.GetInt("MysteryCubes") == 1)
			{
				funmodifiersstuff[2].SetActive(true);
				modetext.text = "Regular mode (Modified)";
			}
		}
	}
}
