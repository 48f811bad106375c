/*
 * Drives the story school through simulated input and time to check player movement, status
 * effects, pickups and what each inventory item does when used. Each test resets the host and
 * rebuilds the scene with School, which refills the shared static gc, ps and inv fields. It then
 * adds props with Prop, Pickup and Window before stepping frames. Click and Use feed one input and
 * advance one frame. Use writes an item id into the selected slot first, so a test can use any
 * item without collecting it. Every test ends by asserting that no exception was recorded.
 */
using UnityEngine;
using Xunit;

public class PlayerItemTests
{
	/// <summary>
	/// Shared by all tests and helpers and reassigned by School, so School must run before Pickup
	/// or Window, which read these fields.
	/// </summary>
	static GameController gc;
	static PlayerControlScript ps;
	static InventoryScript inv;

	// the story school: the player at the origin facing +z (the hall's start trigger at z 7-9)
	static void School()
	{
		gc = SchoolScene.Build();
		ps = gc.ps;
		inv = gc.inv;
	}

	/// <summary>
	/// Creates a named, tagged object at (x, 0, z) with a 2 by 10 by 1 box, so it spans 2 units in
	/// x and 1 in z. trigger makes it a trigger volume instead of a solid.
	/// </summary>
	static GameObject Prop(string name, float x, float z, string tag = "Untagged", bool trigger = false)
	{
		var go = new GameObject(name);
		go.tag = tag;
		go.transform.position = new Vector3(x, 0, z);
		var b = go.AddComponent<BoxCollider>();
		b.size = new Vector3(2, 10, 1);
		b.isTrigger = trigger;
		return go;
	}

	/// <summary>
	/// Puts a trigger tagged ItemPickup on the z axis and wires it to the shared player, inventory
	/// and controller. id picks the item, and the sprite table is shared with the inventory so
	/// sprite checks can index it.
	/// </summary>
	static PickupScript Pickup(float z, int id)
	{
		var go = Prop("Item", 0, z, "ItemPickup", true);
		var p = go.AddComponent<PickupScript>();
		p.player = ps.transform;
		p.inv = inv;
		p.gc = gc;
		p.id = id;
		p.sprite = go.AddComponent<SpriteRenderer>();
		p.itemsprites = inv.itemsprites;
		return p;
	}

	/// <summary>
	/// Click advances a frame after the button. Press holds the key through one frame and releases
	/// it without stepping, so the release is only seen on the next frame.
	/// </summary>
	static void Click(int button) { Host.Click(button); Host.Frame(); }
	static void Press(KeyCode k) { Host.HoldKey(k); Host.Frame(); Host.ReleaseKey(k); }
	static void Use(int id) { inv.item[inv.slotselected] = id; Click(1); }

	[Fact]
	public void AxesWalkAndTurnShiftSprintsWhileStaminaLastsAndWallsStop()
	{
		Host.Reset();
		School();
		// A wall 20 wide, centred at z 30 and 1 deep, has its near face at z 29.5, which is what
		// stops the sprint below.
		Prop("Wall", 0, 30).GetComponent<BoxCollider>().size = new Vector3(20, 10, 1);
		Host.Frame();
		Host.SetAxis("Forward", 1);
		Host.Run(1);
		// Holding forward for one unit of Run moves the player 12, from z 0 to 12.
		Assert.Equal(12, ps.transform.position.z, 1);
		Host.HoldKey(KeyCode.LeftShift);
		Host.Run(0.5f);
		// Half a unit of sprint adds another 12, from 12 to 24, so sprinting doubles the walking
		// rate. rulebreak[3] stays set while the shift key is held.
		Assert.Equal(24, ps.transform.position.z, 1);
		Assert.True(inv.rulebreak[3]);
		Assert.Equal(95, ps.staminabar.value, 1);
		Host.Run(1);
		// Another unit of sprint would reach z 48, but the wall keeps the player between 28 and
		// 28.5.
		Assert.InRange(ps.transform.position.z, 28, 28.5f);
		Host.ReleaseKey(KeyCode.LeftShift);
		Host.SetAxis("Forward", 0);
		// With forward released, a mouse axis of 1 for half a unit turns the yaw to 150. Letting
		// go of shift clears rulebreak[3].
		Host.SetAxis("Mouse X", 1);
		Host.Run(0.5f);
		Assert.False(inv.rulebreak[3]);
		Assert.Equal(90, ps.staminabar.value, 1);
		Assert.Equal(150, ps.transform.eulerAngles.y, 1);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void RenderDistanceKeysFacultyZoneAndSprintingOutOfStamina()
	{
		Host.Reset();
		// A stored render distance of 2 is read when the scene starts: far clip 150, with fog from
		// 130 to 150.
		PlayerPrefs.SetFloat("renderdistance", 2);
		School();
		Prop("FacultyZone", 0, -8, "Untagged", true);
		Host.Frame();
		Assert.Equal(new[] { 150f, 130, 150 }, new[] { ps.mainCameraCamera.farClipPlane, RenderSettings.fogStartDistance, RenderSettings.fogEndDistance });
		Assert.True(RenderSettings.fog);
		// Changing the setting takes effect through CheckRenderDistance: at 5 the fog is off and
		// the far clip is 2500.
		PlayerPrefs.SetFloat("renderdistance", 5);
		ps.CheckRenderDistance();
		Assert.False(RenderSettings.fog);
		Assert.Equal(2500, ps.mainCameraCamera.farClipPlane);
		Press(KeyCode.F);
		Assert.False(ps.flashlight.enabled); // the story school gives no flashlight
		ps.hasflashlight = true;
		Press(KeyCode.F);
		Assert.True(ps.flashlight.enabled);
		// Space held for a frame and then released fires lookback and then lookforward, in that
		// order.
		Host.HoldKey(KeyCode.Space);
		Host.Frame();
		Host.ReleaseKey(KeyCode.Space);
		Host.Frame();
		Assert.Equal(new[] { "lookback", "lookforward" }, ps.lookbackanim.triggers);
		// Walking backwards towards the FacultyZone trigger behind the player sets rulebreak[2] by
		// 0.6 units, and it is clear again 0.4 later.
		Host.SetAxis("Forward", -1);
		Host.Run(0.6f);
		Assert.True(inv.rulebreak[2]);
		Host.Run(0.4f);
		Assert.False(inv.rulebreak[2]);
		// Stamina runs out within the first 0.1 of sprinting. Over the next 0.5 the player still
		// moves 4 backwards, a rate of 8 per unit, with rulebreak[3] clear and the bar at 0.
		ps.stamina = 0.1f;
		Host.HoldKey(KeyCode.LeftShift);
		Host.Run(0.1f);
		float z = ps.transform.position.z;
		Host.Run(0.5f);
		Assert.Equal(-4, ps.transform.position.z - z, 1);
		Assert.False(inv.rulebreak[3]);
		Assert.Equal(0, ps.staminabar.value);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void EffectsRunOutAndTheSpeedBonusDecays()
	{
		Host.Reset();
		School();
		Host.Frame();
		// Every effect is given a one-unit length. At 0.5 they are all still on, and by 1.04 all
		// are off.
		ps.TurnInvisible(1);
		ps.GetDizzy(1, 0.5f);
		ps.Blind(1);
		ps.Immovability(1);
		// A speedmultiplier of 12 decays to 9.9 over the 1.04 units run here.
		ps.speedmultiplier = 12;
		Host.Run(0.5f);
		Assert.True(ps.sparkles.activeSelf && ps.blindnessparticles.activeSelf && ps.immovable);
		Host.Run(0.54f);
		Assert.False(ps.sparkles.activeSelf || ps.blindnessparticles.activeSelf || ps.immovable || ps.invisible || ps.dizzy);
		Assert.Equal(new[] { "fadein", "fadeout" }, ps.vignette.triggers);
		// The dizzy turning is expected to leave the yaw between 89 and 92.
		Assert.InRange(ps.transform.eulerAngles.y, 89, 92);
		Assert.Equal(9.9, ps.speedmultiplier, 1);
		// After being flung, 1.5 units at the inline rate of 120 a second puts the player 120 to
		// 126 along x.
		ps.GetFlung();
		Host.Run(1.5f);
		Assert.InRange(ps.transform.position.x, 120, 126); // 120 a second
		Assert.Empty(Host.exceptions);
	}

	// a window at z as the school's would be: solid glass behind a trigger that a thrown rock breaks
	static WindowScript Window(float z)
	{
		// The front is a trigger tagged Window at z, with the solid Glass prop 1 behind it.
		// Breaking is checked by the tag, the glass's active state and the front material.
		var w = Prop("Window", 0, z, "Window", true).AddComponent<WindowScript>();
		w.frontobj = w.gameObject;
		w.front = w.gameObject.AddComponent<MeshRenderer>();
		w.back = (w.backobj = new GameObject("Back")).AddComponent<MeshRenderer>();
		w.frontbroken = new Material();
		w.collision = Prop("Glass", 0, z + 1);
		w.breaksfx = w.gameObject.AddComponent<AudioSource>();
		w.breaksfx.clip = new AudioClip("smash", 1);
		w.gc = gc;
		return w;
	}

	[Fact]
	public void PickUpARockSelectItsSlotAndThrowItThroughAWindow()
	{
		Host.Reset();
		School();
		// A rock pickup (id 4) sits 4 ahead of the player, within click reach.
		Pickup(4, 4);
		var w = Window(30);
		Host.Run(0.1f);
		Click(0);
		// The rock lands in slot 1 and its pickup object is gone.
		Assert.Equal(new[] { 0, 4, 0, 0, 0 }, inv.item);
		Assert.Null(Object.FindObjectOfType<PickupScript>());
		// Alpha2 selects the empty slot 2. One scroll step up moves the selection back to slot 1,
		// showing Rock.
		Press(KeyCode.Alpha2);
		Assert.Equal("Nothing", inv.text.text);
		Assert.Equal(inv.slots[2].position, inv.selection.position);
		Host.SetAxis("Mouse ScrollWheel", 1);
		Host.Frame();
		Host.SetAxis("Mouse ScrollWheel", 0);
		Assert.Equal("Rock", inv.text.text);
		// A right-click throws the rock, and within 0.7 units it breaks the window at z 30. That
		// scores 100, empties the slot and counts one item used.
		Click(1);
		Host.Run(0.7f);
		Assert.Equal("Untagged", w.tag);
		Assert.False(w.collision.activeSelf);
		Assert.Equal(w.frontbroken, w.front.material);
		Assert.Equal("100", gc.pointstext.text);
		Assert.Equal("Nothing", inv.text.text);
		Assert.Equal(1, inv.itemsused);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void PickupsRollRareItemsRespawnInEndlessAndSwapWhenFull()
	{
		Host.Reset();
		// Endless mode is set before the build so the respawning pickup comes back.
		PlayerPrefs.SetInt("EndlessMode", 1);
		School();
		var r = Pickup(4, 0);
		// The pickup rolls its own id, with rare items allowed, maxitem 12 and ids 5 to 7
		// excluded.
		r.random = r.canspawnrareitems = r.respawn = true;
		r.maxitem = 12;
		r.excludeditem = new[] { 5, 6, 7 };
		Host.Seed(4); // a rare roll
		Host.Frame();
		int rare = r.id;
		Assert.InRange(rare, 14, 16);
		Assert.Equal(inv.itemsprites[rare], r.sprite.sprite);
		// The rare item fills slot 1, and the pickup drops to y -500 instead of being destroyed.
		Click(0);
		Assert.Equal(rare, inv.item[1]);
		Assert.Equal(-500, r.transform.position.y);
		// Filling slots 2 to 4 and selecting slot 3 leaves no empty slot. The next pickup swaps
		// instead: slot 3 gets the rolled item, and the pickup takes id 3 and its sprite.
		for (int i = 2; i < 5; i++) inv.item[i] = i;
		Press(KeyCode.Alpha3);
		// After 50 units the pickup is back at y 5 with a new id.
		Host.Run(50);
		Assert.Equal(5, r.transform.position.y);
		int next = r.id;
		Click(0);
		Assert.Equal(new[] { 0, rare, 2, next, 4 }, inv.item);
		Assert.Equal(3, r.id);
		Assert.Equal(inv.itemsprites[3], r.sprite.sprite);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void CoinBuysUntilOutOfStockCrackersSodaAndFiveBuddies()
	{
		Host.Reset();
		School();
		var vm = Prop("VendingMachine", 0, 4, "VendingMachine").AddComponent<VendingMachineScript>();
		(vm.outoforder = new GameObject("OutOfOrder")).SetActive(false);
		vm.itempos = new GameObject("Tray").transform;
		// The machine's item is an inactive pickup of id 3 made into a prefab, which each coin
		// spawns.
		vm.item = Pickup(0, 3).gameObject;
		vm.item.SetActive(false);
		Host.MakePrefab(vm.item);
		Host.Frame();
		int stock = vm.stock;
		// One coin per unit of stock empties the machine: it is tagged OutOfStock, shows its sign,
		// and one pickup exists per coin.
		for (int i = 0; i < stock; i++) Use(1);
		Assert.Equal("OutOfStock", vm.tag);
		Assert.True(vm.outoforder.activeSelf);
		Assert.Equal(stock, Object.FindObjectsOfType<PickupScript>().Length);
		Use(1);
		Assert.Equal(1, inv.item[1]); // an empty machine takes no coin
		// Item 2 sets stamina to 200. Item 3 sets rulebreak[0] for less than 0.6 units and fires a
		// Projectile that is near z 30 by then.
		Use(2);
		Assert.Equal(200, ps.stamina);
		Use(3);
		Assert.True(inv.rulebreak[0]);
		Host.Run(0.6f);
		Assert.False(inv.rulebreak[0]);
		Assert.Equal(30, Object.FindObjectOfType<Projectile>().transform.position.z, 0);
		// Five uses of item 8 make five Buddy objects and the Best Buddies popup. Items used is
		// stock plus 7 (the 1, 2, 3 and five 8s), and points are 100 per use.
		for (int i = 0; i < 5; i++) Use(8);
		Host.Run(1);
		Assert.Equal(5, GameObject.FindGameObjectsWithTag("Buddy").Length);
		Assert.True(GameObject.FindGameObjectsWithTag("Buddy")[0].transform.position.magnitude > 5);
		Assert.Equal("Best Buddies", gc.ac.popuptext.text);
		Assert.Equal(stock + 7, inv.itemsused);
		Assert.Equal(100 * (stock + 7), gc.points);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void TapeFreezeRayTeleporterSmokeAndInfiniteBoing()
	{
		Host.Reset();
		School();
		// A tape player 4 ahead. Using item 5 while hai is angry plays its audio, closes its
		// sprite, puts hai to sleep and shows Lullaby.
		var tape = Prop("TapePlayer", 0, 4);
		inv.tapeplayeraudio = tape.AddComponent<AudioSource>();
		inv.tapeplayersprite = tape.AddComponent<SpriteRenderer>();
		inv.tapeplayerclosed = new Sprite();
		Host.Frame();
		gc.MakeHaiMad();
		Use(5);
		Assert.True(inv.tapeplayeraudio.isPlaying);
		Assert.Equal(inv.tapeplayerclosed, inv.tapeplayersprite.sprite);
		Assert.True(gc.hai.sleepingsprite.activeSelf);
		Assert.Equal("Lullaby", gc.ac.popuptext.text);
		// From z 90, item 7 freezes kon within 0.5 units. Item 9 leaves the player in place for
		// 1.9 units and has moved them to teleport spawn 3 by 2.1.
		ps.transform.position = new Vector3(0, 0, 90);
		Use(7);
		Host.Run(0.5f);
		Assert.True(gc.kon.frozensprite.activeSelf);
		Use(9);
		Host.Run(1.9f);
		Assert.Equal(90, ps.transform.position.z);
		Host.Run(0.2f);
		Assert.Equal(inv.teleportspawns[3].position, ps.transform.position);
		Use(11);
		Host.Frame();
		Assert.True(Object.FindObjectOfType<SmokeScript>().playerinsmoke);
		// With infinite set, item 14 stays in slot 1 while carrying the player 120 along z in one
		// unit. Five uses at 100 each give the 500 points.
		inv.infinite = true;
		Use(14);
		Host.Run(1);
		Assert.Equal(inv.teleportspawns[3].position.z + 120, ps.transform.position.z, 0);
		Assert.Equal(14, inv.item[1]);
		Assert.Equal(500, gc.points);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void WaterComputersAndTheReticle()
	{
		Host.Reset();
		School();
		// A water dispenser behind the player at z -4, reached later by turning to yaw 180.
		var wd = Prop("WaterDispenser", 0, -4, "WaterDispenser").AddComponent<WaterDispenser>();
		wd.player = ps.transform;
		wd.sprites = new Sprite[5];
		wd.spritee = wd.gameObject.AddComponent<SpriteRenderer>();
		wd.audioplayer = wd.gameObject.AddComponent<AudioSource>();
		wd.drink = new AudioClip("drink", 1);
		wd.no = new AudioClip("no", 1);
		wd.playercontroller = ps;
		wd.sm = gc.sm;
		var cs = new ComputerScript[13];
		for (int i = 0; i < 13; i++)
		{
			// Thirteen computers 3 apart along x at z 4. The player clicks each one from directly
			// in front, which unlocks Computer Nerd.
			var c = cs[i] = Prop("Computer", 3 * i, 4).AddComponent<ComputerScript>();
			c.player = ps.transform;
			c.gc = gc;
			(c.screen = new GameObject("Screen")).SetActive(false);
			c.computer = new[] { new Sprite(), new Sprite() };
			c.render = c.gameObject.AddComponent<SpriteRenderer>();
		}
		// A vending machine at x 40 with no script. The hover sprite shows while facing it only
		// once slot 1 holds item 1.
		Prop("VendingMachine", 40, 4, "VendingMachine");
		var ret = ps.gameObject.AddComponent<ReticleHoverScript>();
		ret.playerpos = ps.transform;
		ret.inv = inv;
		ret.hoversprite = new GameObject("Hover");
		Host.Frame();
		for (int i = 0; i < 13; i++)
		{
			ps.transform.position = new Vector3(3 * i, 0, 0);
			Click(0);
		}
		Host.Frame();
		Assert.Equal("Computer Nerd", gc.ac.popuptext.text);
		Assert.Equal(cs[12].computer[1], cs[12].render.sprite);
		// Clicking the last computer again closes its screen and restores sprite 0.
		Click(0);
		Assert.False(cs[12].screen.activeSelf);
		Assert.Equal(cs[12].computer[0], cs[12].render.sprite);
		Assert.False(ret.hoversprite.activeSelf);
		ps.transform.position = new Vector3(40, 0, 0);
		Host.Frame();
		Assert.False(ret.hoversprite.activeSelf);
		inv.item[1] = 1;
		Host.Frame();
		Assert.True(ret.hoversprite.activeSelf);
		ps.transform.position = Vector3.zero;
		ps.transform.eulerAngles = new Vector3(0, 180, 0);
		// Facing the dispenser with no stamina, five clicks give four drinks and a refusal. That
		// leaves stamina between 80 and 82 and the dispenser on sprite 0.
		ps.stamina = 0;
		for (int i = 0; i < 5; i++) Click(0);
		Assert.InRange(ps.stamina, 80, 82);
		Assert.Equal(new[] { "drink", "drink", "drink", "drink", "no" }, wd.audioplayer.oneShots.ConvertAll(a => a.name));
		Assert.Equal(wd.sprites[0], wd.spritee.sprite);
		Assert.True(ret.hoversprite.activeSelf);
		Assert.Empty(Host.exceptions);
	}
}
