/*
 * Checks the debug menu of the story school, a minigame lobby built by hand, and the scripts that
 * animate looks, lights and screen effects. Go, Add, Many, Sound and Spr make objects, components,
 * fresh instance arrays, audio sources with clips, and sprite renderers. Menu builds the school
 * with the debug pref set. Games wires a lobby into a school run, and Mouth and Beat build a
 * lip-synced sprite and a lighting beat. Time is moved with Host frames and runs, and the checks
 * read the resulting active states, texts, sprites, render settings and Host flags.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Xunit;

// The debug menu (the story school holds it), the minigames and the looks; what their scenes hold is built here.
public class DebugMinigameLookTests
{
	static GameObject Go(string n, GameObject parent = null, bool on = true)
	{
		var g = new GameObject(n);
		if (parent != null) g.transform.SetParent(parent.transform);
		// The active state is set after parenting, so an object made off stays off whatever its
		// parent does.
		g.SetActive(on);
		return g;
	}

	static T Add<T>(string n, GameObject parent = null, bool on = true) where T : Component, new() { return Go(n, parent, on).AddComponent<T>(); }

	/// <summary>
	/// Each element is a distinct new instance, so checks using Same or IndexOf can tell which one
	/// a script picked.
	/// </summary>
	static T[] Many<T>(int n) where T : new() { return Enumerable.Range(0, n).Select(i => new T()).ToArray(); }

	static AudioSource Sound(Component c, float secs, float[] samples = null)
	{
		var a = c.gameObject.AddComponent<AudioSource>();
		// A clip secs long; the samples, when given, are what the clip plays, as Mouth uses for a
		// constant loudness.
		a.clip = new AudioClip("clip", secs, samples);
		return a;
	}

	static SpriteRenderer Spr(Component c) { return c.gameObject.AddComponent<SpriteRenderer>(); }

	/// <summary>
	/// Holds the key for exactly one frame, then releases it.
	/// </summary>
	static void Press(KeyCode k) { Host.HoldKey(k); Host.Frame(); Host.ReleaseKey(k); }

	// the story school with its hidden debug menu
	static DebugMenuScript Menu(int unlocked)
	{
		// The pref is set before Build; with 0 the menu stays locked and Tab does nothing.
		PlayerPrefs.SetInt("DebugMenuActive", unlocked);
		return SchoolScene.Build().d;
	}

	[Fact]
	public void TabOpensAndClosesTheDebugMenu()
	{
		Host.Reset();
		var gc = Menu(1).gc;
		Press(KeyCode.Tab);
		Assert.True(gc.debugmenuobj.activeSelf);
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(CursorLockMode.None, Cursor.lockState);
		// Escape while the menu is open must not bring up the pause menu.
		Press(KeyCode.Escape);
		Assert.False(gc.pausemenu.activeSelf);
		Press(KeyCode.Tab);
		Assert.False(gc.debugmenuobj.activeSelf);
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
		Assert.Empty(Host.exceptions);
	}

	[Theory, InlineData(0), InlineData(1)]
	public void TabIsIgnoredWhenLockedOrPaused(int unlocked)
	{
		Host.Reset();
		var gc = Menu(unlocked).gc;
		// With the menu unlocked, the game is paused first, so the same Tab check covers both the
		// locked and the paused case.
		if (unlocked == 1) Press(KeyCode.Escape);
		Press(KeyCode.Tab);
		Assert.False(gc.debugmenuobj.activeSelf);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void PlayerToolsItemsNoclipSpeedStaminaInvincibilityAndAngryKon()
	{
		Host.Reset();
		var d = Menu(1);
		var gc = d.gc;
		var ps = d.ps;
		Host.Frame();
		foreach (string id in new[] { "0", "17", "2" }) { d.item.text = id; d.GiveItem(); }
		// Of ids 0, 17 and 2, only 2 ends up in the inventory, in slot index 1.
		Assert.Equal(new[] { 0, 2, 0, 0, 0 }, gc.inv.item);
		foreach (bool on in new[] { true, false })
		{
			// With infinite items on, using the item leaves Crackers showing; with it off, the use
			// empties the slot.
			d.infitemstoggle.isOn = on;
			d.InfItem();
			Host.Click(1);
			Host.Frame();
			Assert.Equal(on ? "Crackers" : "Nothing", gc.inv.text.text);
		}
		foreach (int i in new[] { 1, 1, 2, 3, 3, 4, 5, 6, 6, 7, 8, 8 }) d.ChangePlayerStamina(i);
		// The twelve stamina calls in this order are expected to leave stamina 230, max 75 and
		// rate 5.
		Assert.Equal(new[] { 230f, 75, 5 }, new[] { ps.stamina, ps.maxstamina, ps.staminarate });
		var wall = Add<BoxCollider>("Wall");
		wall.transform.position = new Vector3(0, 0, 5);
		wall.size = new Vector3(20, 10, 1);
		gc.Characters.SetActive(true);
		// Only Kon is left on among the other characters, and Hai is put on the player's starting
		// point.
		foreach (GameObject o in gc.othercharacters) o.SetActive(o == gc.kon.gameObject);
		gc.haiobj.transform.position = Vector3.zero;
		d.invincible.isOn = d.konangry.isOn = d.noclip.isOn = true;
		d.Invincibility(); d.KonAngry(); d.Noclip(); d.ChangePlayerSpeed(10);
		Host.SetAxis("Forward", 1);
		Host.Run(1);
		// With noclip and speed 10 the player passes through the wall at z 5 to about z 22, and
		// invincibility lets the run go on although Hai's ui is shown.
		Assert.Equal(22, gc.playerpos.position.z, 0);
		Assert.True(gc.hai.ui.activeSelf);
		d.noclip.isOn = false;
		d.Noclip();
		Host.SetAxis("Forward", -1);
		Host.Run(1);
		// Without noclip, walking back stops at the wall's far face, between z 5.5 and 7, and the
		// angry Kon heads for the player.
		Assert.InRange(gc.playerpos.position.z, 5.5f, 7);
		Assert.Equal(gc.playerpos.position, gc.kon.GetComponent<NavMeshAgent>().destination);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void WorldToolsColourSpeedsClonesSpawnsAndHioHealth()
	{
		Host.Reset();
		var d = Menu(1);
		var glitch = Go("Glitch");
		glitch.tag = "Glitch";
		// The only extra character is a prefab tagged Glitch, so SpawnCharacter(0) can be found by
		// tag.
		d.extracharacters = new[] { Host.MakePrefab(glitch) };
		var bar = Add<Slider>("Hio", null, false);
		d.hio = bar.gameObject.AddComponent<HioBossAi>();
		d.hio.hpbar = bar;
		bar.value = bar.maxValue = 16;
		d.ChangeBGColor(2);
		Assert.Equal(new Color32(0, 156, 255, 114), (Color32)d.bg.color);
		d.AddCharacterSpeed(2); d.AddCharacterSpeed(2); d.RemoveCharacterSpeed(2);
		// Two additions of 2 and one removal of 2 are expected to leave Ben at speed 35.
		Assert.Equal(35, d.gc.ben.speed);
		d.CloneCharacter(0); d.CloneCharacter(0); d.SpawnCharacter(0);
		Host.Frame();
		// The two clones are tagged NpcClone; the spawned Glitch is not one of them and appears at
		// (5, 3, 5).
		Assert.Equal(2, GameObject.FindGameObjectsWithTag("NpcClone").Length);
		Assert.Equal(new Vector3(5, 3, 5), GameObject.FindGameObjectsWithTag("Glitch")[0].transform.position);
		d.DeleteClones(0);
		Host.Frame();
		Assert.Empty(GameObject.FindGameObjectsWithTag("NpcClone"));
		d.AddHioHealth(10); d.AddHioHealth(10); // the second would pass 32
		// The first addition takes 16 to 26 for both value and max.
		Assert.Equal(new[] { 26f, 26 }, new[] { bar.value, bar.maxValue });
		Assert.Empty(Host.exceptions);
	}

	// a minigame lobby in a school run: an icon for game 3, four games that start at their gates
	static MiniigameController Games(GameController gc)
	{
		// The lobby only works in minigame mode, which is set on the school's controller first.
		gc.minigamemode = true;
		var mc = Add<MiniigameController>("Minigames");
		mc.gc = gc; mc.playerpos = gc.playerpos;
		var ui = mc.minigameui = Go("MinigameUI", null, false);
		mc.textt = new[] { Add<TMP_Text>("Name", ui), Add<TMP_Text>("Desc", ui) };
		mc.bg = ui.AddComponent<Image>();
		mc.countdown = Add<TMP_Text>("Countdown");
		mc.timer = Add<TMP_Text>("Timer");
		// One Animator serves as both the win text and the lose animation, so both triggers land
		// in one list.
		mc.wontext = mc.lose = ui.AddComponent<Animator>();
		mc.music = new[] { Sound(mc, 2), Sound(mc, 60), Sound(mc, 5) };
		mc.gates = Enumerable.Range(0, 4).Select(i => Go("Gate")).ToArray();
		mc.npcs = Enumerable.Range(0, 4).Select(i => Go("Npcs", null, false)).ToArray();
		mc.spawnpositions = mc.npcspawns = mc.gates.Select(g => g.transform).ToArray();
		// Gate i stands at x = -100 * i, so gate 0 is at the origin and gate 1 at x -100.
		for (int i = 0; i < 4; i++) mc.gates[i].transform.position = new Vector3(-100 * i, 0, 0);
		// All five NPC agents sit under group 1, the group the hiding game turns on.
		mc.npcagents = Enumerable.Range(0, 5).Select(i => Add<NavMeshAgent>("Npc", mc.npcs[1])).ToArray();
		var fc = Add<FindbladloCharacter>("Findbladlo");
		fc.gameObject.AddComponent<BoxCollider>().size = new Vector3(2, 10, 2);
		fc.agent = fc.gameObject.AddComponent<NavMeshAgent>();
		fc.spritee = Spr(fc);
		fc.brimetra = new Sprite(); fc.player = gc.playerpos; fc.mc = mc;
		// The configured Findbladlo becomes a prefab that the game copies for its crowd.
		mc.findbladlo = Host.MakePrefab(fc.gameObject);
		var mi = Add<MinigameIcon>("Icon");
		mi.gameObject.tag = "MinigameIcon";
		mi.transform.position = new Vector3(0, 0, 5);
		mi.gameObject.AddComponent<BoxCollider>();
		// An icon 5 m ahead, tagged MinigameIcon, for game 3 under the given name.
		mi.player = gc.playerpos; mi.mc = mc; mi.game = 3; mi.namee = "Find Brimetra";
		return mc;
	}

	[Fact]
	public void IconShowsAGameThatCountsDownAndEndsOnBrimetra()
	{
		Host.Reset();
		var gc = SchoolScene.Build();
		var mc = Games(gc);
		Host.Frame();
		Host.Click(0);
		Host.Frame();
		Assert.Equal("Find Brimetra", mc.textt[0].text);
		Assert.True(mc.minigameui.activeSelf);
		Assert.Equal(0, Time.timeScale);
		mc.HideUI();
		Assert.False(mc.minigameui.activeSelf);
		mc.Play();
		var seen = new List<string> { mc.countdown.text };
		for (int i = 0; i < 80; i++) { Host.Frame(); seen.Add(mc.countdown.text); }
		// Over 80 frames the countdown reads 3, 2, 1, GO! and then empty, in that order.
		Assert.Equal(new[] { "3", "2", "1", "GO!", "" }, seen.Distinct());
		Assert.False(mc.gates[3].activeSelf);
		Host.Run(1);
		Assert.Equal("00:01", mc.timer.text);
		var her = Object.FindObjectsOfType<FindbladloCharacter>().Single(c => c.name == "brimetra");
		// Each try puts the player 3 m in front of her and clicks, until started turns false or 20
		// tries are used.
		for (int i = 0; i < 20 && mc.started; i++) // click at her until no one is in the way
		{
			gc.playerpos.position = her.transform.position - new Vector3(0, 0, 3);
			Host.Click(0);
			Host.Frame();
		}
		Host.Run(1); // found before the crowd is all out: no more come
		Assert.Empty(Object.FindObjectsOfType<FindbladloCharacter>());
		Assert.Contains("fadeout", mc.wontext.triggers);
		Assert.True(mc.gates[3].activeSelf);
		// The game ends with no characters left, the fadeout trigger set, gate 3 back on and the
		// player at gate 0 at the origin.
		Assert.Equal(Vector3.zero, gc.playerpos.position);
		mc.Play();
		Host.Run(6); // a character a frame, past the countdown, with her among them
		// Run without a find, the crowd is expected to hold 280 characters, exactly one of them
		// named brimetra.
		Assert.Equal(280, Object.FindObjectsOfType<FindbladloCharacter>().Length);
		Assert.Single(Object.FindObjectsOfType<FindbladloCharacter>(), c => c.name == "brimetra");
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void HidingGameKeepsThePlayerInvisibleUntilCaught()
	{
		Host.Reset();
		var gc = SchoolScene.Build();
		var mc = Games(gc);
		mc.ShowUI("Hide", "", new Color32(0, 0, 0, 255), 1);
		mc.Play();
		Host.Run(5);
		Assert.True(gc.ps.sparkles.activeSelf && mc.npcs[1].activeSelf);
		mc.Stop();
		Assert.False(gc.ps.sparkles.activeSelf || mc.npcs[1].activeSelf);
		Assert.Contains("scary", mc.lose.triggers);
		// After Stop every agent is back at gate 1, x -100.
		Assert.All(mc.npcagents, a => Assert.Equal(new Vector3(-100, 0, 0), a.transform.position));
		Assert.Empty(Host.exceptions);
	}

	static Lipsync Mouth(float level, Sprite[] sprites)
	{
		var l = Add<Lipsync>("Mouth");
		Spr(l);
		l.useSprites = true; l.syncedSprites = sprites; l.syncedAltSprites = Many<Sprite>(5);
		(l.audioDevice = Sound(l, 1, Enumerable.Repeat(level, 44100).ToArray())).Play();
		return l;
	}

	static Sprite Shown(Component c) { return c.GetComponent<SpriteRenderer>().sprite; }

	[Fact]
	public void VoicesMoveMouthsAndTheTvCutsToHai()
	{
		Host.Reset();
		Sprite[] s = Many<Sprite>(5), hat = Many<Sprite>(5);
		Lipsync mid = Mouth(0.04f, s), quiet = Mouth(0.003f, s), happy = Mouth(0.1f, new Sprite[5]), angry = Mouth(0.1f, s);
		var p = Add<PropellerHatThing>("Propeller");
		p.happy = happy; p.angry = angry; p.happypropeller = hat; p.unsatisfiedpropeller = Many<Sprite>(5);
		var tv = Add<TvScript>("Tv"); // down, its line playing
		tv.anim = tv.gameObject.AddComponent<Animator>();
		tv.hai = Go("TvHai", null, false); tv.tvstatic = Go("Static", null, false);
		(tv.audioplayer = Sound(tv, 1)).Play();
		tv.down = true;
		Host.Frame();
		// Loudness picks the mouth sprite: 0.04 gives index 2 and 0.003 gives index 0. The happy
		// mouth has only null sprites and shows the happy propeller's fifth frame, while the angry
		// mouth shows its fifth alt sprite.
		Assert.Equal(new[] { s[2], s[0], hat[4], angry.syncedAltSprites[4] }, new[] { Shown(mid), Shown(quiet), Shown(happy), Shown(angry) });
		// At first the lowered TV shows static; half a second later it shows Hai, and after its
		// one-second line it hides Hai and sets the up trigger.
		Assert.True(tv.tvstatic.activeSelf && !tv.hai.activeSelf);
		Host.Run(0.5f);
		Assert.True(tv.hai.activeSelf && !tv.tvstatic.activeSelf);
		Host.Run(1.1f);
		Assert.False(tv.hai.activeSelf);
		Assert.Contains("up", tv.anim.triggers);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void HeadsTurnBillboardsFaceAndRandomLooksPick()
	{
		Host.Reset();
		// With this player name the head is expected to show bladlohead.
		PlayerPrefs.SetString("PlayerName", "Brimetra");
		var h = Add<HaiHead>("HaiHead");
		h.yeah = h.transform; h.gofaster = true; h.bladlohead = new Sprite(); h.render = Spr(h);
		var b = Add<RotatingBillboard>("Billboard");
		b.render = Spr(b); b.sprites = Many<Sprite>(8);
		(b.cam = Go("Cam").transform).position = new Vector3(-10, 0, 0);
		var m = Add<MaterialRandomiser>("Cube");
		m.front = Add<MeshRenderer>("Front"); m.left = Add<MeshRenderer>("Left"); m.right = Add<MeshRenderer>("Right");
		m.colors = Many<Material>(3); m.sidecolors = Many<Material>(3); m.max = 3;
		var r = Add<RandomSpriteScript>("Npc");
		r.ok = Spr(r); r.okfrozen = Add<SpriteRenderer>("Frozen"); r.hasfrozensprite = true; r.r = Many<Sprite>(4);
		var sp = Add<RandomObjectSpawner>("Room");
		sp.gameObject.AddComponent<BoxCollider>().isTrigger = true;
		sp.objectsparent = Go("Props").transform; sp.objects = new List<Transform>();
		for (int i = 0; i < 8; i++) Go("Prop", sp.objectsparent.gameObject);
		Host.Run(1);
		float y = h.transform.eulerAngles.y;
		// The head's yaw is expected between 5 and 35 degrees to either side of zero.
		Assert.InRange(System.Math.Min(y, 360 - y), 5, 35);
		Assert.Same(h.bladlohead, h.render.sprite);
		// With the camera at x -10, the billboard is expected to show sprite index 2 of its 8.
		Assert.Same(b.sprites[2], b.render.sprite);
		int k = System.Array.IndexOf(m.colors, m.front.material);
		// Both side faces get the side material that matches the index picked for the front.
		Assert.Equal(new[] { m.sidecolors[k], m.sidecolors[k] }, new[] { m.left.material, m.right.material });
		Assert.Contains(r.ok.sprite, r.r);
		Assert.Same(r.ok.sprite, r.okfrozen.sprite);
		System.Func<string> props = () => string.Concat(sp.objects.Select(t => t.gameObject.activeSelf ? 1 : 0));
		string before = props();
		// A Player-tagged controller at the origin lands inside the room's trigger, which changes
		// which props are on.
		Add<CharacterController>("Player").gameObject.tag = "Player"; // in the room
		Host.Frame();
		Assert.NotEqual(before, props());
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void LampsWarmUpHideAndBreakAndDaysTurn()
	{
		Host.Reset();
		var day = Add<DayNightCycle>("DayNight");
		day.lighting = Enumerable.Range(0, 5).Select(i => new Color32((byte)(50 * i), 0, 0, 255)).ToArray();
		day.skyboxes = Many<Material>(5);
		day.bellsound = Sound(day, 3);
		day.music = new[] { Sound(day, 60), Sound(day, 60) };
		Light npclight = Add<Light>("NpcLight");
		day.characterlights = new[] { npclight };
		npclight.enabled = false;
		var lamp = Add<LightScript>("Lamp");
		lamp.gc = Add<GameController>("GameController", null, false);
		lamp.player = Go("Player").transform;
		lamp.actuallight = (lamp.lighty = Go("Bulb", lamp.gameObject)).AddComponent<Light>();
		Host.Run(1);
		// After a second the lamp's range is expected to be 15, to one decimal.
		Assert.Equal(15, lamp.actuallight.range, 1);
		lamp.player.position = new Vector3(0, 0, 200);
		Host.Frame();
		Assert.False(lamp.lighty.activeSelf);
		// With exits at 1 the lamp is expected to be destroyed within 5.1 s.
		lamp.gc.exits = 1;
		Host.Run(5.1f);
		Assert.True(lamp == null);
		Host.frameTime = 0.25f;
		Host.Run(175); // night at 180 s
		Assert.True(npclight.enabled && day.bellsound.isPlaying);
		// At night the first music track is silent and the second plays at 0.6.
		Assert.Equal(new[] { 0, 0.6f }, day.music.Select(a => a.volume));
		Host.Run(240); // late night at 300 s, day again at 420 s
		Assert.False(npclight.enabled);
		Assert.Same(day.skyboxes[1], RenderSettings.skybox);
		Assert.Equal(day.lighting[1], (Color32)RenderSettings.ambientLight);
		Assert.Empty(Host.exceptions);
	}

	static CrazyScript Beat()
	{
		var c = Add<CrazyScript>("Beat");
		c.changelightingcolor = true; c.length = 4;
		c.plrcam = Add<Camera>("Cam");
		// The beat colours all have alpha 0, as the ambient light they are compared with does.
		c.colors = new[] { new Color32(0, 0, 255, 0), new Color32(0, 255, 0, 0), new Color32(255, 255, 0, 0), new Color32(255, 255, 255, 0) };
		return c;
	}

	[Fact]
	public void BeatsFlashOnlyWithTheSettingAndScreenEffectsComeAndGo()
	{
		Host.Reset();
		Beat();
		var sig = Add<SIGMASCRIPT>("Sigmas");
		sig.sound = Sound(sig, 1); sig.sigmas = Many<Sprite>(7); sig.thingy = Go("Spot").transform;
		(sig.sigema = Go("Sigma", null, false)).AddComponent<Image>();
		var w = Add<WarnThenAppear>("Laser");
		w.delay = 1; w.warning = Go("Warning", w.gameObject); w.damage = Go("Damage", w.gameObject, false);
		(Add<WAFFLE>("Waffle").ok = Sound(sig, 3)).playOnAwake = true;
		Host.Run(1.1f);
		Assert.True(w.damage.activeSelf && !w.warning.activeSelf);
		Vector3 size = w.damage.transform.localScale;
		Assert.True(size.x == 1 && size.y < 1); // shrinks in y and z
		Host.Run(1);
		Assert.True(w == null);
		// The sigma image is expected under the SIGMASCRIPT object, showing one of its sprites,
		// with one sound played.
		var img = Object.FindObjectOfType<Image>();
		Assert.Same(sig.transform, img.transform.parent);
		Assert.Contains(img.sprite, sig.sigmas);
		Assert.Single(sig.sound.oneShots);
		Assert.False(Host.quit);
		Host.Run(1);
		Assert.True(Host.quit);
		Host.Run(11); // red from 12 s on, beats but no flashing
		Assert.Equal(new Color32(255, 0, 0, 0), (Color32)RenderSettings.ambientLight);
		PlayerPrefs.SetInt("flashinglights", 1);
		var c = Beat();
		// With flashing lights on and no start delay, the new beat sets the ambient light to one
		// of its colours at once and to another within 0.4 s.
		c.startdelay = 0;
		Host.Run(0.1f);
		var a = (Color32)RenderSettings.ambientLight;
		Assert.Contains(a, c.colors);
		Host.Run(0.4f);
		Assert.NotEqual(a, (Color32)RenderSettings.ambientLight);
		Host.Run(10); // a repeat of the last colour wraps to the first
		Assert.Empty(Host.exceptions);
	}
}
