using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Xunit;

// The Hio boss, the Trial and the tutorial: the story school in each mode, plus the objects each one adds.
public class BossTutorialTests
{
	/// <summary>
	/// Subtitles are turned on before the build, so Sub has text to read.
	/// </summary>
	static GameController School() { PlayerPrefs.SetInt("subtitles", 1); return SchoolScene.Build(); }

	static string Sub(GameController gc) { return gc.sm.subtitletext.text; }

	/// <summary>
	/// Puts the player on the ground plane, then runs the host so triggers at that spot fire.
	/// </summary>
	static void Go(GameController gc, float x, float z, float seconds = 0.1f)
	{
		gc.playerpos.position = new Vector3(x, 0, z);
		Host.Run(seconds);
	}

	static GameObject Obj(string name, float x = 0, float z = 0, bool active = true)
	{
		var go = new GameObject(name);
		go.transform.position = new Vector3(x, 0, z);
		go.SetActive(active);
		return go;
	}

	static GameObject Off(string name) { return Obj(name, 0, 0, false); }

	/// <summary>
	/// A 4 × 10 × 4 trigger, so the player counts as inside within 2 m of (x, z).
	/// </summary>
	static GameObject Box(string name, float x, float z)
	{
		GameObject go = Obj(name, x, z);
		var b = go.AddComponent<BoxCollider>();
		b.size = new Vector3(4, 10, 4);
		b.isTrigger = true;
		return go;
	}

	static GameObject[] Kids(GameObject parent, int n)
	{
		var kids = new GameObject[n];
		// The children start inactive; their owner turns them on.
		for (int i = 0; i < n; i++) (kids[i] = Off("Kid")).transform.SetParent(parent.transform);
		return kids;
	}

	static AudioSource Audio(GameObject go, AudioClip clip = null)
	{
		var a = go.AddComponent<AudioSource>();
		a.clip = clip;
		return a;
	}

	static AudioClip Clip(string name, float seconds = 2) { return new AudioClip(name, seconds); }

	static AudioClip[] Clips(string name, int n) { return Enumerable.Range(0, n).Select(i => Clip(name + i)).ToArray(); }

	// it stays (respawn): the holder takes one again after each throw
	static GameObject Pickup(float z)
	{
		GameObject p = Box("Pickup", 0, z);
		p.tag = "ProjectilePickup";
		var pp = p.AddComponent<ProjectilePickup>();
		// max is set inline, so it matches the nine children.
		pp.objects = Kids(p, pp.max = 9);
		pp.respawn = true;
		return p;
	}

	// the boss start at z 250 (a pickup there), Hio asleep at z 300, the player's projectile holder
	static HioBossAi Hio()
	{
		GameController gc = School();
		gc.hiomode = true;
		GameObject hold = Box("Holder", 0, 0), t = Box("Throw", 0, 0), bo = Box("Hio", 0, 300);
		// The holder starts off; the boss start is expected to turn it on (see the
		// FindObjectOfType check).
		hold.SetActive(false);
		var ph = hold.AddComponent<ProjectileHolder>();
		ph.objects = Kids(hold, 9);
		ph.hio = true;
		ph.playerpos = gc.playerpos;
		ph.playercam = gc.ps.mainCameraCamera.transform;
		t.tag = "ProjectileThrow";
		var p = t.AddComponent<Projectile>();
		p.you = t.AddComponent<Rigidbody>();
		p.speed = 100; p.despawntime = 3;
		t.AddComponent<ProjectileThrowScript>().objects = Kids(t, 9);
		// Made a prefab only after setup, so each copy carries the Rigidbody, speed 100 and
		// despawn time 3.
		ph.throww = Host.MakePrefab(t);
		Pickup(250);
		var hs = Box("HioBossStart", 0, 250).AddComponent<HioBossStart>();
		hs.gc = gc;
		hs.items = Obj("Items"); hs.ui = Obj("UI"); hs.confetti = Obj("Confetti");
		hs.projectileholder = hold; hs.boss = bo;
		bo.SetActive(false);
		bo.AddComponent<NavMeshAgent>();
		var h = bo.AddComponent<HioBossAi>();
		h.gc = gc; h.speed = 10;
		h.music = new[] { Audio(bo, Clip("hiowait", 60)), Audio(bo, Clip("hiofight", 60)) };
		// Both tracks loop, so isPlaying holds however long a test runs.
		h.music[0].loop = h.music[1].loop = true;
		hs.ok = new[] { gc.music[2], h.music[0] };
		h.multiplierimg = Obj("X").AddComponent<Image>();
		h.multipliersheet = Enumerable.Range(0, 12).Select(i => new Sprite()).ToArray();
		h.multiplyanim = h.anim = bo.AddComponent<Animator>();
		h.cambop = gc.bpm;
		h.introhit = Clip("introhit");
		h.audioplayer = h.hitsfx = Audio(bo);
		h.hitsounds = Clips("hit", 2);
		h.hitsoundtext = new[] { "OW", "OW" };
		h.hitsoundcolor = new[] { Color.red, Color.red };
		h.die = Clip("die");
		h.playerpos = gc.playerpos;
		h.hpbar = (h.bossui = Off("BossUI")).AddComponent<Slider>();
		// A max of 16 against the 15 expected after the intro hit.
		h.hpbar.maxValue = 16;
		h.theroom = Off("TheRoom"); h.blockages = Off("Blockages"); h.credits = Off("Credits"); h.win = Off("Win");
		h.confetti = Off("Confetti"); h.decor = Obj("Decor"); h.map = Obj("Map"); h.bossstuff = Obj("BossStuff");
		h.startprojectiles = Obj("Start");
		h.spawnerscript = (h.spawner = Off("Spawner")).AddComponent<ProjectileSpawner>();
		h.spawnerscript.projectile = Host.MakePrefab(Pickup(0));
		h.spawnerscript.points = new[] { Obj("Point", 30, 250).transform };
		h.trigger = hs.gameObject; h.player = gc.ps;
		return h;
	}

	// all pages, then into the boss start
	static void StartHio(HioBossAi h)
	{
		Host.Frame();
		// Four CollectMeme calls stand for all the pages; the frames around them let the game
		// react before the walk to z 250.
		for (int i = 0; i < 4; i++) h.gc.CollectMeme();
		Host.Frame();
		Go(h.gc, 0, 250);
	}

	[Fact]
	public void HioWakesAtTheStartTriggerAndThrownHitsBeatHim()
	{
		Host.Reset();
		HioBossAi h = Hio();
		GameController gc = h.gc;
		StartHio(h);
		Assert.True(h.gameObject.activeSelf && h.music[0].isPlaying && Object.FindObjectOfType<ProjectileHolder>() != null);
		Assert.False(gc.Characters.activeSelf || gc.music[2].isPlaying);
		Assert.Equal(3, gc.exits);
		Host.Click(0);
		Host.Run(1);
		Assert.Equal(15, h.health); // the intro hit: the fight begins once it has played
		Host.Run(1.6f);
		Assert.True(h.music[1].isPlaying && h.bossui.activeSelf && h.spawner.activeSelf);
		// At most 30 throws 1.1 s apart, stopping once Hio is gone, so a boss that never dies
		// fails instead of looping.
		for (int i = 0; i < 30 && h.gameObject.activeSelf; i++) { Host.Click(0); Host.Run(1.1f); }
		Assert.False(h.gameObject.activeSelf);
		Assert.True(h.win.activeSelf && h.credits.activeSelf && h.blockages.activeSelf);
		Assert.Equal(1, h.hpbar.value);
		Assert.Contains(h.die, gc.audioplayer.oneShots);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void HioCatchingThePlayerEndsTheFightInTheRoom()
	{
		Host.Reset();
		HioBossAi h = Hio();
		StartHio(h);
		Host.Click(0);
		Host.Run(2.6f);
		Assert.False(h.theroom.activeSelf); // he starts the chase 50 m away at 10 m/s
		// Five more seconds cover the 50 m at 10 m/s.
		Host.Run(5);
		Assert.True(h.theroom.activeSelf);
		Assert.False(h.map.activeSelf || h.decor.activeSelf || h.bossui.activeSelf || h.gc.bpm.enabled || h.music[1].isPlaying);
		Assert.Equal(Color.white, RenderSettings.ambientLight);
		Assert.Empty(Host.exceptions);
	}

	// the school's spawner, which Start turns on; creatures come down the hall from z 60, the boss waves' at z 150-180
	// (a projectile on each of those spawn points)
	static BaldiCreatureSpawner Trial(bool killzone)
	{
		// Set before the build, so the school comes up as THE TRIAL.
		PlayerPrefs.SetInt("DebugHell", 1);
		var s = School().GetComponent<BaldiCreatureSpawner>();
		// Only the points after the first nine get a ProjectileThrow-tagged box.
		if (killzone) foreach (Transform p in s.spawnpoints.Skip(9)) Box("Projectile", p.position.x, p.position.z).tag = "ProjectileThrow";
		return s;
	}

	[Fact]
	public void TheTrialsFourthExitStartsTheWavesAndTheWinUnlocksTheDebugMenu()
	{
		Host.Reset();
		BaldiCreatureSpawner s = Trial(true);
		GameController gc = s.gc;
		Host.Run(1);
		Assert.Equal("THE TRIAL", gc.modetext.text);
		Assert.StartsWith("<color=#FFFF00>*evil laugh*", Sub(gc));
		for (int i = 0; i < 4; i++) gc.CollectMeme();
		// The four exits in turn; bosefight must stay false until the fourth.
		Go(gc, -8, -20);
		Go(gc, 8, -20);
		Go(gc, -8, 200);
		Assert.False(s.bosefight);
		Go(gc, 8, 200);
		Assert.True(s.bosefight && gc.music[7].isPlaying && s.playerlight.enabled);
		Host.Run(5); // five waves thrown at
		Assert.Equal(1, PlayerPrefs.GetInt("DebugMenuActive"));
		Assert.Equal("WAVE 6", gc.memetext.text);
		Host.Run(20);
		// Nothing loads 25 s in; scene 1 loads within the next 10.
		Assert.Empty(Host.loadedScenes);
		Host.Run(10); // the winner line ends
		Assert.Equal(new[] { 1 }, Host.loadedScenes);
		Assert.Equal(13, gc.inv.item[1]); // the L, given 27 s into it
		Assert.Empty(Host.exceptions);
	}

	[Theory]
	[InlineData(0)]
	[InlineData(1)]
	public void ATrialCreatureSeesThePlayerChasesAndKills(int nocrash)
	{
		Host.Reset();
		PlayerPrefs.SetInt("nocrash", nocrash);
		// A creature appears between 14.9 and 15.1 s, hence the 0.2 s step that follows.
		Go(Trial(false).gc, 0, 95, 14.9f); // mid-hall: every creature spawn point less than 40 m away
		Assert.Null(Object.FindObjectOfType<BaldiCreatureAi>());
		Host.Run(0.2f);
		Assert.True(Object.FindObjectOfType<BaldiCreatureAi>().shatter.isPlaying);
		Host.Run(2.5f);
		// nocrash 0 quits; nocrash 1 loads scene 3 and records the killer instead.
		Assert.Equal(nocrash == 0, Host.quit);
		Assert.Equal(nocrash == 1 ? new[] { 3 } : new int[0], Host.loadedScenes);
		Assert.Equal(nocrash == 1 ? "the creature" : "", PlayerPrefs.GetString("killer"));
		Assert.Empty(Host.exceptions);
	}

	// a creature frozen as it comes stands still, and thaws at its own pace: speedy's 60, ultra hard's 16
	[Theory]
	[InlineData("speedy", 60)]
	[InlineData("ultrahardmode", 16)]
	public void AFrozenCreatureStandsUntilItThaws(string key, int speed)
	{
		Host.Reset();
		PlayerPrefs.SetInt(key, 1);
		Go(Trial(false).gc, 0, 95, 15.1f);
		var c = Object.FindObjectOfType<BaldiCreatureAi>();
		var ice = Box("Ice", c.transform.position.x, c.transform.position.z);
		ice.tag = "Freeze";
		Host.Frame();
		// The ice is gone after one frame, so the freeze comes from the touch, not from staying in
		// it.
		Object.Destroy(ice);
		Vector3 at = c.transform.position;
		Host.Run(5);
		Assert.Equal(at, c.transform.position);
		while (!c.normalsprite.activeSelf) Host.Frame();
		Assert.Equal(speed, c.GetComponent<NavMeshAgent>().speed, 0); // ultra hard's grew a little as it saw the player
		Assert.Empty(Host.exceptions);
	}

	// in the boss waves a touch costs health; at none left the game quits
	[Fact]
	public void BossWaveCreaturesHurtThePlayerUntilTheGameQuits()
	{
		Host.Reset();
		BaldiCreatureSpawner s = Trial(false);
		s.health = 10;
		Host.Frame();
		s.StartGoodBoss(); // as the fourth exit
		Go(s.gc, -6, 160); // on a spawn point
		// The touch took at least one point of the 10.
		Assert.InRange(s.healthbar.value, 1, 9);
		Host.Run(1.5f); // the others come 16-20 m from the other spawn points
		Assert.True(Host.quit);
		Assert.Empty(Host.exceptions);
	}

	// Hai's room triggers at x -100, -120 .. -240 (line i each), the laser door's button 4 m ahead
	static TutorialHai Tutorial(out LaserButton lb)
	{
		GameController gc = School();
		gc.tutorial = true;
		gc.winscreen.playerpref = "tutorial";
		GameObject ho = Obj("TutorialHai", -100, 20), b = Box("LaserButton", 0, 4);
		ho.AddComponent<NavMeshAgent>().speed = 20;
		var hai = ho.AddComponent<TutorialHai>();
		hai.gc = gc;
		hai.audioplayer = Audio(ho);
		hai.voicelines = Clips("tutorial", 8);
		hai.extralines = Clips("extra", 2);
		for (int i = 0; i < 8; i++)
		{
			// The rooms are 20 m apart and the triggers 4 m wide, so no two overlap.
			var t = Box("RoomTrigger", -100 - 20 * i, 0).AddComponent<TutorialRoomTrigger>();
			t.hai = hai; t.line = i;
			t.room = Obj("Room", -100 - 20 * i, 10).transform;
		}
		lb = b.AddComponent<LaserButton>();
		lb.player = gc.playerpos; lb.sm = gc.sm; lb.hai = hai;
		lb.audioplayer = Audio(b);
		lb.spritee = b.AddComponent<SpriteRenderer>();
		lb.sprites = new[] { new Sprite(), new Sprite() };
		lb.laseraudio = Audio(lb.laser = Obj("Laser"));
		lb.zap = Clip("zap");
		lb.on = lb.tut = lb.haivoiceline = true;
		return hai;
	}

	[Fact]
	public void TutorialHaiSaysEachRoomsLinesOnceAndTheWinCompletesIt()
	{
		Host.Reset();
		TutorialHai hai = Tutorial(out _);
		GameController gc = hai.gc;
		for (int i = 0; i < 8; i++)
		{
			Go(gc, -100 - 20 * i, 0);
			Assert.Same(hai.voicelines[i], hai.audioplayer.clip);
			Assert.Equal(new Vector3(-100 - 20 * i, 0, 10), hai.GetComponent<NavMeshAgent>().destination);
		}
		Assert.Equal("<color=#FFFF00>Alright, so obviously the goal is to collect all of the pages.</color>", Sub(gc));
		// The first room again: its line is not repeated, so the clip stays the last one said.
		Go(gc, -100, 0);
		Assert.Same(hai.voicelines[7], hai.audioplayer.clip);
		gc.CollectMeme(); // the page: Hai gets mad, run back to the exit
		Go(gc, 8, 204, 2);
		Assert.True(gc.results.activeSelf);
		Assert.Equal(1, PlayerPrefs.GetInt("tutorialcompleted"));
		Assert.Empty(Host.exceptions);
	}

	// crackers in hand get their line only after line 6; the laser button toggles the laser, Hai speaks once
	[Fact]
	public void TutorialCrackersAfterLineSixAndTheLaserButtonGetHaisExtraLines()
	{
		Host.Reset();
		TutorialHai hai = Tutorial(out LaserButton lb);
		GameController gc = hai.gc;
		gc.inv.Collect(2);
		Host.Frame();
		Assert.Null(hai.audioplayer.clip);
		// x -220 is room 6 (-100 - 20 × 6).
		Go(gc, -220, 0);
		Assert.Same(hai.extralines[0], hai.audioplayer.clip);
		Assert.Contains("eating a cracker", Sub(gc));
		// The button at z 4 is 4 m ahead of this spot.
		Go(gc, 0, 0);
		for (int i = 0; i < 2; i++)
		{
			Host.Click(0);
			Host.Run(0.3f);
			Assert.Equal(i == 1, lb.laser.activeSelf);
			Assert.Same(i == 0 ? hai.extralines[1] : null, hai.audioplayer.clip);
			// Cleared so the next pass sees only a newly set clip.
			hai.audioplayer.clip = null;
		}
		Assert.Equal(2, lb.laseraudio.oneShots.Count);
		Assert.Empty(Host.exceptions);
	}
}
