/*
 * Drives the school scene through Host, step by step, to check props and chasers: the lock item on
 * swing doors, Bombler at an exit, Ben's chase, Bglomb's slippery-mode speeds, banana peels under
 * the player and an NPC, David locking a door, and peels spawned by an Endless page. Each test
 * starts with Host.Reset, builds the scene or the objects it needs, moves time forward with Frame
 * or Run, feeds input with SetAxis and Click, and then checks positions and flags. Each test ends
 * by checking that Host.exceptions stayed empty.
 */
using UnityEngine;
using UnityEngine.AI;
using Xunit;

public partial class CharacterPropTests
{
	/// <summary>
	/// Gives go a box collider that is width wide on x, 10 high and 1 deep; the door tests call it
	/// twice on one object, once as a trigger and once as a solid box.
	/// </summary>
	static BoxCollider Box(GameObject go, float width, bool trigger)
	{
		var b = go.AddComponent<BoxCollider>();
		b.size = new Vector3(width, 10, 1);
		b.isTrigger = trigger;
		return b;
	}

	[Fact]
	public void LockItemLocksSwingDoorWhichBlocksThePlayerThenOpens()
	{
		Host.Reset();
		var gc = SchoolScene.Build();
		var ps = gc.ps;
		// Item 6 goes into slot index 1; the click below should use it up, so the slot is expected
		// to read 0 afterwards.
		ps.inv.item[1] = 6;
		var door = Obj("SwingDoor", 5);
		door.tag = "SwingDoor";
		// The trigger box is for detection, while the separate solid box goes to the script as
		// collision and starts disabled, so only the lock can make it block.
		Box(door, 10, true);
		var swd = door.AddComponent<SwingingDoorScript>();
		swd.collision = Box(door, 10, false);
		swd.collision.enabled = false;
		Host.Frame();
		Host.Click(1);
		Host.Frame();
		Assert.True(swd.locked);
		Assert.Equal(0, ps.inv.item[1]);
		Host.SetAxis("Forward", 1);
		// Obj places the door at z 5, so its 1-deep solid box starts at z 4.5; walking forward for
		// 10 s, the player is expected to be held at z 3 to 3.5.
		Host.Run(10);
		Assert.InRange(ps.transform.position.z, 3, 3.5f);
		// Sixteen seconds after the click the lock should have worn off, letting the walk carry
		// the player past z 6.
		Host.Run(6);
		Assert.False(swd.locked);
		Assert.True(ps.transform.position.z > 6);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void BomblerComesAtTheFirstExitFollowsAndAfterTwoMinutesPointsDrain()
	{
		Host.Reset();
		// With 0.1 s frames, the 119 s run and the 2 s run fall on either side of the two-minute
		// mark the test is about.
		Host.frameTime = 0.1f;
		var gc = SchoolScene.Build();
		gc.memes = gc.maxmemes;
		gc.ps.transform.position = gc.exitos[0].transform.position;
		Host.Run(119);
		Assert.True(gc.bombler.activeSelf);
		Assert.False(gc.bom.timesup);
		Assert.Equal(0, gc.points);
		// Following means sitting on exactly the player's position, with no offset.
		Assert.Equal(gc.ps.transform.position, gc.bombler.transform.position);
		Host.Run(2);
		Assert.True(gc.bom.timesup);
		Assert.InRange(gc.points, -15, -5);
		// After Win, two more seconds must not change points, which shows the drain has stopped.
		gc.Win();
		Host.Run(10);
		int left = gc.points;
		Host.Run(2);
		Assert.Equal(left, gc.points);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void BenWaitsChasesCatchesAndIsClickedOff()
	{
		Host.Reset();
		var player = Obj("Player", 0);
		player.AddComponent<CharacterController>();
		var cam = Obj("Main Camera", 0, player);
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		var benobj = Obj("Ben", 30);
		var cap = benobj.AddComponent<CapsuleCollider>();
		cap.isTrigger = true;
		cap.height = 4;
		// Ben starts at z 30 with a 3 s chase delay, so at 2.9 s he has not moved, and by 4.9 s
		// his speed of 20 has brought him to the player.
		benobj.AddComponent<NavMeshAgent>().speed = 20;
		var ben = benobj.AddComponent<BenAi>();
		ben.playerpos = player.transform;
		ben.chasedelay = 3;
		var reticle = player.AddComponent<ReticleHoverScript>();
		reticle.playerpos = player.transform;
		reticle.ben = ben;
		reticle.hoversprite = Obj("Hover", 0);
		Host.Run(2.9f);
		Assert.Equal(30, benobj.transform.position.z);
		Host.Run(2);
		Assert.True(ben.caught);
		Host.Run(1);
		Assert.True(reticle.hoversprite.activeSelf);
		// A caught Ben is expected to sit at z 4, checked to 2 decimals.
		Assert.Equal(4, benobj.transform.position.z, 2);
		Host.Click(0);
		Host.Run(0.04f);
		Assert.False(ben.caught);
		Assert.False(reticle.hoversprite.activeSelf);
		// After the click he must stay off the player for another 2.5 s rather than catch again at
		// once.
		Host.Run(2.5f);
		Assert.False(ben.caught);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void SlipperyModeSpeedsDriveBglombWalkingAndRunningAtThePlayerInSight()
	{
		Host.Reset();
		// The Slippery pref is set before Build, and the speeds checked below are the
		// slippery-mode values.
		PlayerPrefs.SetInt("Slippery", 1);
		var gc = SchoolScene.Build();
		var bglomb = gc.agents[3];
		bglomb.transform.SetParent(null); // out alone, the rest stay hidden
		// A solid wall at z 100, 200 wide, stands between Bglomb and the player; behind it he
		// walks at 130 to one of the listed points, and once it is gone he runs at 160 straight at
		// the player.
		var wall = Obj("Wall", 100);
		Box(wall, 200, false);
		Host.Frame();
		Assert.Equal(130, bglomb.speed);
		Assert.Contains(bglomb.destination.z, new float[] { 20, 60, 100, 140, 180 });
		wall.SetActive(false);
		Host.Frame();
		Assert.Equal(160, bglomb.speed);
		Assert.Equal(gc.playerpos.position, bglomb.destination);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void DroppedPeelMakesThePlayerSlipAndGoes()
	{
		Host.Reset();
		var gc = SchoolScene.Build();
		var ps = gc.ps;
		// Item 16 is the peel; the wall at z 40 is what ends the slide, at about z 38.
		ps.inv.item[1] = 16;
		Box(Obj("Wall", 40), 20, false);
		Host.SetAxis("Forward", 1);
		Host.Frame();
		Host.Click(1);
		Host.Run(0.5f);
		var used = Object.FindObjectOfType<BananaPeel>();
		// The dropped peel is expected untagged and at the player's z, so it slides along with
		// them.
		Assert.Equal("Untagged", used.tag);
		Assert.Equal(ps.transform.position.z, used.transform.position.z);
		Assert.InRange(ps.transform.position.z, 12, 16);
		Host.Run(1);
		// One second later the peel has been destroyed and the player rests in front of the wall.
		Assert.Null(Object.FindObjectOfType<BananaPeel>());
		Assert.InRange(ps.transform.position.z, 37.5f, 38.5f);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void DavidLocksAnUnlockedSwingDoorForHisFiddleAndTheLockTime()
	{
		Host.Reset();
		var gc = SchoolScene.Build();
		var david = gc.david;
		david.transform.SetParent(null); // out alone
		var door = Obj("SwingDoor", 150);
		door.tag = "SwingDoor";
		door.transform.position = david.transform.position;
		// The door stays inactive through the first frame and is switched on just before the
		// seeded frame, so David meets it on that frame.
		door.SetActive(false);
		Box(door, 10, true);
		var swd = door.AddComponent<SwingingDoorScript>();
		swd.collision = Box(door, 10, false);
		Host.Frame();
		door.SetActive(true);
		Host.Seed(5); // his roll: 1 of 0..2
		Host.Frame();
		Assert.True(swd.locked);
		Assert.Contains("locking", david.anims.triggers);
		// A destination equal to his own position means he stands still while locking.
		Assert.Equal(david.transform.position, david.GetComponent<NavMeshAgent>().destination);
		// The lock is expected to hold with its solid box on at 16 s, and to be gone with the box
		// off by 18.1 s.
		Host.Run(16);
		Assert.True(swd.locked);
		Assert.True(swd.collision.enabled);
		Host.Run(2.1f);
		Assert.False(swd.locked);
		Assert.False(swd.collision.enabled);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void NpcSlipsOnAPeelUntilItsStopDelayRunsOutThenThePeelGoes()
	{
		Host.Reset();
		var npc = Obj("Npc", 0);
		npc.AddComponent<CapsuleCollider>().isTrigger = true;
		var agent = npc.AddComponent<NavMeshAgent>();
		agent.speed = 10;
		// The NPC walks at speed 10 toward z 500, crossing the peel at z 5.
		agent.SetDestination(new Vector3(0, 0, 500));
		var pushed = npc.AddComponent<GetPushedScript>();
		var peel = Obj("BananaPeel", 5);
		peel.tag = "BananaPeel";
		Box(peel, 2, true);
		peel.AddComponent<BananaPeel>();
		Host.Run(3);
		Assert.True(pushed.slipping);
		// After 3 s it is expected to be sliding between z 40 and 45 with the peel at its z.
		Assert.InRange(npc.transform.position.z, 40, 45);
		Assert.Equal(npc.transform.position.z, peel.transform.position.z);
		Host.Run(3);
		Assert.False(pushed.slipping);
		// Comparing with == uses Unity's overloaded equality, which is true for a destroyed
		// object, so this checks that the peel was destroyed.
		Assert.True(peel == null);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void EndlessPageSpawnsPeelsAtSomeSpawnPoints()
	{
		Host.Reset();
		PlayerPrefs.SetInt("EndlessMode", 1);
		var gc = SchoolScene.Build();
		// The player is moved to z 20 so that the click collects the first page.
		gc.ps.transform.position = new Vector3(0, 0, 20);
		Host.Frame();
		Host.Click(0);
		Host.Frame();
		Assert.Equal(1, gc.memes);
		var peels = Object.FindObjectsOfType<BananaPeel>();
		// Between one and four peels are expected, each exactly on one of the banana spawn points.
		Assert.InRange(peels.Length, 1, 4);
		foreach (var p in peels)
			Assert.Contains(gc.bananas.spawnpoints, t => t.position == p.transform.position);
		Assert.Empty(Host.exceptions);
	}
}
