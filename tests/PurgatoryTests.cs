/*
 * Builds the story school and a purgatory variant of it, then drives the player through the route
 * into purgatory and the two-phase Delete fight by moving, clicking and stepping time. School adds
 * an intro trigger west of the start. Purgatory wires Delete, his second phase, projectiles,
 * player health and the retry start onto the built school, filling the shared static fields.
 * Scene6 registers Purgatory as scene 6, so each reload rebuilds it. Fight drives that scene from
 * the collected pages to the boss fight's first hit. Sub, Played and Go read subtitles, read audio
 * output and move the player.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Xunit;
using static SchoolScene;

// The purgatory route and the Delete boss in the story school, wired as their scenes hold them.
public class PurgatoryTests
{
	/// <summary>
	/// gc is set by School or Purgatory, and the rest only by Purgatory. They refer to the latest
	/// build, so a reload of scene 6 replaces them.
	/// </summary>
	static GameController gc;
	static DeleteAi d;
	static DeletePhase2Ai d2;
	static ProjectileHolder ph;
	static PlayerHealthController hp;

	/// <summary>
	/// Like Obj, but tagged and with a square trigger box of the given size in x and z, 10 high.
	/// </summary>
	static GameObject Trig(string n, GameObject parent, float x, float z, float size, bool on = true, string tag = "Untagged")
	{
		GameObject go = Obj(n, parent, x, z, on);
		go.tag = tag;
		BoxCollider b = go.AddComponent<BoxCollider>();
		b.size = new Vector3(size, 10, size);
		b.isTrigger = true;
		return go;
	}

	/// <summary>
	/// A len above 0 gives the source a clip of that length; otherwise it has none.
	/// </summary>
	static AudioSource Audio(GameObject go, float len = 0)
	{
		AudioSource a = go.AddComponent<AudioSource>();
		if (len > 0) a.clip = new AudioClip("clip", len);
		return a;
	}

	static AudioClip[] Clips(int n) { return Enumerable.Range(0, n).Select(i => new AudioClip("clip" + i, 2)).ToArray(); }
	static GameObject[] Objs(int n, GameObject parent) { return Enumerable.Range(0, n).Select(i => Obj("o" + i, parent, 0, 0, false)).ToArray(); }
	static string Sub() { return gc.sm.subtitletext.text; }
	/// <summary>
	/// Reads the first output sample. With the chase clip, whose samples rise from 0 to 0.98 in
	/// steps of 0.02, this tells how far it has played.
	/// </summary>
	static float Played(AudioSource a) { var s = new float[1]; a.GetOutputData(s, 0); return s[0]; }
	/// <summary>
	/// Moves the player, then runs s units so triggers at the new spot can fire.
	/// </summary>
	static void Go(float x, float z, float s = 0.1f) { gc.playerpos.position = new Vector3(x, 0, z); Host.Run(s); }

	// the player, 6 m in front of him with a projectile in hand, throws it
	static void Throw(Component at)
	{
		// Standing 6 behind the target along z and facing +z puts it straight ahead. projectileid
		// 1 arms the holder before the click.
		gc.playerpos.position = at.transform.position - new Vector3(0, 0, 6);
		gc.playerpos.rotation = Quaternion.identity;
		ph.projectileid = 1;
		Host.Click(0);
		Host.Run(0.2f);
	}

	// The story school (it holds the glitched item and its scare ahead) with James and Delete beside the start
	static GameController School()
	{
		// Subtitles are turned on so Sub can read the spoken lines.
		PlayerPrefs.SetInt("subtitles", 1);
		gc = SchoolScene.Build();
		// The intro trigger, 4 wide at x -20. Its 84-length audio is what the first test waits
		// out.
		GameObject intro = Trig("TestNpc", null, -20, 0, 4);
		DeleteIntroductionScript di = intro.AddComponent<DeleteIntroductionScript>();
		di.myaudo = Audio(intro, 84);
		di.o = intro.transform;
		di.gc = gc;
		di.colors = new[] { gc.charactercolors[0], gc.charactercolors[1] };
		return gc;
	}

	// The purgatory school (ten pages) with Delete, a boss point and trigger at each exit, the projectiles, phase 2
	// in the cafe, the player's health and the retry scene's start (scene 6 is the same school)
	static GameController Purgatory()
	{
		// Both the stored purgatorymode and the controller flag are set, and ten pages are needed.
		PlayerPrefs.SetInt("subtitles", 1);
		PlayerPrefs.SetInt("purgatorymode", 1);
		gc = SchoolScene.Build();
		gc.purgatorymode = true;
		gc.maxmemes = 10;
		// Delete starts at z 100. OmegaDelete waits at (5, 470) under the inactive Phase2 object.
		GameObject player = gc.playerpos.gameObject, hud = gc.memetext.transform.parent.gameObject, o = Obj("Delete", null, 0, 100);
		GameObject p2 = Obj("Phase2", null, 0, 0, false), o2 = Obj("OmegaDelete", p2, 5, 470);
		o.tag = o2.tag = "Delete";
		o.AddComponent<CapsuleCollider>().isTrigger = o2.AddComponent<CapsuleCollider>().isTrigger = true;
		// Phase 2's agent moves at 40, phase 1's agent at 25.
		o2.AddComponent<NavMeshAgent>().speed = 40;
		d = gc.deletenpc = o.AddComponent<DeleteAi>();
		d2 = d.phase2 = o2.AddComponent<DeletePhase2Ai>();
		d.agent = o.AddComponent<NavMeshAgent>();
		d.agent.speed = 25;
		d.speed = 20;
		d.gc = d2.gc = gc;
		d.player = d2.playerscript = gc.ps;
		d.cc = gc.cc;
		d.inv = gc.inv;
		d.playercam = gc.ps.mainCameraCamera;
		d.playerpos = d2.player = gc.playerpos;
		d.ui = Obj("GameUI", hud);
		d.audioplayer = d.hitsfx = d2.hitsfx = Audio(o);
		d.chaseaudio = Audio(o);
		d.chaseaudio.clip = new AudioClip("chase", 5, Enumerable.Range(0, 50).Select(i => i / 50f).ToArray()); // its samples tell how far it has played
		d.jumpscare = Audio(o, 2);
		d.wanderlines = Clips(11);
		d.jumpscarelines = d.spawninglines = Clips(2);
		d.slippingline = d.introhitline = d.introhit = d.phase2introline = new AudioClip("hit", 3);
		d.introline = new AudioClip("intro", 50);
		d.phase2intro = new AudioClip("p2intro", 24);
		d.hitsounds = d2.hitsounds = Clips(4);
		d.hitsoundtexts = d2.hitsoundtexts = new[] { "OW!", "OUCH!", "HEY!", "STOP!" };
		// The third music source is also phase 2's music.
		d.music = new[] { Audio(o, 60), Audio(o, 60), d2.music = Audio(o, 60) };
		d.playerconfetti = d.confetti = d.tip = d.jumpscarecam = d2.tip = d2.confetti = Obj("Fx", o);
		d.chaselight = o.AddComponent<Light>();
		d.normalsprite = Obj("Sprite", o);
		d.wanderpoints = gc.hai.wanderpoints;
		d.pushingfun = o.AddComponent<GetPushedScript>();
		d.anims = d.multiplyanim = d2.anims = d2.multiplyanim = o.AddComponent<Animator>();
		d.bossui = Obj("BossUI", hud, 0, 0, false);
		d.hpbar = d.bossui.AddComponent<Slider>();
		d.hpbar.maxValue = 21;
		d.multiplierimg = d2.multiplierimg = d.bossui.AddComponent<Image>();
		d.multipliersheet = d2.multipliersheet = Enumerable.Range(0, 12).Select(i => new Sprite()).ToArray();
		d.healthbars = Objs(3, d.bossui);
		d.cambop = d2.cambop = gc.bpm;
		d.playerlight = d2.playerlight = gc.GetComponent<BaldiCreatureSpawner>().playerlight;
		d.items = Obj("Items");
		d.barriers = d2.barriers = Obj("Barriers", null, 0, 0, false);
		d.haiclone = Obj("HaiClone", null, 0, 0, false); // the scene's placeholder until page 8 spawns the copy
		// Each exit's wall is a barrier. The three-exit test expects the fourth to be raised.
		d.exits = d2.exits = gc.exitos.Select(e => e.wall).ToArray();
		d.phase2stuff = d2.phase2stuff = p2;
		d.bossstartpoints = new Transform[4];
		GameObject[] starts = new GameObject[4];
		for (int i = 0; i < 4; i++)
		{
			ExitScript e = gc.exitos[i];
			e.purgatorymode = true;
			// Each boss point is 6 from its exit, towards +z for exits 0 and 1 and -z for 2 and 3.
			// Its boss trigger is 4 further the same way, and starts keeps the triggers for the
			// retry.
			float x = e.transform.position.x, z = e.transform.position.z + (i < 2 ? 6 : -6);
			d.bossstartpoints[i] = Trig("BossPoint", null, x, z, 2).transform;
			BossFightStartScript b = (starts[i] = e.bosstrigger = Trig("BossTrigger", null, x, z + (i < 2 ? 4 : -4), 6)).AddComponent<BossFightStartScript>();
			b.delet = d;
			b.gc = gc;
			b.exitid = i;
		}
		// pick is copied into the start projectiles and used as the spawner's prefab. thrown
		// becomes the holder's throw prefab.
		GameObject pick = Trig("Pickup", null, 0, 0, 2, true, "ProjectilePickup"), thrown = Trig("Thrown", null, 0, 0, 1, true, "ProjectileThrow");
		ProjectilePickup pp = pick.AddComponent<ProjectilePickup>();
		pp.objects = Objs(8, pick);
		pp.respawn = true;
		d.startprojectiles = Obj("StartProjectiles", null, 0, 0, false);
		// This start projectile at (8, 190) is where Fight stands before its first throw.
		Object.Instantiate(pick, new Vector3(8, 0, 190), Quaternion.identity).transform.SetParent(d.startprojectiles.transform);
		d.spawnerscript = (d.spawner = Obj("Spawner", null, 0, 0, false)).AddComponent<ProjectileSpawner>();
		d.spawnerscript.projectile = Host.MakePrefab(pick);
		d.spawnerscript.points = gc.hai.wanderpoints;
		// The holder starts inactive. ph keeps a direct reference so Throw can set projectileid.
		ph = d.projectileholder = (d.holder = Trig("Holder", null, 0, 0, 2, false)).AddComponent<ProjectileHolder>();
		ph.objects = Objs(8, d.holder);
		ph.playerpos = gc.playerpos;
		ph.playercam = d.playercam.transform;
		thrown.AddComponent<ProjectileThrowScript>().objects = Objs(8, thrown);
		Projectile pr = thrown.AddComponent<Projectile>();
		pr.you = thrown.AddComponent<Rigidbody>();
		// At speed 60, a throw from 6 away arrives in 0.1, within Throw's 0.2 run and well before
		// the 3 despawn time.
		pr.speed = 60;
		pr.despawntime = 3;
		ph.throww = Host.MakePrefab(thrown);
		d2.otherrooms = Obj("OtherRooms");
		d2.audioplayer = Audio(o2);
		d2.lasthit = new[] { new AudioClip("last", 10), new AudioClip("loop", 5) };
		d2.mocking = Clips(4);
		d2.mockingtexts = new[] { "Ha!", "Missed me?", "Nope!", "Too slow!" };
		d2.hpbar = Obj("Hp2", hud).AddComponent<Slider>();
		d2.wanderpoints = new[] { Obj("CafePoint", p2, -40, 480).transform, Obj("CafePoint", p2, 40, 480).transform };
		d2.spawnpoints = new System.Collections.Generic.List<Transform>(); // Unity makes a serialized list
		d2.spawnpointparent = Obj("SpawnPoints", p2).transform;
		Objs(3, d2.spawnpointparent.gameObject);
		// Every phase 2 attack is the same trigger prefab tagged DamagePlayer.
		d2.throwprojectile = d2.biglaser = d2.glitchpopup = d2.tripleprojectile = d2.glitchman = d2.laserstar = Host.MakePrefab(Trig("Attack", null, 0, 0, 1, true, "DamagePlayer"));
		d2.ui = (d2.uielements = Objs(5, hud))[4];
		d2.normalsky = new Material();
		// A 40-wide trigger at z 500 in the cafe catches missed throws, which phase 2 mocks.
		Trig("ProjectileMiss", p2, 0, 500, 40).AddComponent<ProjectileMiss>().delete = d2;
		hp = player.AddComponent<PlayerHealthController>();
		// 20 health, with its bar on the third health bar object.
		hp.health = 20;
		hp.hpbar = d.healthbars[2].AddComponent<Slider>();
		hp.hitsound = Audio(player, 1);
		hp.hurtanim = player.AddComponent<Animator>();
		hp.delete = d2;
		// Read when scene 6 loads. The tests expect 2 to restart straight into phase 2, and the
		// stored value to be cleared to 0 once the next frame has read it.
		StartFromBossScript sb = Obj("StartFromBoss").AddComponent<StartFromBossScript>();
		sb.delete = d;
		sb.altbossintro = new AudioClip("alt", 2);
		sb.playerpos = gc.playerpos;
		sb.cc = gc.cc;
		sb.gc = gc;
		sb.triggers = starts;
		sb.del = d2;
		sb.ui = d.ui;
		return gc;
	}

	static void Scene6(int startFromBoss)
	{
		// The builder is run again on each load of scene 6, so a retry gets fresh objects and
		// fresh static fields.
		Host.RegisterScene(6, () => Purgatory());
		PlayerPrefs.SetInt("StartFromBoss", startFromBoss);
		Host.LoadScene(6);
		Host.Frame();
	}

	// all pages, three exits, the boss trigger at the last one; the first hit, then the chase begins
	static void Fight()
	{
		Scene6(0);
		// With all ten pages held, the first three moves reach three exits. Standing 2 units at
		// (8, 190) reaches the start projectile, and the click throws it for the first hit.
		gc.memes = 10;
		Go(-8, -20);
		Go(8, -20);
		Go(-8, 200);
		Go(8, 190, 2);
		Host.Click(0);
		Host.Run(0.2f);
		// Backing off to z 140 for 3.5 units leaves time for the boss chase to start.
		Go(8, 140, 3.5f);
	}

	[Fact]
	public void JamesAndDeleteThenTheGlitchedItemOpenPurgatory()
	{
		Host.Reset();
		Host.RegisterScene(2, () => School());
		Host.LoadScene(2);
		// Walking into the intro trigger starts the shouted line and stores spawnglitcheditem.
		Go(-20, 0);
		Assert.Contains("O- OH MY GOODNESS!!!", Sub());
		Assert.Equal(1, PlayerPrefs.GetInt("spawnglitcheditem"));
		// Coarser frames for the long wait: nothing loads by 83 units, and scene 1 loads within
		// two more, after the 84-length intro audio.
		Host.frameTime = 0.1f;
		Host.Run(83);
		Assert.Empty(Host.loadedScenes);
		Host.Run(2);
		Assert.Equal(new[] { 1 }, Host.loadedScenes);
		Host.frameTime = 0.02f;
		Host.LoadScene(2); // the player picks regular mode
		Host.Frame();
		Assert.True(gc.glitcheditem.activeSelf);
		// Clicking the glitched item starts TestNpcEncounter2, which hides the characters and
		// blocks pausing. After 8 units Delete's sprite shows, purgatorymode is stored and the
		// item flag is cleared. The game quits within 15 more.
		Host.Click(0);
		Host.Frame();
		TestNpcEncounter2 r = Object.FindObjectOfType<TestNpcEncounter2>();
		Host.Run(0.1f);
		Assert.Contains("Okay nice you got the thing.", Sub());
		Assert.False(gc.Characters.activeSelf || gc.canpause);
		Host.Run(8);
		Assert.True(r.deletesprite.activeSelf);
		Assert.Equal(1, PlayerPrefs.GetInt("purgatorymode"));
		Assert.Equal(0, PlayerPrefs.GetInt("spawnglitcheditem"));
		Assert.False(Host.quit);
		Host.Run(15);
		Assert.True(Host.quit);
		Assert.Empty(Host.exceptions);
	}

	[Theory]
	[InlineData(0, 0, 0, "")]
	[InlineData(909587, 0, 0, "bladlo")] // rolls 500
	[InlineData(971, 0, 0, "who")] // rolls 1223
	[InlineData(971, 1, 0, "")]
	[InlineData(971, 0, 1, "")]
	[InlineData(956055, 0, 1, "hint")] // rolls 60000
	[InlineData(956055, 0, 2, "")]
	public void FunValueShowsEachSurpriseAtItsNumberUnlessTheRouteForbids(int seed, int glitched, int purgatory, string shown)
	{
		Host.Reset();
		PlayerPrefs.SetInt("spawnglitcheditem", glitched);
		PlayerPrefs.SetInt("purgatorymode", purgatory);
		FunValue f = Obj("FunValue").AddComponent<FunValue>();
		f.bladlo = Host.MakePrefab(Obj("Bladlo"));
		f.someoneishere = Objs(3, null);
		Host.Seed(seed);
		Host.Frame();
		// Builds a string from what appeared: a bladlo instance, someoneishere[1] for who and
		// someoneishere[2] for hint. Each seed's comment gives the roll it makes.
		string seen = (Object.FindObjectsOfType<GameObject>().Any(g => g.name == "bladlo") ? "bladlo" : "") + (f.someoneishere[1].activeSelf ? "who" : "") + (f.someoneishere[2].activeSelf ? "hint" : "");
		Assert.Equal(shown, seen);
		// someoneishere[0] is active exactly when who or hint shows. With a glitched-item flag or
		// purgatory 1, who stays hidden. With purgatory 2, hint stays hidden.
		Assert.Equal(shown == "who" || shown == "hint", f.someoneishere[0].activeSelf);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void TheGlitchedItemIsOnlyInRegularModeBeforeTheFinaleAndOnlyUpClose()
	{
		Host.Reset();
		Host.RegisterScene(2, () => School());
		Host.LoadScene(2);
		Host.Frame();
		Assert.False(gc.glitcheditem.activeSelf); // no key
		PlayerPrefs.SetInt("spawnglitcheditem", 1);
		// Endless and hard mode each keep it hidden even with the flag set.
		foreach (string mode in new[] { "EndlessMode", "HardMode" })
		{
			PlayerPrefs.SetInt(mode, 1);
			Host.LoadScene(2);
			Host.Frame();
			Assert.False(gc.glitcheditem.activeSelf);
			PlayerPrefs.SetInt(mode, 0);
		}
		Host.LoadScene(2);
		// From (13.5, 4) facing -x, a click makes it active but starts no encounter. Setting
		// finale hides it again on the next frame.
		gc.playerpos.position = new Vector3(13.5f, 0, 4);
		gc.playerpos.eulerAngles = new Vector3(0, -90, 0);
		Host.Click(0);
		Host.Run(0.1f);
		Assert.True(gc.glitcheditem.activeSelf);
		Assert.Null(Object.FindObjectOfType<TestNpcEncounter2>());
		gc.finale = true;
		Host.Frame();
		Assert.False(gc.glitcheditem.activeSelf);
		Assert.Empty(Host.exceptions);
	}

	[Theory]
	[InlineData(false, 0)] // he wanders, sees the player near, chases and kills: the game closes
	[InlineData(true, 1)] // a flashlight shows the player from afar; with "nocrash" the kill is a game over
	public void DeleteWandersSeesThePlayerChasesAndKills(bool flashlight, int nocrash)
	{
		Host.Reset();
		Purgatory();
		gc.ps.flashlight.enabled = flashlight;
		PlayerPrefs.SetInt("nocrash", nocrash);
		PlayerPrefs.SetString("killer", "Hai");
		Host.Run(1);
		Assert.Equal(flashlight, d.chase); // 100 m off
		if (flashlight) { Host.Run(1); Assert.InRange(Played(d.chaseaudio), 0.2f, 1); } // the chase music plays on while he sees the player
		// His destination is either a wander point or the zero vector.
		Assert.Contains(d.agent.destination, d.wanderpoints.Select(w => w.position).Append(Vector3.zero));
		// Runs in 0.1 steps, at most 10 units, until the game quits or a scene loads.
		for (int i = 0; i < 100 && !Host.quit && Host.loadedScenes.Count == 0; i++) Host.Run(0.1f);
		Assert.True(gc.ps.gameover);
		// Without nocrash, the kill quits the game and the killer name stays. With nocrash, scene
		// 3 loads and the name is cleared.
		Assert.Equal(!flashlight, Host.quit);
		Assert.Equal(flashlight ? new[] { 3 } : new int[0], Host.loadedScenes);
		Assert.Equal(flashlight ? "" : "Hai", PlayerPrefs.GetString("killer"));
		Assert.Empty(Host.exceptions);
	}

	// in timed mode, the time running out sends him after the player to his chase music
	[Fact]
	public void TimeOutSendsHimChasingToMusicThatPlaysOn()
	{
		Host.Reset();
		PlayerPrefs.SetInt("timedmode", 1);
		Purgatory();
		// Runs up to 30 units until timeout, then 1 more, by which point the chase music has
		// played past a tenth of its samples.
		for (int i = 0; i < 300 && !gc.timeout; i++) Host.Run(0.1f);
		Host.Run(1);
		Assert.True(d.chase);
		Assert.InRange(Played(d.chaseaudio), 0.1f, 1);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void PageFiveBringsTheCharactersAndPageEightAHaiCopy()
	{
		Host.Reset();
		Purgatory();
		Host.Frame();
		// Collecting the fifth page brings the characters with haiobj at Delete's spot. It also
		// stops Delete's agent, which returns to 25 within 2.1 units.
		gc.memes = 4;
		gc.CollectMeme();
		Host.Frame();
		Assert.True(gc.Characters.activeSelf);
		Assert.Equal(d.transform.position, gc.haiobj.transform.position);
		Assert.Contains("Okay, you know what? I've had enough.", Sub());
		Assert.Equal(0, d.agent.speed);
		Host.Run(2.1f);
		Assert.Equal(25, d.agent.speed);
		// The eighth page adds a second HaiAi.
		gc.memes = 7;
		gc.CollectMeme();
		Host.Frame();
		Assert.Equal(2, Object.FindObjectsOfType<HaiAi>().Length);
		Assert.Contains("Oh you're still not dead?", Sub());
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void AtThreeExitsHeClosesTheLastAndAKillInTheFightRetriesAtTheBoss()
	{
		Host.Reset();
		Fight();
		// After Fight the last exit's wall is up, the barriers are on and the items are hidden.
		Assert.True(d.exits[3].activeSelf && d.barriers.activeSelf && !d.items.activeSelf);
		Assert.Equal(20, d.health); // the first projectile hit
		Assert.True(d.bosschase && d.bossui.activeSelf && d.spawner.activeSelf && d.playerlight.enabled);
		Assert.False(gc.ps.flashlight.enabled || d.startprojectiles.activeSelf);
		// Waiting up to 10 units lets Delete kill the player, which reloads scene 6. The retry
		// starts at z 435 heading for boss point 2, with the finale on, one exit counted, the
		// alternate voice line and StartFromBoss cleared.
		for (int i = 0; i < 100 && Host.loadedScenes.Count == 0; i++) Host.Run(0.1f);
		Assert.Equal(new[] { 6 }, Host.loadedScenes);
		Host.Frame();
		Assert.Equal(435, gc.playerpos.position.z);
		Assert.Equal(d.bossstartpoints[2].position, d.agent.destination);
		Assert.True(gc.finale && gc.exits == 1 && d.altvoiceline);
		Assert.Equal(0, PlayerPrefs.GetInt("StartFromBoss"));
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void HitsCostHimHealthForPointsByTheMultiplierAndAtOneHealthPhaseTwoBegins()
	{
		Host.Reset();
		Fight();
		// Each hit costs 1 health and scores 50 times the multiplier. The first throw scores 50
		// and the second 100, taking points from 50 to 150.
		Throw(d);
		Assert.Equal(19, d.health);
		Assert.Equal(50, gc.points);
		Throw(d);
		Assert.Equal(18, d.hpbar.value);
		Assert.Equal(150, gc.points); // 50 x 2
		// Throws up to 40 more times until health reaches 0. By then phase 2 is starting and the
		// player's speed is 30.
		for (int i = 0; i < 40 && d.health > 0; i++) Throw(d);
		Assert.True(d.phase2starting);
		Assert.Equal(30, gc.ps.speed);
		// At 21.4 units the player is in the cafe at z 435 with phase 2 shown but not started.
		// Three more units start it, destroy phase 1 and play phase 2's music.
		Host.Run(21.4f);
		Assert.Equal(435, gc.playerpos.position.z);
		Assert.True(d.phase2stuff.activeSelf);
		Assert.False(d2.start);
		Host.Run(3);
		Assert.True(d == null && d2.start && d2.music.isPlaying);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void AtNoHealthPhaseTwoRestartsWhereMissesAreMockedAndHisLastHitEndsPurgatory()
	{
		Host.Reset();
		// 2000 frames of 0.05 give up to 100 units for phase 2 to kill the player at 5 health.
		// After the reload, StartFromBoss stays 2 until the next frame reads it.
		Host.frameTime = 0.05f;
		Scene6(2);
		Assert.True(d == null && d2.start && d2.phase2stuff.activeSelf);
		Assert.Equal(435, gc.playerpos.position.z);
		hp.health = 5; // his attacks and touches hurt
		for (int i = 0; i < 2000 && Host.loadedScenes.Count == 0; i++) Host.Frame();
		Assert.Equal(new[] { 6 }, Host.loadedScenes);
		Assert.Equal(2, PlayerPrefs.GetInt("StartFromBoss"));
		Host.frameTime = 0.02f;
		Host.Frame();
		Assert.True(d2.start);
		Assert.Equal(0, PlayerPrefs.GetInt("StartFromBoss"));
		gc.playerpos.position = new Vector3(0, 0, 500);
		// From z 500, throws repeat until he speaks, and the line must be one of the last two
		// mocking clips.
		for (int i = 0; i < 100 && !d2.audioplayer.isPlaying; i++) { ph.projectileid = 1; Host.Click(0); Host.Run(0.1f); }
		Assert.Contains(d2.audioplayer.clip, d2.mocking.Skip(2));
		Host.Run(2);
		// Slot 1 holds item 3 and he has 3 health. Two hits start the final hit with its Wait-
		// line. The third removes phase 2, stores purgatorymode 2, empties slot 1, unlocks
		// achievement 12 and shows the Deleted and Congratulations texts.
		gc.inv.item[1] = 3;
		d2.health = 3;
		d2.agent.speed = 0; // he stands for the throws
		Throw(d2);
		Throw(d2);
		Assert.True(d2.finalhit);
		Assert.Contains("Wait-", Sub());
		Throw(d2);
		Assert.Null(Object.FindObjectOfType<DeletePhase2Ai>());
		Assert.Equal(2, PlayerPrefs.GetInt("purgatorymode"));
		Assert.Equal(0, gc.inv.item[1]);
		Assert.Equal(1, PlayerPrefs.GetInt("achievement12"));
		Assert.Equal("Deleted", gc.ac.popuptext.text);
		Assert.Equal("Congratulations.", gc.memetext.text);
		Assert.True(d2.ui.activeSelf && d2.otherrooms.activeSelf);
		Assert.Empty(Host.exceptions);
	}
}
