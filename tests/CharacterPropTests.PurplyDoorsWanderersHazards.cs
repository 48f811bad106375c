/*
 * Scenario tests for Purply's anger and teleport, the old Purply's page, RollerSkatesBombler,
 * David's lock line, doors, wanderers, blockages, smoke, despawns and GlitchMan. Each test calls
 * Host.Reset, builds the school through School, adds or detaches objects with the helpers, then
 * advances simulated time with Host.Frame and Host.Run. Most pairs of Run lengths bracket a
 * threshold, with one check just before it and one just after. Host.Seed fixes the random rolls
 * that follow it. Each test ends by asserting that Host caught no exceptions.
 */
using UnityEngine;
using UnityEngine.AI;
using Xunit;

public partial class CharacterPropTests
{
	/// <summary>
	/// Parenting comes before placing, so the z given is a world position even under a parent.
	/// </summary>
	static GameObject Obj(string name, float z, GameObject parent = null, bool active = true)
	{
		var go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent.transform);
		go.transform.position = new Vector3(0, 0, z);
		go.SetActive(active);
		return go;
	}

	/// <summary>
	/// A trigger capsule 8 high, tagged Npc; the door test below relies on such an NPC to open a
	/// door.
	/// </summary>
	static T Npc<T>(string name, float z, float radius, float speed) where T : MonoBehaviour, new()
	{
		var go = Obj(name, z);
		go.tag = "Npc";
		var c = go.AddComponent<CapsuleCollider>();
		c.isTrigger = true;
		c.radius = radius;
		c.height = 8;
		go.AddComponent<NavMeshAgent>().speed = speed;
		return go.AddComponent<T>();
	}

	/// <summary>
	/// Subtitles are switched on before the build because several tests read the subtitle text.
	/// </summary>
	static GameController School()
	{
		PlayerPrefs.SetInt("subtitles", 1);
		return SchoolScene.Build();
	}

	[Fact]
	public void PurplyGrowsAngryWhileSeenScreamsChasesAndTeleportsEveryone()
	{
		Host.Reset();
		var gc = School();
		var p = gc.purply;
		p.transform.SetParent(null); // out alone
		Host.Seed(3); // his first roll, after the pages' and the TV's: the nearest wander point
		// Purply is in view from the start: at 4.9 s there is no line, and by 5.1 s he screams, so
		// anger tips over about 5 s in.
		Host.Run(4.9f);
		Assert.Equal("", gc.sm.subtitletext.text);
		Host.Run(0.2f);
		Assert.Contains("AAA", gc.sm.subtitletext.text);
		Assert.Equal(p.scream, p.audioplayer.clip);
		Assert.True(p.audioplayer.isPlaying);
		// By 7.5 s the scream is over, and the player and every entry of p.characters stand on
		// teleport spawns.
		Host.Run(2.4f);
		Assert.Equal("", gc.sm.subtitletext.text);
		Assert.False(p.audioplayer.isPlaying);
		var spots = gc.inv.teleportspawns;
		Assert.Contains(spots, t => t.position == gc.playerpos.position);
		foreach (var c in p.characters)
			Assert.Contains(spots, t => t.position == c.transform.position);
		Assert.True(gc.ps.invincible);
		Host.Run(5);
		Assert.False(gc.ps.invincible);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void PurplyAngerOnlyGrowsWhenFacedAndEbbsOtherwise()
	{
		Host.Reset();
		var gc = School();
		var p = gc.purply;
		p.transform.SetParent(null);
		Host.Run(3);
		gc.playerpos.eulerAngles = new Vector3(0, 180, 0); // looks away
		Host.Run(10);
		gc.playerpos.eulerAngles = Vector3.zero;
		gc.ps.TurnInvisible(10);
		Host.Run(13.8f); // 3 - 20 x 0.1 + 3.8 < 5
		Assert.Equal("", gc.sm.subtitletext.text);
		// The sum above comes to 4.8. Another 0.3 s in view passes 5 and the scream starts.
		Host.Run(0.3f);
		Assert.Contains("AAA", gc.sm.subtitletext.text);
		Assert.Empty(Host.exceptions);
	}

	static PurplyAiOld OldPurply(GameController gc)
	{
		// Purply sits at z 3, and his trigger radius of 5 reaches the player. His speed of 20
		// drops to 0 while he hands out the page.
		var p = Npc<PurplyAiOld>("PurplyOld", 3, 5, 20);
		p.audioplayer = p.gameObject.AddComponent<AudioSource>();
		p.collect = new[] { new AudioClip("collect", 2) };
		p.wanderpoints = gc.inv.teleportspawns;
		p.player = gc.playerpos;
		p.inv = gc.inv;
		var page = Obj("Page", 0);
		Box(page, 2, true);
		page.AddComponent<NavMeshAgent>().speed = 1;
		var ai = page.AddComponent<PageAi>();
		ai.purplo = p;
		ai.playerpos = gc.playerpos;
		ai.wanderpoints = p.wanderpoints;
		p.page = Host.MakePrefab(page);
		return p;
	}

	[Fact]
	public void OldPurplyHandsOutAPageWhichAClickCollects()
	{
		Host.Reset();
		var gc = School();
		var p = OldPurply(gc);
		Host.Frame();
		Assert.NotNull(Object.FindObjectOfType<PageAi>());
		Assert.Equal(0, p.GetComponent<NavMeshAgent>().speed);
		Assert.True(p.audioplayer.isPlaying);
		Host.Run(3);
		Assert.Equal(20, p.GetComponent<NavMeshAgent>().speed);
		// The page at z 0 is in click reach, and once it is collected 60 s pass with Purply calm.
		// The next test never collects it and sees him angry by 62.1 s.
		Host.Click(0);
		Host.Frame();
		Assert.Null(Object.FindObjectOfType<PageAi>());
		Host.Run(60);
		Assert.False(p.angry);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void OldPurplyAngryAfterAMinuteChasesAndEmptiesTheInventory()
	{
		Host.Reset();
		var gc = School();
		var p = OldPurply(gc);
		// Within 10 s of turning angry he has emptied every slot and calmed down.
		gc.inv.item = new[] { 0, 3, 5, 6, 7 };
		Host.Run(62.1f);
		Assert.True(p.angry);
		Host.Run(10);
		Assert.Equal(new[] { 0, 0, 0, 0, 0 }, gc.inv.item);
		Assert.False(p.angry);
		Assert.Empty(Host.exceptions);
	}

	static RollerSkatesBomblerAi Roller(GameController gc)
	{
		var r = gc.rollerskatesbombler.GetComponent<RollerSkatesBomblerAi>();
		// Placed 40 m ahead and switched on, it explodes between the 1.2 s and 1.4 s checks.
		r.transform.position = new Vector3(0, 0, 40);
		r.gameObject.SetActive(true);
		r.scarycam.farClipPlane = 150;
		return r;
	}

	[Fact]
	public void RollerSkatesBomblerFollowsExplodesOnThePlayerThenSceneThree()
	{
		Host.Reset();
		var gc = School();
		var r = Roller(gc);
		Host.Run(1.2f);
		Assert.False(r.particles.activeSelf);
		Host.Run(0.2f);
		Assert.Equal("Bombler (on rollerskates)", PlayerPrefs.GetString("killer"));
		Assert.True(r.particles.activeSelf);
		Assert.True(r.explode.isPlaying);
		Assert.False(r.ui.activeSelf);
		Assert.True(r.jumpscarecam.activeSelf);
		Assert.False(r.playercam.enabled);
		// Scene 3 loads between 2.8 s and 3.0 s from the start.
		Host.Run(1.4f);
		Assert.Empty(Host.loadedScenes);
		Host.Run(0.2f);
		Assert.Equal(new[] { 3 }, Host.loadedScenes);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void RollerSkatesBomblerSparesAnInvinciblePlayer()
	{
		Host.Reset();
		var gc = School();
		var r = Roller(gc);
		gc.ps.invincible = true;
		Host.Run(5);
		// The bomber catches up with an invincible player and ends exactly on his position, but
		// nothing explodes and no scene loads.
		Assert.Equal(gc.playerpos.position, r.transform.position);
		Assert.False(r.particles.activeSelf);
		Assert.Empty(Host.loadedScenes);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void DavidSaysHisLockLineAfterFiddling()
	{
		Host.Reset();
		var gc = School();
		var david = gc.david;
		david.transform.SetParent(null);
		var door = Obj("SwingDoor", 150, null, false);
		door.tag = "SwingDoor";
		door.transform.position = david.transform.position;
		Box(door, 10, true);
		var swd = door.AddComponent<SwingingDoorScript>();
		swd.collision = Box(door, 10, false);
		// The first frame passes with the door off, and it is switched on only after Host.Seed.
		// David's entry into its trigger, and his rolls, therefore come in the frame after the
		// seed.
		Host.Frame();
		door.SetActive(true);
		Host.Seed(5); // his rolls: 1 of 0..2, then his last line
		Host.Frame();
		Assert.Contains("*Fiddling*", gc.sm.subtitletext.text);
		Host.Run(2.9f);
		Assert.False(david.audioplayer.isPlaying);
		Host.Run(0.2f);
		Assert.Equal(david.locklines[1], david.audioplayer.clip);
		Assert.True(david.audioplayer.isPlaying);
		Assert.Contains(david.locked, david.audioplayer.oneShots);
		Assert.Contains("Hehe, no way through.", gc.sm.subtitletext.text);
		Assert.Empty(Host.exceptions);
	}

	static DoorScript Door(GameController gc)
	{
		var door = Obj("Door", 5);
		door.tag = "Door";
		var d = door.AddComponent<DoorScript>();
		d.collision = Box(door, 10, false);
		d.front = Obj("Front", 5, door).AddComponent<MeshRenderer>();
		d.back = Obj("Back", 5, door).AddComponent<MeshRenderer>();
		d.frontclosed = d.front.material = new Material();
		d.backclosed = d.back.material = new Material();
		d.frontopen = new Material();
		d.backopen = new Material();
		d.player = gc.playerpos;
		d.audioplayer = door.AddComponent<AudioSource>();
		d.sfx = new[] { new AudioClip("open", 1), new AudioClip("close", 1) };
		return d;
	}

	[Fact]
	public void ClickedDoorOpensLetsThePlayerThroughAndClosesAfterTwoSeconds()
	{
		Host.Reset();
		var gc = School();
		var d = Door(gc);
		Host.SetAxis("Forward", 1);
		Host.Run(1);
		// The door's solid box holds the player, walking for 1 s, between z 3 and 3.5.
		Assert.InRange(gc.playerpos.position.z, 3, 3.5f);
		Host.Click(0);
		Host.Frame();
		Assert.Equal(d.frontopen, d.front.material);
		Assert.Equal(new[] { d.sfx[0] }, d.audioplayer.oneShots);
		// Between 1.8 s and 2.06 s after the click, the player has passed z 6.5. The door has then
		// shut again with sfx[1] and has its collision back on.
		Host.Run(1.8f);
		Assert.True(gc.playerpos.position.z > 6.5f);
		Host.Run(0.26f);
		Assert.Equal(d.frontclosed, d.front.material);
		Assert.Equal(d.sfx[1], d.audioplayer.oneShots[1]);
		Assert.True(d.collision.enabled);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void DoorStaysShutToAFarClickButOpensForAnNpc()
	{
		Host.Reset();
		var gc = School();
		var d = Door(gc);
		gc.playerpos.position = new Vector3(0, 0, -9);
		Host.Frame();
		Host.Click(0);
		Host.Frame();
		Assert.Equal(d.frontclosed, d.front.material);
		// Starting at z 20 with a wander point at z -5, the NPC must pass the door at z 5. It
		// opens the door within 1.5 s, and the door shuts again within 2 s after.
		Npc<WanderingAi>("Npc", 20, 1, 10).wanderpoints = new[] { Obj("Point", -5).transform };
		Host.Run(1.5f);
		Assert.Equal(d.frontopen, d.front.material);
		Assert.False(d.collision.enabled);
		Host.Run(2);
		Assert.Equal(d.frontclosed, d.front.material);
		Assert.Empty(Host.exceptions);
	}

	// a wandering npc, Clock'o, Troom while she cleans, David and the old Purply, with the player out of their sight
	[Fact]
	public void WanderersGoFromPointToPointTheLastToo()
	{
		Host.Reset();
		var gc = School();
		// Layer 2 is Unity's Ignore Raycast layer, which the default Physics.Raycast mask leaves
		// out.
		gc.playerpos.gameObject.layer = 2;
		gc.clocko.SetActive(true);
		gc.sabri.transform.SetParent(null);
		gc.david.transform.SetParent(null);
		var w = Npc<WanderingAi>("Buddy", 0, 1, 40);
		var points = w.wanderpoints = gc.inv.teleportspawns;
		var agents = new[] { w.GetComponent<NavMeshAgent>(), gc.clocko.GetComponent<NavMeshAgent>(), gc.sabri, gc.david.GetComponent<NavMeshAgent>(), OldPurply(gc).GetComponent<NavMeshAgent>() };
		Host.Frame();
		gc.troom.cleaningdelay = 0;
		Vector3 last = points[points.Length - 1].position;
		var reachedlast = new bool[agents.Length];
		for (int i = 0; i < 2900; i++)
		{
			Host.Frame();
			// An agent only needs one frame whose destination is the last point. A pick range that
			// left out the final index would leave its entry false.
			for (int a = 0; a < agents.Length; a++) reachedlast[a] |= agents[a].destination == last;
		}
		Assert.DoesNotContain(false, reachedlast);
		Assert.Empty(Host.exceptions);
	}

	static Blockage Blockage()
	{
		var b = Obj("Blockage", 6).AddComponent<Blockage>();
		Box(b.gameObject, 10, true);
		b.collision = new[] { Obj("Block", 12, b.gameObject), Obj("Block", 12, b.gameObject) };
		foreach (var block in b.collision) { Box(block, 10, false); block.SetActive(false); }
		b.blocks = new[] { b.collision[0].AddComponent<Animator>(), b.collision[1].AddComponent<Animator>() };
		b.audioplayer = b.gameObject.AddComponent<AudioSource>();
		b.flute = new[] { new AudioClip("up", 1), new AudioClip("down", 1) };
		return b;
	}

	[Fact]
	public void BlockageOnAGoodRollBlocksTheWayForTwoSeconds()
	{
		Host.Reset();
		var gc = School();
		var b = Blockage();
		Host.Seed(5); // a roll of 1 (after the pages' and the TV's rolls): no block
		Host.SetAxis("Forward", 1);
		Host.Run(1.5f);
		Assert.Equal(18, gc.playerpos.position.z, 2);
		Host.Reset();
		gc = School();
		b = Blockage();
		Host.Seed(1); // a roll of 0: a block, the last
		Host.SetAxis("Forward", 1);
		Host.Run(1.5f);
		// Roll 0 raises the last block at z 12, stopping the player between z 10 and 10.5. After
		// 1.5 s more it slides down, and the walk passes z 14.
		Assert.InRange(gc.playerpos.position.z, 10, 10.5f);
		Assert.Equal(new[] { "slideup" }, b.blocks[1].triggers);
		Assert.True(b.collision[1].activeSelf);
		Assert.Equal("up", b.audioplayer.clip.name);
		Host.Run(1.5f);
		Assert.Equal("slidedown", b.blocks[1].triggers[1]);
		Assert.False(b.collision[1].activeSelf);
		Assert.Equal("down", b.audioplayer.clip.name);
		Assert.True(gc.playerpos.position.z > 14);
		Assert.Empty(Host.exceptions);
	}

	static SmokeScript Smoke(GameController gc)
	{
		// Item id 11 in slot 1, used by a right click (button 1) a frame later, leaves a
		// SmokeScript in the scene.
		gc.inv.item[1] = 11;
		Host.Frame();
		Host.Click(1);
		Host.Frame();
		return Object.FindObjectOfType<SmokeScript>();
	}

	[Fact]
	public void SmokeStaysWhileThePlayerIsInItAndGoesThirtySecondsAfter()
	{
		Host.Reset();
		var gc = School();
		var s = Smoke(gc);
		Host.Run(40);
		Host.SetAxis("Forward", 1);
		Host.Run(29);
		Assert.True(gc.playerpos.position.z > 300);
		Assert.NotNull(Object.FindObjectOfType<SmokeScript>());
		Host.Run(2); // out of the 10 deep cloud half a second in
		// Leaving 0.5 s into the 29 s walk, the player has been out 28.5 s at the check above and
		// 30.5 s here. This brackets the thirty seconds. The test takes a null parent as the smoke
		// being gone.
		Assert.True(s.parent == null);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void UltraHardSmokeGoesAfterThirtySecondsEvenWithThePlayerIn()
	{
		Host.Reset();
		PlayerPrefs.SetInt("ultrahardmode", 1);
		var s = Smoke(School());
		// The player never leaves, yet the smoke is there at 29.9 s and gone by 30.1 s.
		Host.Run(29.9f);
		Assert.NotNull(Object.FindObjectOfType<SmokeScript>());
		Host.Run(0.2f);
		Assert.True(s.parent == null);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void DespawnAfterItsDelayDestroyOnTouchAndGlitchManBurstsOnThePlayer()
	{
		Host.Reset();
		var gc = School();
		// With delay 2, it is there at 1.8 s and gone by 2.1 s. The null checks use
		// UnityEngine.Object equality, which is true for a destroyed object.
		var timed = Obj("Timed", 50).AddComponent<DespawnScript>();
		timed.delay = 2;
		var touched = Obj("Glitch", 6);
		Box(touched, 10, true);
		touched.AddComponent<DestroyOnCollision>();
		// From z 40 at speed 20, GlitchMan takes about 2 s to reach the player. His sprite gives
		// way to particles between the 1.8 s and 2.1 s checks.
		var g = Npc<GlitchMan>("GlitchMan", 40, 1, 20);
		g.player = gc.playerpos;
		g.particles = Obj("Particles", 40, g.gameObject, false);
		g.sprite = Obj("Sprite", 40, g.gameObject);
		g.collision = g.GetComponent<CapsuleCollider>();
		Host.Run(1.8f);
		Assert.True(g.sprite.activeSelf);
		Assert.False(timed == null);
		Host.Run(0.3f);
		Assert.True(timed == null);
		Assert.True(g.particles.activeSelf);
		Assert.False(g.sprite.activeSelf);
		Host.SetAxis("Forward", 1);
		// The walking player reaches the touch object at z 6 between 3.4 s and 3.6 s, and it is
		// destroyed.
		Host.Run(1.3f);
		Assert.False(touched == null);
		Host.Run(0.2f);
		Assert.True(touched == null);
		Assert.False(g == null);
		Host.Run(1.6f);
		Assert.True(g == null);
		Assert.Empty(Host.exceptions);
	}
}
