// The story-mode school (build index 2) as its Unity scene holds it: the objects, components and the fields the editor
// sets. A hall along +z without floor or walls: the player starts at the origin facing +z, StartGameOnEnter a few
// metres ahead, pages down the hall, the characters (hidden until Hai gets mad) further on, exits at both ends.
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

/// <summary>
/// Builds the school scene entirely in code and returns its GameController; Program registers Build
/// as the builder for scene 2. Build creates each GameObject, attaches the game's components and
/// wires their fields to one another and to the one controller, section by section. The private
/// helpers each make one kind of piece: a positioned object, a box collider, a sprite child, a
/// text, a talking Animator and Lipsync pair, an audio source, a projectile template, and named
/// clips and sprites. Objects that many components share are created once and handed around by
/// reference: the wander points, player transform, camera, HUD, SubtitleManager, inventory and
/// jumpscare camera. As a result, later sections depend on earlier ones having run. Templates go
/// through Host.MakePrefab, and pieces that start hidden are made inactive through Obj's active
/// flag.
/// </summary>
public static class SchoolScene
{
	/// <summary>
	/// The order of sections matters because later ones read fields that earlier ones set. Examples
	/// are gc.bananas.peel before inv.peel, hai.jumpscarecam before Clocko and the rollerskates
	/// Bombler, Ben's BenAi before the cube randomizer, and win.normalsky before the debug menu.
	/// </summary>
	public static GameController Build()
	{
		Transform[] points = new Transform[5];
		// Five wander points zigzag down the hall 40 apart: i=0 gives (-6, 20), i=1 gives (6, 60)
		// and i=4 gives (-6, 180). The banana spawner, the teleporter and most characters share
		// this one array, so changing it moves all of them.
		for (int i = 0; i < 5; i++) points[i] = Obj("WanderPoint", null, i % 2 == 0 ? -6 : 6, 20 + 40 * i).transform;

		GameObject gco = Obj("GameController");
		GameController gc = gco.AddComponent<GameController>();
		// Matches the build index under which Program registers this builder.
		gc.currentscene = 2;
		// Agrees with the four pages placed below and with the Pages text starting at 0/4.
		gc.maxmemes = 4;
		gc.audioplayer = Audio(gco);
		gc.music = new AudioSource[8]; // friendly, school, finale hall, escape, lap 2, endless, endless drums, trial
		// Each track is its own looping AudioSource, and all eight sit on the controller object.
		for (int i = 0; i < 8; i++) { gc.music[i] = Audio(gco, Clip("music" + i, 60)); gc.music[i].loop = true; }
		// Only the first track is marked to start by itself.
		gc.music[0].playOnAwake = true;
		// Seven colours; the glitched item later takes the first two.
		gc.charactercolors = new Color32[] { new Color32(255, 255, 0, 255), new Color32(255, 120, 200, 255), new Color32(120, 200, 255, 255), new Color32(80, 200, 80, 255), new Color32(255, 150, 50, 255), new Color32(200, 80, 80, 255), new Color32(170, 90, 255, 255) };
		gc.welcomelines = new AudioClip[] { Clip("welcome0", 8.5f), Clip("welcome1", 6), Clip("welcome2", 4.7f) };
		gc.getmad = new AudioClip[] { Clip("getmad0", 7.2f), Clip("getmad1", 2) };
		gc.hesangry = Clip("leave", 1.2f);
		gc.allmemes = Clip("allpages", 9.6f);
		gc.exit1 = Clip("exit1", 12.9f);
		gc.ring = Clip("ring", 3);
		gc.angrysky = new Material();
		gc.corruptedsky = new Material();
		gc.hardmodelighting = Obj("HardModeLighting", null, 0, 0, false);
		gc.endlessstuff = Obj("EndlessStuff", null, 0, 0, false);
		GameObject peel = Obj("BananaPeel");
		peel.tag = "BananaPeel";
		Box(peel, 2, 2, true);
		peel.AddComponent<BananaPeel>();
		gc.bananas = gco.AddComponent<BananaSpawner>();
		// The peel is a 2x2 trigger tagged BananaPeel before it becomes the template, and the
		// inventory later reuses this same template.
		gc.bananas.peel = Host.MakePrefab(peel);
		gc.bananas.spawnpoints = points;

		// HUD
		GameObject hud = Obj("HUD");
		// Program.Print reports a text only when its stripped value differs from what it last
		// printed. A text that starts empty therefore stays silent until set, while "0/4 Pages"
		// prints on the first pass.
		gc.memetext = Text("Pages", hud, "0/4 Pages");
		gc.modetext = Text("Mode", hud, "Regular mode");
		// The assignment inside the call sets gc.pointcounter and parents the points text to it in
		// one step.
		gc.pointstext = Text("Points", gc.pointcounter = Obj("PointCounter", hud));
		Text("Pause", gc.pausemenu = Obj("PauseMenu", hud, 0, 0, false), "PAUSED");
		gc.youhavemereseconds = Obj("YouHaveMereSeconds", hud, 0, 0, false);
		gc.timerparent = Obj("TimerParent", hud, 0, 0, false);
		// The timer text, the clock Animator and the alarm all live under the inactive
		// TimerParent, so they only come into play together once it is activated.
		gc.timer = Text("Timer", gc.timerparent);
		gc.clock = gc.timerparent.AddComponent<Animator>();
		gc.runningoutoftime = Audio(gc.timerparent, Clip("alarm", 10));
		TMP_Text subtitles = Text("Subtitles", hud);
		// The SubtitleManager sits on the subtitle text's own object and is pointed at it. Hai,
		// Kon, Hansy, Clocko and the Trial spawner all get this one instance.
		SubtitleManager sm = gc.sm = subtitles.gameObject.AddComponent<SubtitleManager>();
		sm.subtitletext = subtitles;
		AchievementController ac = gc.ac = hud.AddComponent<AchievementController>();
		ac.popup = Obj("AchievementPopup", hud, 0, 0, false);
		ac.popuptext = Text("Achievement", ac.popup);
		ac.achievementnames = new string[] { "Soda Splash", "Lullaby", "Game Over", "Million Seconds", "Best Buddies", "Escaped", "No Brain", "Having Fun", "Computer Nerd", "Welcome", "Trial", "Deleted" };

		// the player
		GameObject player = Obj("Player");
		player.tag = "Player";
		CharacterController cc = gc.cc = player.AddComponent<CharacterController>();
		// Radius 1 and height 8 match the capsule Npc gives every character, so the player and the
		// characters are sized alike.
		cc.radius = 1;
		cc.height = 8;
		gc.playerpos = player.transform;
		// The camera is a child at the player's origin, so it moves with the controller; the
		// flashlight and the look-back Animator are added to it.
		GameObject camo = Obj("Main Camera", player);
		camo.tag = "MainCamera";
		Camera cam = camo.AddComponent<Camera>();
		PlayerControlScript ps = gc.ps = player.AddComponent<PlayerControlScript>();
		InventoryScript inv = gc.inv = player.AddComponent<InventoryScript>();
		ps.inv = inv;
		ps.mainCameraCamera = cam;
		ps.staminabar = Obj("Stamina", hud).AddComponent<Slider>();
		ps.staminabar.maxValue = 100;
		ps.flashlight = camo.AddComponent<Light>();
		ps.flashlight.enabled = false;
		ps.lookbackanim = camo.AddComponent<Animator>();
		ps.vignette = Obj("Vignette", hud).AddComponent<Animator>();
		ps.sparkles = Obj("Sparkles", player, 0, 0, false);
		ps.blindnessparticles = Obj("Blindness", hud, 0, 0, false);
		inv.selection = Obj("Selection", hud).transform;
		// Five slots: item holds ids, and slots[i] is the transform of items[i]. They are spaced
		// 60 apart, so Slot0 is at x 0 and Slot4 at x 240.
		inv.item = new int[5];
		inv.slots = new Transform[5];
		inv.items = new Image[5];
		for (int i = 0; i < 5; i++) inv.slots[i] = (inv.items[i] = Obj("Slot" + i, hud, 60 * i).AddComponent<Image>()).transform;
		// itemnames, itemsprites and itemsfx are parallel arrays 17 long, indexed by item id. For
		// example, id 2 is Crackers, with itemsprites[2] and the clip item2.
		inv.itemnames = new string[] { "Nothing", "Coin", "Crackers", "Soda", "Rock", "Tape", "Lock", "Freeze Ray", "Buddy", "Teleporter", "Speed Snack", "Smoke Bomb", "???", "L", "Boing", "Immovability", "Banana Peel" };
		inv.itemsprites = Sprites(17);
		inv.itemsfx = Clips("item", 17);
		inv.text = Text("Item", hud, "Nothing");
		inv.audioplayer = Audio(player);
		inv.collectsfx = Clip("collect", 0.5f);
		inv.teleportsfx = Audio(player);
		inv.tpsounds = new AudioClip[] { Clip("tp0", 2), Clip("tp1", 1) };
		// Teleports use the same five wander points.
		inv.teleportspawns = points;
		inv.tpparticles = Obj("TeleportParticles", player, 0, 0, false);
		inv.confetti = Obj("Confetti", player, 0, 0, false);
		inv.partypopper = Clip("partyhorn", 1);
		inv.playercamera = camo.transform;
		inv.player = player.transform;
		inv.cc = cc;
		inv.playerscript = ps;
		inv.ac = ac;
		inv.gc = gc;
		inv.rulebreak = new bool[6]; // soda, -, faculty, running, leaving detention, horse
		StatusEffectController sec = inv.sec = hud.AddComponent<StatusEffectController>();
		sec.visualisers = new EffectVisualizer[6];
		Transform[] bar = { Obj("EffectDown", hud).transform, Obj("EffectUp", hud).transform };
		// Only EffectDown is moved, to y -100, the row the visualisers are placed on; EffectUp
		// stays at the HUD origin.
		bar[0].localPosition = new Vector3(0, -100, 0);
		for (int i = 0; i < 6; i++)
		{
			GameObject e = Obj("Effect" + i, hud);
			// Visualiser i starts at x 100*i on that row: Effect0 at 0, Effect5 at 500.
			e.transform.localPosition = new Vector3(100 * i, -100, 0);
			EffectVisualizer v = sec.visualisers[i] = e.AddComponent<EffectVisualizer>();
			v.slide = e.AddComponent<Slider>();
			v.graphic = new Image[] { e.AddComponent<Image>(), Obj("Icon", e).AddComponent<Image>() };
			// Each visualiser gets its own seven new sprites, because Sprites creates fresh
			// instances on every call.
			v.graphics = Sprites(7);
			v.sliderthing = new Image[] { Obj("Fill", e).AddComponent<Image>(), Obj("Handle", e).AddComponent<Image>() };
			// All six share the one two-element positions array.
			v.positions = bar;
		}

		// the items' prefabs; hard mode swaps in the nerfed ones (half as fast)
		inv.sodasplash = Shot("SodaSplash", "PushProjectile", 2, 50);
		inv.rockthrow = Shot("Rock", "BreakWindows", 2, 50);
		inv.freezeray = Shot("FreezeRay", "Freeze", 20, 50);
		gc.nerfeditems = new GameObject[] { Shot("NerfedSodaSplash", "PushProjectile", 2, 25), Shot("NerfedRock", "BreakWindows", 2, 25), Shot("NerfedFreezeRay", "Freeze", 20, 25) };
		// Buddy is a speed-10 Npc built at the origin. The tag set next replaces the Npc tag that
		// Npc gave it, and it is made inactive before MakePrefab.
		GameObject buddy = inv.myblob = Npc("Buddy", null, 0, 0, 10).gameObject;
		buddy.tag = "Buddy";
		buddy.SetActive(false);
		buddy.AddComponent<WanderingAi>().wanderpoints = points;
		Host.MakePrefab(buddy);
		GameObject smoke = Obj("Smoke");
		// inv.smoke is the root's solid 10x10 box. The child Cloud is a trigger of the same size,
		// and its SmokeScript points back at the root.
		inv.smoke = Box(smoke, 10, 10, false);
		Box(Obj("Cloud", smoke), 10, 10, true).gameObject.AddComponent<SmokeScript>().parent = smoke;
		Host.MakePrefab(smoke);
		// Shares the banana spawner's template instead of building a second one.
		inv.peel = gc.bananas.peel;

		// before the start: Hai welcomes the player; later he gets angry there
		GameObject happy = gc.happyhai = Obj("HappyHai", null, 6, 14);
		// Hai's voice source starts with the first welcome line.
		gc.happyhaiaudio = Audio(happy, gc.welcomelines[0]);
		gc.happyhaitalk = Talk(happy, gc.happyhaiaudio);
		// Talk added the Animator to happy on the line above, so GetComponent finds it; placing
		// this before Talk would return null.
		gc.happyhaianim = happy.GetComponent<Animator>();
		// A 20x2 trigger at z 8 covers x -10..10 and z 7..9. The player, starting at the origin,
		// crosses it within a few steps forward.
		gc.starttrigger = Box(Obj("StartGameOnEnter", null, 0, 8), 20, 2, true).gameObject;
		gc.starttrigger.AddComponent<StartGameOnEnter>().gc = gc;
		// Starts inactive. Its 20x70 box centred at z 45 spans z 10..80, which covers the pages at
		// z 30 and 60.
		gc.angrytrigger = Box(Obj("AngerHaiTrigger", null, 0, 45, false), 20, 70, true).gameObject;
		gc.angrytrigger.AddComponent<AngerHaiTrigger>().gc = gc;
		// Four spoken lines, paired by index with the four texts on the next line.
		gc.doorlines = Clips("doorline", 4); // the door behind the start speaks until he is scary
		gc.doorlinetexts = new string[] { "Not that way!", "The pages are the other way.", "Hey! Stop that!", "GO. GET. THE PAGES." };
		// This 20x2 trigger at z -8 mirrors the start trigger on the other side of the origin.
		Box(Obj("DoorRequirement", null, 0, -8), 20, 2, true).gameObject.AddComponent<DoorRequirement>().gc = gc;

		// pages and their quiz; a perfect quiz spawns crackers
		GameObject quiz = Quiz();
		// Pages sit at z 30, 60, 90 and 120, each a 2x0.5 trigger tagged Meme. All four share one
		// quiz template and the school track, and each gets its own 25 sprites.
		for (int i = 0; i < 4; i++)
		{
			GameObject p = Obj("Page", null, 0, 30 + 30 * i);
			p.tag = "Meme";
			Box(p, 2, 0.5f, true);
			MemePickupScript m = p.AddComponent<MemePickupScript>();
			m.player = player.transform;
			m.memepos = p.transform;
			m.memes = Sprites(25);
			m.sprite = p.AddComponent<SpriteRenderer>();
			m.gc = gc;
			m.collect = Clip("pagecollect", 1);
			m.schoolmusic = gc.music[1];
			m.quiz = quiz;
			Audio(p, Clip("pagerespawn", 1));
		}
		// Starts inactive at z 32, just past the first page.
		GameObject bonus = gc.bonusitem = Obj("BonusItem", null, 0, 32, false);
		bonus.tag = "ItemPickup";
		Box(bonus, 2, 2, true);
		PickupScript pick = bonus.AddComponent<PickupScript>();
		pick.player = player.transform;
		pick.inv = inv;
		pick.gc = gc;
		// Id 2 indexes the parallel item arrays (itemnames[2] is Crackers), and the pickup gets
		// the inventory's own itemsprites array.
		pick.id = 2;
		pick.sprite = bonus.AddComponent<SpriteRenderer>();
		pick.itemsprites = inv.itemsprites;

		// the characters, out once Hai is mad
		GameObject chars = gc.Characters = Obj("Characters", null, 0, 0, false);
		// Hai starts at z 180, near the far end, under the inactive Characters parent.
		gc.haiagent = Npc("Hai", chars, 0, 180, 0);
		HaiAi hai = gc.hai = gc.haiagent.gameObject.AddComponent<HaiAi>();
		// haio is the object carrying gc.haiagent; Hai's sprites and sleeping particles become its
		// children.
		GameObject haio = gc.haiobj = hai.gameObject;
		hai.gc = gc;
		hai.sm = sm;
		hai.boingsoundsubtitlecolor = Color.white;
		hai.playerpos = player.transform;
		hai.wanderpoints = points;
		hai.playerscript = ps;
		hai.playercam = cam;
		// This one inactive jumpscare camera and its Camera are also handed to Clocko and the
		// rollerskates Bombler, so this line must run before theirs.
		hai.jumpscarecam = Obj("JumpscareCam", null, 0, 0, false);
		hai.scarycam = hai.jumpscarecam.AddComponent<Camera>();
		hai.ui = hud;
		hai.speed = 60;
		hai.boingdelay = 2;
		hai.delayrate = 0.01f;
		hai.boingplayer = Audio(haio);
		hai.boings = Clips("boing", 4);
		hai.jumpscares = Clips("jumpscare", 6);
		// Each Spr call makes a child with a SpriteRenderer. Only the normal sprite starts active.
		hai.normalsprite = Spr("Normal", haio, true);
		hai.frozensprite = Spr("Frozen", haio, false);
		hai.sleepingsprite = Spr("Sleeping", haio, false);
		hai.sleepingparticles = Obj("SleepingParticles", haio, 0, 0, false);
		inv.hai = hai;
		inv.characters = chars;

		NavMeshAgent konagent = Npc("Kon", chars, -6, 100, 20);
		GameObject kono = konagent.gameObject;
		KonAi kon = gc.kon = kono.AddComponent<KonAi>();
		// The barrier, both detention spawns and the chalkboard sit off to the side, at x -25 to
		// -34 around z 20.
		kon.barrier = Box(Obj("DetentionBarrier", null, -25, 20, false), 1, 10, false).gameObject;
		kon.numberlines = Clips("konnumber", 6);
		kon.GROUNDED = Clip("grounded", 1.7f);
		kon.rulebreaklines = new AudioClip[] { Clip("konsaw", 2.1f), Clip("konhere", 2.1f), Clip("konrace", 1.55f), Clip("konhorse", 2.1f) };
		kon.audioplayer = Audio(kono);
		kon.wanderpoints = points;
		kon.playerpos = player.transform;
		kon.cc = cc;
		// Index 0 is the detention spawn and index 1 is Kon's own, 6 apart in z.
		kon.detentionspawns = new Transform[] { Obj("DetentionSpawn", null, -30, 20).transform, Obj("KonDetentionSpawn", null, -30, 26).transform };
		kon.inv = inv;
		kon.ac = ac;
		kon.gc = gc;
		kon.sec = sec;
		kon.sm = sm;
		kon.detentiontext = Text("Chalkboard", Obj("Detention", null, -34, 20), "hello i am bob the chalkboard's brother");
		// Spr added the SpriteRenderer, so GetComponent returns it. happy and normalsprite, and
		// likewise angery and angrysprite, are the same objects held once as a renderer and once
		// as a GameObject.
		kon.happy = Spr("Normal", kono, true).GetComponent<SpriteRenderer>();
		kon.normalsprite = kon.happy.gameObject;
		kon.angery = Spr("Angry", kono, false).GetComponent<SpriteRenderer>();
		kon.angrysprite = kon.angery.gameObject;
		kon.frozensprite = Spr("Frozen", kono, false);
		kon.mytransitiondoulikeit = Obj("DetentionTransition", hud, 0, 0, false);

		gc.ben = Npc("Ben", chars, 6, 110, 30);
		// Ben gets only the player position; the cube randomizer later fetches this BenAi back
		// with GetComponent.
		gc.ben.gameObject.AddComponent<BenAi>().playerpos = player.transform;

		gc.sabri = Npc("Sabri", chars, -6, 130, 40);
		SabriAi troom = gc.troom = gc.sabri.gameObject.AddComponent<SabriAi>();
		troom.audioplayer = Audio(troom.gameObject);
		troom.bang = Clip("bang", 0.8f);
		troom.wanderpoints = points;
		troom.homeposition = Obj("SabriHome", null, -6, 130).transform;
		troom.gc = gc;
		troom.normalsprite = Spr("Normal", troom.gameObject, true);
		troom.frozensprite = Spr("Frozen", troom.gameObject, false);
		troom.sabrisprites = Sprites(2);

		gc.hansy = Npc("Hansy", chars, 6, 140, 30);
		GameObject hanso = gc.hansy.gameObject;
		HansyAi hansy = hanso.AddComponent<HansyAi>();
		hansy.audioplayer = Audio(hanso);
		hansy.idlesprite = Spr("Idle", hanso, true);
		hansy.blockingsprite = Spr("Blocking", hanso, false);
		hansy.wanderingsprite = Spr("Wandering", hanso, false);
		hansy.frozensprite = Spr("Frozen", hanso, false);
		// Holds the renderers of the three non-frozen sprites, in the order of the fields above.
		hansy.othersprites = new SpriteRenderer[] { hansy.idlesprite.GetComponent<SpriteRenderer>(), hansy.blockingsprite.GetComponent<SpriteRenderer>(), hansy.wanderingsprite.GetComponent<SpriteRenderer>() };
		hansy.give = new AudioClip[] { Clip("hansystop", 2), Clip("hansygive", 3) };
		hansy.no = Clip("hansyno", 2.5f);
		hansy.yes = Clip("hansyyes", 2);
		// A solid 20x1 box, inactive and parented to Hansy, so it moves with him.
		hansy.block = Box(Obj("HansyBlock", hanso, 0, 0, false), 20, 1, false).gameObject;
		hansy.playerpos = player.transform;
		hansy.wanderpoints = points;
		hansy.inv = inv;
		hansy.gc = gc;
		hansy.sm = sm;

		NavMeshAgent davidagent = Npc("David", chars, -6, 150, 20);
		DavidAi david = gc.david = davidagent.gameObject.AddComponent<DavidAi>();
		david.audioplayer = Audio(david.gameObject);
		david.fiddling = Clip("fiddling", 3);
		david.locked = Clip("locked", 1);
		david.locklines = new AudioClip[] { Clip("davidline0", 1), Clip("davidline1", 1) };
		// These subtitles pair by index with locklines.
		david.locklinesubtitles = new string[] { "Locked!", "Hehe, no way through." };
		david.playerpos = player.transform;
		david.wanderpoints = points;
		david.gc = gc;
		david.normalsprite = Spr("Normal", david.gameObject, true);
		david.frozensprite = Spr("Frozen", david.gameObject, false);
		david.anims = david.gameObject.AddComponent<Animator>();

		NavMeshAgent purplyagent = Npc("Purply", chars, 6, 160, 20);
		PurplyAi purply = gc.purply = purplyagent.gameObject.AddComponent<PurplyAi>();
		purply.playerpos = player.transform;
		purply.wanderpoints = points;
		purply.audioplayer = Audio(purply.gameObject);
		purply.angrylines = new AudioClip[] { Clip("purply0", 1), Clip("purply1", 1) };
		purply.scream = Clip("scream", 3);
		// Purply swaps between two sprites on a renderer on its own object, unlike the others,
		// which toggle child sprite objects.
		purply.spritee = purply.gameObject.AddComponent<SpriteRenderer>();
		purply.sprites = Sprites(2);
		purply.frozensprite = Spr("Frozen", purply.gameObject, false);
		purply.cc = cc;
		purply.ps = ps;
		purply.gc = gc;

		NavMeshAgent bglomb = Npc("Bglomb", chars, 0, 170, 20);
		BglombAi bg = bglomb.gameObject.AddComponent<BglombAi>();
		bg.playerpos = player.transform;
		bg.wanderpoints = points;

		// agents holds four agents. othercharacters holds each character except Hai, seven in all.
		// purply.characters holds the seven agents other than Purply's own, with Hai first.
		gc.agents = new NavMeshAgent[] { konagent, gc.hansy, davidagent, bglomb };
		gc.othercharacters = new GameObject[] { kono, gc.ben.gameObject, gc.sabri.gameObject, hanso, david.gameObject, purply.gameObject, bglomb.gameObject };
		purply.characters = new NavMeshAgent[] { gc.haiagent, konagent, gc.ben, gc.sabri, gc.hansy, davidagent, bglomb };

		// out after the first exit; Clock'o out when the time runs out in timed mode
		gc.bombler = Npc("Bombler", null, 0, 200, 15).gameObject;
		gc.bombler.SetActive(false);
		gc.bom = gc.bombler.AddComponent<BomblerAi>();
		gc.bom.playerpos = player.transform;
		// Clocko is placed mid-hall at z 100, at speed 40, and also outside Characters.
		gc.clocko = Npc("Clocko", null, 0, 100, 40).gameObject;
		gc.clocko.SetActive(false);
		ClockoAi clocko = gc.clocko.AddComponent<ClockoAi>();
		clocko.playerpos = player.transform;
		clocko.playerscript = ps;
		clocko.gc = gc;
		clocko.sm = sm;
		clocko.wanderpoints = points;
		clocko.normalsprite = Spr("Normal", gc.clocko, true);
		clocko.frozensprite = Spr("Frozen", gc.clocko, false);
		clocko.playercam = cam;
		clocko.scarycam = hai.scarycam;
		clocko.jumpscarecam = hai.jumpscarecam;
		clocko.ui = hud;
		clocko.audioplayer = Audio(gc.clocko);
		clocko.jumpscaresound = Clip("clockojumpscare", 2);
		CrazyScript bpm = gc.bpm = gco.AddComponent<CrazyScript>();
		// Disabled at build time; all four colours have alpha 0.
		bpm.enabled = false;
		bpm.colors = new Color32[] { new Color32(255, 0, 0, 0), new Color32(255, 120, 0, 0), new Color32(255, 0, 120, 0), new Color32(200, 0, 0, 0) };
		bpm.length = 3;
		bpm.plrcam = cam;

		// exits at both ends (a wall closes each one got); the way out behind the last
		gc.exitos = new ExitScript[4];
		for (int i = 0; i < 4; i++)
		{
			// i picks the side and the end: i=0 gives (-8, -20), i=1 (8, -20), i=2 (-8, 200) and
			// i=3 (8, 200). Each exit is a 6x2 trigger with an inactive solid wall of the same
			// size as its child.
			GameObject e = Box(Obj("Exit", null, i % 2 == 0 ? -8 : 8, i < 2 ? -20 : 200), 6, 2, true).gameObject;
			gc.exitos[i] = e.AddComponent<ExitScript>();
			gc.exitos[i].gc = gc;
			gc.exitos[i].wall = Box(Obj("ExitWall", e, 0, 0, false), 6, 2, false).gameObject;
		}
		// WinScript's trigger at (8, 204) lies 4 beyond exit 3 at (8, 200).
		GameObject wino = Box(Obj("WinScript", null, 8, 204), 6, 2, true).gameObject;
		WinScript win = wino.AddComponent<WinScript>();
		win.gc = gc;
		win.ac = ac;
		win.normalsky = new Material();
		win.haitlak = Audio(wino);
		win.postcompletionline = Clip("youwin", 1.4f);
		win.hai = Obj("WinHai", null, 8, 210, false);
		// Talk gives the inactive WinHai its Animator and a Lipsync fed by win.haitlak.
		win.hailipsync = Talk(win.hai, win.haitlak);
		win.isstorymode = true;
		win.giveachievements = true;

		// Bombler on rollerskates: out after the first exit in a slippery run, and in the laps
		gc.rollerskatesbombler = Npc("RollerSkatesBombler", null, 0, 200, 30).gameObject;
		gc.rollerskatesbombler.SetActive(false);
		RollerSkatesBomblerAi rs = gc.rollerskatesbombler.AddComponent<RollerSkatesBomblerAi>();
		rs.explode = Audio(gc.rollerskatesbombler, Clip("boom", 2));
		rs.particles = Obj("Explosion", gc.rollerskatesbombler, 0, 0, false);
		rs.jumpscarecam = hai.jumpscarecam;
		rs.jumpscarecampos = hai.jumpscarecam.transform;
		rs.scarycam = hai.scarycam;
		rs.playercam = cam;
		rs.ui = hud;
		rs.gc = gc;
		rs.playerpos = player.transform;

		// the fun modifiers' objects: the lap portals (the extra lap's holds the exit opener) and the mystery cubes
		gc.funmodifiersstuff = new GameObject[] { Obj("Lap2Portal", null, 0, 15, false), Obj("ExtraLapPortal", null, 0, 30, false), Obj("MysteryCubes", null, 0, 0, false) };
		for (int i = 0; i < 2; i++)
		{
			Lap2PortalScript lp = Box(gc.funmodifiersstuff[i], 6, 2, true).gameObject.AddComponent<Lap2PortalScript>();
			lp.gc = gc;
			lp.soundeffect = Audio(lp.gameObject, Clip("portal", 2));
		}
		// A local offset of -40 from ExtraLapPortal at z 30 puts the opener at z -10, behind the
		// start. It is tied to exitos[0], the exit at (-8, -20).
		GameObject opener = Box(Obj("ExitOpener", gc.funmodifiersstuff[1], 0, -40), 2, 1, false).gameObject;
		ExitOpenerScript eo = opener.AddComponent<ExitOpenerScript>();
		eo.exit = gc.exitos[0];
		eo.player = player.transform;
		// The closed sprite starts active and the opened one hidden.
		eo.sprites = new GameObject[] { Spr("Closed", opener, true), Spr("Opened", opener, false) };
		eo.mygoodlight = opener.AddComponent<Light>();
		GameObject cubes = gc.funmodifiersstuff[2];
		CubeRandomizer cr = cubes.AddComponent<CubeRandomizer>();
		cr.ps = ps;
		cr.sec = sec;
		cr.hai = hai;
		cr.kon = kon;
		cr.konagent = konagent;
		// This works only because BenAi was added to Ben earlier in Build.
		cr.ben = gc.ben.GetComponent<BenAi>();
		cr.benagent = gc.ben;
		cr.sabri = troom;
		cr.sabriagent = gc.sabri;
		cr.hansyagent = gc.hansy;
		cr.davidagent = davidagent;
		cr.purply = purply;
		cr.purplyagent = purplyagent;
		cr.projectiles = new GameObject[2];
		// Two tagged templates, made without colliders.
		for (int i = 0; i < 2; i++) { cr.projectiles[i] = Obj("Projectile"); cr.projectiles[i].tag = "Projectile"; Host.MakePrefab(cr.projectiles[i]); }
		cr.inv = inv;
		cr.randomtext = Text("CubeText", hud);
		cr.texto = cr.randomtext.gameObject;
		cr.texto.SetActive(false);
		cr.audioplayer = Audio(cubes);
		cr.sfx = Clip("cube", 1);
		for (int i = 0; i < 2; i++)
		{
			// The cubes sit at z 20 and 105 under the MysteryCubes parent at the origin, each a
			// 2x2 trigger whose cubepos is its own transform.
			MysteryCube c = Box(Obj("MysteryCube", cubes, 0, 20 + 85 * i), 2, 2, true).gameObject.AddComponent<MysteryCube>();
			c.cr = cr;
			c.cubepos = c.transform;
		}

		// the TV's random events (EventChaos runs them back to back)
		RandomEventsScript ev = Obj("Tv", null, -8, 60).AddComponent<RandomEventsScript>();
		ev.gc = gc;
		ev.hai = hai;
		ev.eventtext = Obj("EventText", hud, 0, 0, false);
		ev.eventtext.AddComponent<Animator>();
		// The Animator and the TMP_Text share the inactive EventText object.
		ev.infotext = ev.eventtext.AddComponent<TMP_Text>();
		// Seven event names, with index 0 empty.
		ev.events = new string[] { "", "VIP sale", "Invalid pog", "32x playback", "Cat :3", "Lollipop", "Crazy lasers" };
		ev.vendingmachineperson = Npc("VIP", null, -8, 60, 15).gameObject;
		ev.vendingmachineperson.tag = "VendingMachinePerson";
		ev.vendingmachineperson.AddComponent<WanderingAi>().wanderpoints = points;
		ev.vendingmachineperson.SetActive(false);
		ev.cat = Spr("Cat", null, false);
		ev.cat.tag = "Cat";
		// Takes the renderers of Hai's three sprite objects, in the same order as Hai's fields.
		ev.haisprites = new SpriteRenderer[] { hai.normalsprite.GetComponent<SpriteRenderer>(), hai.frozensprite.GetComponent<SpriteRenderer>(), hai.sleepingsprite.GetComponent<SpriteRenderer>() };
		ev.lollipopsprite = Spr("Lollipop", haio, false);

		// The Trial: the spawner (GameController.Start turns it on), its creature, spawn points down the hall (9-12 for
		// the boss waves) and the arena's objects
		BaldiCreatureSpawner trial = gco.AddComponent<BaldiCreatureSpawner>();
		trial.enabled = false;
		trial.gc = gc;
		trial.sm = sm;
		trial.thingy = Audio(gco, Clip("trialstart", 23));
		trial.boss = Clip("goodboss", 17);
		trial.winner = Clip("winner", 28);
		trial.wave5 = Clip("wave5", 60);
		trial.spawnpoints = new Transform[13];
		// Thirteen spawns zigzag 10 apart from z 60: i=0 gives (-6, 60), i=9 (6, 150) and i=12
		// (-6, 180).
		for (int i = 0; i < 13; i++) trial.spawnpoints[i] = Obj("CreatureSpawn", null, i % 2 == 0 ? -6 : 6, 60 + 10 * i).transform;
		trial.stuff = new GameObject[5];
		// Only TrialStuff0 and TrialStuff1 start active (i < 2).
		for (int i = 0; i < 5; i++) trial.stuff[i] = Obj("TrialStuff" + i, null, 0, 0, i < 2);
		trial.playerlight = Obj("PlayerLight", player).AddComponent<Light>();
		trial.playerlight.enabled = false;
		trial.healthbar = Obj("TrialHealth", hud).AddComponent<Slider>();
		trial.healthbar.maxValue = 100;
		// The creature is built as a normal Npc at the origin and retagged. Its MakePrefab result
		// becomes the spawner's template.
		NavMeshAgent creature = Npc("BaldiCreature", null, 0, 0, 18);
		creature.gameObject.tag = "BaldiCreature";
		BaldiCreatureAi ca = creature.gameObject.AddComponent<BaldiCreatureAi>();
		ca.inv = inv;
		ca.playerpos = player.transform;
		ca.wanderpoints = points;
		ca.spawner = trial;
		ca.normalsprite = Spr("Normal", creature.gameObject, true);
		ca.frozensprite = Spr("Frozen", creature.gameObject, false);
		ca.shatter = Audio(creature.gameObject, Clip("shatter", 2));
		trial.b = Host.MakePrefab(creature.gameObject);

		// the glitched item (spawnglitcheditem) by the start and the scare it sets off
		GameObject scare = Obj("Scare", null, 0, 6, false);
		TestNpcEncounter2 r = scare.AddComponent<TestNpcEncounter2>();
		r.sprite = Spr("TestNpc", scare, true);
		r.deletesprite = Spr("Delete", scare, false);
		r.audioo = Audio(scare, Clip("punishment", 22.7f));
		// The Scare object starts inactive, so this voice starts only once Scare is activated.
		r.audioo.playOnAwake = true;
		gc.glitcheditem = Box(Obj("glitcheditem", null, 0, 4, false), 2, 2, true).gameObject;
		GlitchedItem g = gc.glitcheditem.AddComponent<GlitchedItem>();
		g.player = player.transform;
		g.scareo = scare;
		g.r = r;
		g.gc = gc;
		// The first two character colours.
		g.colors = new Color32[] { gc.charactercolors[0], gc.charactercolors[1] };
		g.characters = chars;

		// the debug menu, which Tab opens once the Trial is won
		gc.debugmenuobj = Obj("DebugMenu", hud, 0, 0, false);
		DebugMenuScript d = gc.d = gc.debugmenuobj.AddComponent<DebugMenuScript>();
		d.gc = gc;
		d.inv = inv;
		d.ps = ps;
		d.playercamera = cam;
		d.bg = gc.debugmenuobj.AddComponent<Image>();
		// The second skybox is the same Material that WinScript holds, so WinScript must be built
		// first.
		d.skyboxes = new Material[] { new Material(), win.normalsky };
		d.item = gc.debugmenuobj.AddComponent<TMP_InputField>();
		d.infitemstoggle = Obj("InfiniteItems", gc.debugmenuobj).AddComponent<Toggle>();
		d.konangry = Obj("KonAngry", gc.debugmenuobj).AddComponent<Toggle>();
		d.invincible = Obj("Invincible", gc.debugmenuobj).AddComponent<Toggle>();
		d.noclip = Obj("Noclip", gc.debugmenuobj).AddComponent<Toggle>();
		// Bombler's agent is fetched with GetComponent because only its GameObject was kept;
		// characterobjs adds Buddy as a seventh entry.
		d.characteragents = new NavMeshAgent[] { gc.haiagent, konagent, gc.ben, gc.sabri, gc.hansy, gc.bombler.GetComponent<NavMeshAgent>() };
		d.characterobjs = new GameObject[] { haio, kono, gc.ben.gameObject, gc.sabri.gameObject, hanso, gc.bombler, buddy };

		// the results screens (the endless one on its own canvas: a catch hides the HUD)
		WinScreenScript ws = gc.winscreen = (gc.results = Obj("Results", hud, 0, 0, false)).AddComponent<WinScreenScript>();
		ws.gc = gc;
		ws.ok = new bool[4];
		ws.things = new int[3];
		// Results creates the seven parts and five texts. minimizedtime and rating below depend on
		// parts 4 and 5 existing.
		ws.texts = Results(gc.results, out ws.objects, out ws.maintext);
		ws.minimizedtime = Text("TimeBonus", ws.objects[4]);
		ws.audioplayer = Audio(gc.results);
		ws.music = Clips("rank", 6);
		ws.rating = Obj("Rating", ws.objects[5]).AddComponent<Image>();
		ws.bg = gc.results.AddComponent<Image>();
		ws.ratings = Sprites(6);
		// Unlike the regular screen, this one gets no minimizedtime text, and its playerpref is
		// set to endlessrank.
		WinScreenEndless we = gc.endlesswin = (gc.resultsendless = Obj("ResultsEndless", null, 0, 0, false)).AddComponent<WinScreenEndless>();
		we.gc = gc;
		we.ok = new bool[4];
		we.things = new int[3];
		we.playerpref = "endlessrank";
		we.texts = Results(gc.resultsendless, out we.objects, out we.maintext);
		we.audioplayer = Audio(gc.resultsendless);
		we.music = Clips("endlessrank", 6);
		we.rating = Obj("Rating", we.objects[5]).AddComponent<Image>();
		we.bg = gc.resultsendless.AddComponent<Image>();
		we.ratings = Sprites(6);
		return gc;
	}

	// the quiz that a page opens: Hai asks for one of six pictures, three buttons offer pictures (7 is the waffle)
	static GameObject Quiz()
	{
		GameObject q = Obj("Quiz");
		QuizScript s = q.AddComponent<QuizScript>();
		s.questiontext = Text("Question", q);
		// Questions and their clips run over indices 0..8, but only pictures 0..7 are made, so
		// index 8 has a question and no picture.
		string[] things = { "", "cat", "dog", "frog", "burger", "banana", "rock", "waffle", "thing that isn't there" };
		s.questions = new string[9];
		s.haiquestion = new AudioClip[9];
		// i=3 gives "Click on the frog!" with clip question3, and i=0 gives "Click on the !".
		for (int i = 0; i < 9; i++) { s.questions[i] = "Click on the " + things[i] + "!"; s.haiquestion[i] = Clip("question" + i, 1.5f); }
		// Both fields refer to one array, so a change through either field shows in both.
		s.subtitlequestions = s.questions;
		s.results = new Image[4];
		for (int i = 0; i < 4; i++) s.results[i] = Obj("Result" + i, q).AddComponent<Image>();
		s.correct = new Sprite();
		s.wrong = new Sprite();
		s.music = Audio(q, Clip("quizmusic", 30));
		s.music.loop = true;
		s.wrongsfx = Audio(q, Clip("wrong", 1));
		GameObject h = s.haiobject = Obj("QuizHai", q);
		s.haitalk = Audio(h);
		s.hai = Talk(h, s.haitalk);
		// haitalk is the one source used by both the Lipsync and QuizHaiTalk.
		QuizHaiTalk talk = s.haitalkiong = h.AddComponent<QuizHaiTalk>();
		talk.audioplayer = s.haitalk;
		talk.clickon = Clip("clickon", 0.8f);
		talk.quiz = s;
		s.haiintro = Clip("quizintro", 10.3f);
		s.subtitlespraise = new string[] { "Great job!", "Nice!", "Correct!", "You're so smart!" };
		s.subtitleswrong = new string[] { "...", "Wrong.", "Are you serious?" };
		s.haipraise = Clips("praise", 4);
		s.haiwrong = Clips("wrong", 3);
		s.waffle = Obj("Waffle", q, 0, 0, false);
		s.buttons = new QuizButtonScript[3];
		Sprite[] pictures = Sprites(8);
		// Pictures take the names from things so Program.Print can show which picture a button
		// has. Picture 0's empty name is printed only when it replaces a non-empty one.
		for (int i = 0; i < 8; i++) pictures[i].name = things[i];
		for (int i = 0; i < 3; i++)
		{
			// Button1..Button3 are the names that Program's click command matches.
			GameObject b = Obj("Button" + (i + 1), q);
			QuizButtonScript qb = s.buttons[i] = b.AddComponent<QuizButtonScript>();
			// Each button is given the quiz music source as its audio player, along with the swap
			// clip.
			qb.audioplayer = s.music;
			qb.swap = Clip("swap", 0.2f);
			// All three buttons share one pictures array.
			qb.pictures = pictures;
			qb.img = b.AddComponent<Image>();
			qb.quiz = s;
		}
		// The whole quiz, buttons included, becomes one template, and each page receives this same
		// reference.
		return Host.MakePrefab(q);
	}

	// a results screen: objects 0-2 show one by one, then 3-5 (and 6, the menu button); texts time, groundings,
	// items used, score, answers or pages
	static TMP_Text[] Results(GameObject screen, out GameObject[] objects, out GameObject maintext)
	{
		maintext = Text("ResultsTitle", screen, "RESULTS").gameObject;
		objects = new GameObject[7];
		// All seven parts start inactive.
		for (int i = 0; i < 7; i++) objects[i] = Obj("ResultsPart" + i, screen, 0, 0, false);
		string[] names = { "Time", "Groundings", "ItemsUsed", "Score", "Answers" };
		TMP_Text[] texts = new TMP_Text[5];
		// i < 3 ? i : 3 puts Time, Groundings and ItemsUsed in parts 0-2, and both Score and
		// Answers in part 3.
		for (int i = 0; i < 5; i++) texts[i] = Text(names[i], objects[i < 3 ? i : 3]);
		return texts;
	}

	/// <summary>
	/// Each character gets a trigger capsule the player's size and a NavMeshAgent at the given
	/// speed. The Npc tag is set first so callers can overwrite it, as Buddy, the VIP and the
	/// creature do.
	/// </summary>
	static NavMeshAgent Npc(string name, GameObject parent, float x, float z, float speed)
	{
		GameObject go = Obj(name, parent, x, z);
		go.tag = "Npc";
		CapsuleCollider c = go.AddComponent<CapsuleCollider>();
		c.isTrigger = true;
		c.radius = 1;
		c.height = 8;
		NavMeshAgent a = go.AddComponent<NavMeshAgent>();
		a.speed = speed;
		return a;
	}

	/// <summary>
	/// The object is parented before localPosition is set, so x and z are offsets from the parent
	/// and y is always 0; ExitWall with no offset lands at its exit's centre. Activation is set
	/// last, and false hides the object along with its children.
	/// </summary>
	public static GameObject Obj(string name, GameObject parent = null, float x = 0, float z = 0, bool active = true)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent.transform);
		go.transform.localPosition = new Vector3(x, 0, z);
		go.SetActive(active);
		return go;
	}

	/// <summary>
	/// Height is fixed at 10. Width runs along x and depth along z, both centred on the object, so
	/// width 20 and depth 2 at z 8 spans x -10..10 and z 7..9.
	/// </summary>
	static BoxCollider Box(GameObject go, float width, float depth, bool trigger)
	{
		BoxCollider b = go.AddComponent<BoxCollider>();
		b.size = new Vector3(width, 10, depth);
		b.isTrigger = trigger;
		return b;
	}

	/// <summary>
	/// Returns the child GameObject rather than the renderer, so callers can toggle it with
	/// SetActive or fetch the renderer with GetComponent.
	/// </summary>
	static GameObject Spr(string name, GameObject parent, bool active)
	{
		GameObject go = Obj(name, parent, 0, 0, active);
		go.AddComponent<SpriteRenderer>();
		return go;
	}

	/// <summary>
	/// Always creates an active child, and the text defaults to empty.
	/// </summary>
	static TMP_Text Text(string name, GameObject parent, string text = "")
	{
		TMP_Text t = Obj(name, parent).AddComponent<TMP_Text>();
		t.text = text;
		return t;
	}

	/// <summary>
	/// The Animator is added before the Lipsync, which is set to the voice source and the animation
	/// name talk; callers that later call GetComponent&lt;Animator&gt;() rely on this.
	/// </summary>
	static Lipsync Talk(GameObject go, AudioSource voice)
	{
		go.AddComponent<Animator>();
		Lipsync l = go.AddComponent<Lipsync>();
		l.audioDevice = voice;
		l.animName = "talk";
		return l;
	}

	/// <summary>
	/// Each call adds a new AudioSource, so one object can hold several; the controller ends up
	/// with ten.
	/// </summary>
	static AudioSource Audio(GameObject go, AudioClip clip = null)
	{
		AudioSource a = go.AddComponent<AudioSource>();
		a.clip = clip;
		return a;
	}

	// an item's shot: flies ahead from the player for two seconds, with the tag the others react to
	static GameObject Shot(string name, string tag, float width, float speed)
	{
		GameObject go = Obj(name);
		go.tag = tag;
		Box(go, width, 1, true);
		Projectile p = go.AddComponent<Projectile>();
		p.you = go.AddComponent<Rigidbody>();
		p.speed = speed;
		p.despawntime = 2;
		return Host.MakePrefab(go);
	}

	static AudioClip Clip(string name, float seconds) { return new AudioClip(name, seconds); }

	/// <summary>
	/// Names run from name0 to name(n-1), so Clips("boing", 4) gives boing0..boing3, each built
	/// with 2 seconds.
	/// </summary>
	static AudioClip[] Clips(string name, int n)
	{
		AudioClip[] clips = new AudioClip[n];
		for (int i = 0; i < n; i++) clips[i] = Clip(name + i, 2);
		return clips;
	}

	/// <summary>
	/// n distinct, unnamed Sprite instances; Quiz names its pictures afterwards.
	/// </summary>
	static Sprite[] Sprites(int n)
	{
		Sprite[] sprites = new Sprite[n];
		for (int i = 0; i < n; i++) sprites[i] = new Sprite();
		return sprites;
	}
}
