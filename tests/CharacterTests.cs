/*
 * Checks each character of the school once Hai is mad: Hai's boings, catches, delay and blocked
 * states, Kon's groundings, the horse, Sabri's flinging and Hansy's toll. School builds the scene
 * and leaves on only the named children of Characters, Until runs frames up to a time limit, and
 * Sub reads the current subtitle. Caught and Hansy start their case with Again and School. Caught
 * puts Hai on the player under a chosen mode, and Hansy walks the player at a stopped Hansy.
 * Results are read from subtitle text, points text, PlayerPrefs, Host.loadedScenes and the audio
 * one-shot lists.
 */
using System;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

public class CharacterTests
{
	// the story school once Hai is mad, with only the named characters out
	static GameController School(params string[] keep)
	{
		// Subtitles are switched on before Build, because the tests read spoken lines through Sub.
		PlayerPrefs.SetInt("subtitles", 1);
		GameController gc = SchoolScene.Build();
		gc.MakeHaiMad();
		// Only direct children of Characters are toggled; a child is kept on only if its name is
		// in keep, so School() with no names hides them all.
		foreach (Transform t in gc.Characters.transform) t.gameObject.SetActive(Array.IndexOf(keep, t.name) >= 0);
		return gc;
	}

	static void Until(Func<bool> done, float max)
	{
		// The condition is checked before each frame, so nothing runs if it already holds; a
		// timeout does not fail here, and the assertion after the call catches it.
		for (float end = Host.time + max; !done() && Host.time < end;) Host.Frame();
	}

	/// <summary>
	/// The collider is a trigger unless told otherwise; the returned object is what callers tag or
	/// add components to.
	/// </summary>
	static GameObject Box(string name, Vector3 pos, Vector3 size, bool trigger = true)
	{
		GameObject go = new GameObject(name);
		go.transform.position = pos;
		BoxCollider b = go.AddComponent<BoxCollider>();
		b.size = size;
		b.isTrigger = trigger;
		return go;
	}

	static string Sub(GameController gc) { return gc.sm.subtitletext.text; }

	// a fresh scene for the next case of a test, once the last ran clean
	static void Again()
	{
		Assert.Empty(Host.exceptions);
		Host.Reset();
	}

	[Fact]
	public void HaiBoingsTowardThePlayerAndCatchingThemLoadsScene3()
	{
		Host.Reset();
		GameController gc = School("Hai");
		// After 5.2 s the first boing has put him between z 160 and 175, heading for the player.
		Host.Run(5.2f);
		Assert.Contains("*BOING!*", Sub(gc));
		Assert.Equal(gc.playerpos.position, gc.haiagent.destination);
		float z = gc.hai.transform.position.z;
		Assert.InRange(z, 160, 175);
		// A second later he is at exactly the same z, so he moves in separate boings rather than
		// gliding.
		Host.Run(1);
		Assert.Equal(z, gc.hai.transform.position.z);
		Until(() => gc.hai.jumpscarecam.activeSelf, 40);
		Assert.Equal("Hai", PlayerPrefs.GetString("killer"));
		Assert.False(gc.sm.gameObject.activeInHierarchy);
		Assert.False(gc.ps.mainCameraCamera.enabled);
		// At the moment of the jump scare no scene has loaded yet; the load of scene 3 is expected
		// within the next 1.6 s.
		Assert.Empty(Host.loadedScenes);
		Host.Run(1.6f);
		Assert.Equal(new[] { 3 }, Host.loadedScenes);
		Assert.Single(gc.audioplayer.oneShots, s => System.Array.IndexOf(gc.hai.jumpscares, s) >= 0); // once, not once a frame
		Assert.Empty(Host.exceptions);
	}

	// Hai next to the player in each mode; returns the school after the jump scare
	static GameController Caught(Action<GameController> mode)
	{
		Again();
		GameController gc = School("Hai");
		// The mode runs after Build but before any frame, so the flags it sets are in place when
		// the catch happens.
		mode(gc);
		Host.Frame();
		// Warping onto the player after one frame makes the catch happen within the 2 s run.
		gc.haiagent.Warp(gc.playerpos.position);
		Host.Run(2);
		return gc;
	}

	[Fact]
	public void HaiCatchEndsByMode()
	{
		Host.Reset();
		Caught(gc => gc.tutorial = true);
		// In the tutorial the catch loads scene 8.
		Assert.Equal(new[] { 8 }, Host.loadedScenes);
		GameController e = Caught(gc => PlayerPrefs.SetInt("EndlessMode", 1));
		// In Endless the catch shows the results panel, hides Characters and gives the player
		// camera back.
		Assert.True(e.resultsendless.activeInHierarchy);
		Assert.False(e.Characters.activeSelf);
		Assert.True(e.ps.mainCameraCamera.enabled);
		// del is filled inside the lambda, which Caught runs, so it is declared out here for the
		// checks afterwards.
		NavMeshAgent del = null;
		GameController p = Caught(gc =>
		{
			gc.purgatorymode = true;
			GameObject d = new GameObject("Delete");
			d.SetActive(false);
			gc.deletenpc = d.AddComponent<DeleteAi>();
			del = gc.deletenpc.agent = d.AddComponent<NavMeshAgent>();
		});
		Assert.True(p.hai.ui.activeSelf);
		Assert.True(p.hai.frozensprite.activeSelf);
		// In purgatory Hai is frozen with his ui shown, and the Delete agent is sent to where he
		// stands.
		Assert.Equal(p.hai.transform.position, del.destination);
		GameObject gate = null;
		GameController m = Caught(gc =>
		{
			gc.minigamemode = true;
			gate = new GameObject("Gate");
			MiniigameController mc = gc.hai.mc = new GameObject("Minigame").AddComponent<MiniigameController>();
			mc.gc = gc;
			mc.music = gc.music;
			mc.playerpos = gc.playerpos;
			mc.spawnpositions = new[] { gate.transform };
			// The one gate serves as every npc group, every gate and the only spawn position, so
			// the catch sends the player to it at z -10.
			mc.npcs = mc.gates = new[] { gate };
			gate.transform.position = new Vector3(0, 0, -10);
		});
		Assert.True(gate.activeSelf);
		Assert.True(m.hai.ui.activeSelf);
		Assert.Equal(-10, m.playerpos.position.z);
		// In minigame mode the catch loads no scene.
		Assert.Empty(Host.loadedScenes);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void HaiDelayStaysWithinBoundsAndUltraHardAngersHimMore()
	{
		Host.Reset();
		PlayerPrefs.SetInt("ultrahardmode", 1);
		GameController gc = School("Hai");
		Host.Frame();
		gc.hai.DecreaseDelay(5);
		Host.Frame();
		// DecreaseDelay(5) would take the delay below zero, but it is expected to stop at 0.001;
		// the -5 call likewise stops at 2.1.
		Assert.Equal(0.001f, gc.hai.boingdelay);
		gc.hai.DecreaseDelay(-5);
		Host.Frame();
		Assert.Equal(2.1f, gc.hai.boingdelay);
		gc.hai.DecreaseDelay(0.1f);
		// From 2.1, a decrease of 0.1 gives 2.0, and ultra hard is expected to take a further
		// 0.035, giving 1.965.
		Assert.Equal(2 - 0.035f, gc.hai.boingdelay, 3);
		gc.hai.TempDelayDecrease(0.5f);
		// TempDelayDecrease(0.5) takes 1.965 down to 1.465.
		Assert.Equal(1.465f, gc.hai.boingdelay, 3);
		Host.Run(10);
		// Ten seconds later the delay is expected between 1.87 and 1.9, so the temporary cut no
		// longer applies in full.
		Assert.InRange(gc.hai.boingdelay, 1.87f, 1.9f);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void FrozenSleepingOrLollipopHaiNeitherBoingsNorCatchesAndHeWandersWhileThePlayerIsInvisible()
	{
		Host.Reset();
		GameController gc = School("Hai");
		HaiAi hai = gc.hai;
		// The same oneShots list is read throughout, so its count is the running total of boings.
		var shots = hai.boingplayer.oneShots;
		Host.Frame();
		// An Ice trigger tagged Freeze at Hai's spot freezes him; he is then put on the player to
		// show that a frozen Hai does not catch.
		Box("Ice", hai.transform.position, Vector3.one).tag = "Freeze";
		Host.Frame();
		gc.haiagent.Warp(gc.playerpos.position);
		Host.Run(14.5f);
		Assert.Empty(shots);
		Assert.True(hai.frozensprite.activeSelf);
		// The freeze is expected to last between 14.5 and 15.5 s; once it ends, the next boing
		// comes with the normal sprite.
		Host.Run(1);
		Assert.Single(shots);
		Assert.True(hai.normalsprite.activeSelf);
		gc.haiagent.Warp(new Vector3(0, 0, 100));
		hai.FallAsleep();
		// Asleep, he does not boing for 29 s, and the second boing comes by 30.5 s.
		Host.Run(29);
		Assert.Single(shots);
		Assert.True(hai.sleepingsprite.activeSelf);
		Host.Run(1.5f);
		Assert.Equal(2, shots.Count);
		hai.lollipop = true;
		// With the lollipop he sits on the player for 5 s without boinging or setting off the jump
		// scare.
		gc.haiagent.Warp(gc.playerpos.position);
		Host.Run(5);
		Assert.Equal(2, shots.Count);
		Assert.False(hai.jumpscarecam.activeSelf);
		hai.lollipop = false;
		gc.haiagent.Warp(new Vector3(0, 0, 100));
		gc.ps.TurnInvisible(20);
		Host.Run(2.5f);
		Assert.Equal(3, shots.Count);
		// While the player is invisible his boing goes to one of his wander points instead of to
		// the player.
		Assert.Contains(gc.haiagent.destination, Array.ConvertAll(hai.wanderpoints, t => t.position));
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void KonSeesThePlayerRunAndGroundsThem()
	{
		Host.Reset();
		GameController gc = School("Kon");
		KonAi kon = gc.kon;
		// At x -3 Kon, the only character on, sees the player sprint forward with Shift held.
		gc.playerpos.position = new Vector3(-3, 0, 0);
		Host.HoldKey(KeyCode.LeftShift);
		Host.SetAxis("Forward", 1);
		Host.Run(1.5f);
		Assert.Contains("Hey let's do a race!", Sub(gc));
		Until(() => kon.barrier.activeSelf, 5);
		Host.ReleaseKey(KeyCode.LeftShift);
		Host.SetAxis("Forward", 0);
		Host.Frame();
		// The grounding moves the player to x -30 and z 20 to 21, takes 150 points, and shows 16
		// seconds on the detention text.
		Assert.Equal(-30, gc.playerpos.position.x);
		Assert.InRange(gc.playerpos.position.z, 20, 21);
		Assert.Equal("-150", gc.pointstext.text);
		Assert.Equal("you're GROUNDED!<br>16 seconds left", kon.detentiontext.text);
		Assert.Contains("You're grounded for...", Sub(gc));
		EffectVisualizer bar = gc.inv.sec.visualisers[0];
		// The first effect bar is expected to show its fifth graphic while grounded.
		Assert.Same(bar.graphics[4], bar.graphic[0].sprite);
		Host.Run(2);
		Assert.Contains("15 seconds.", Sub(gc));
		// The barrier is still up at 15 s after the grounding and down by 16.2 s, after which the
		// detention text goes back to its idle line.
		Host.Run(13);
		Assert.True(kon.barrier.activeSelf);
		Host.Run(1.2f);
		Assert.False(kon.barrier.activeSelf);
		Assert.Equal("hello i am bob the chalkboard's brother", kon.detentiontext.text);
		Assert.Empty(Host.exceptions);
	}

	// Each grounding lasts what Kon says; the fifth never ends and gives achievement 3 (index), "Million Seconds".
	[Fact]
	public void GroundingsLastWhatKonSaysAndTheFifthIsForever()
	{
		Host.Reset();
		// Frames of 0.05 s keep the end of each grounding within the 1.5 s margin checked below.
		Host.frameTime = 0.05f;
		GameController gc = School("Kon");
		KonAi kon = gc.kon;
		// Kon's spoken lengths for the first four groundings, in seconds.
		int[] said = { 15, 20, 25, 40 };
		for (int g = 0; g < 5; g++)
		{
			kon.angry = true;
			Until(() => kon.barrier.activeSelf, 20);
			float start = Host.time;
			Host.Run(2.5f);
			Assert.Contains(g < 4 ? said[g] + " seconds" : "milion seconds", Sub(gc));
			// The fifth grounding does not end, so the loop stops before waiting for it; its
			// checks come after the loop.
			if (g == 4) break;
			Until(() => !kon.barrier.activeSelf, 60);
			Assert.InRange(Host.time - start, said[g], said[g] + 1.5f);
		}
		Host.Run(60);
		Assert.True(kon.barrier.activeSelf);
		Assert.Equal("you're GROUNDED! <br>milion seconds left", kon.detentiontext.text);
		Assert.Equal("Million Seconds", gc.ac.popuptext.text);
		Assert.Equal(1, PlayerPrefs.GetInt("achievement4"));
		// Five groundings of 150 points each give -750.
		Assert.Equal("-750", gc.pointstext.text);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void KonSeesSodaAndTheFacultyZoneButNotAnInvisiblePlayer()
	{
		Host.Reset();
		foreach (bool invisible in new[] { false, true })
		{
			Again();
			GameController gc = School("Kon");
			// Item 3 is collected, then right-clicked into use.
			gc.inv.Collect(3);
			Host.Frame();
			if (invisible) gc.ps.TurnInvisible(20);
			Host.Click(1);
			Host.Run(0.1f);
			// Kon reacts to the use only when the player is visible.
			Assert.Equal(!invisible, Sub(gc).Contains("Hey i saw you doing this!"));
			Assert.Equal(!invisible, gc.kon.angry);
		}
		Again();
		GameController f = School("Kon");
		// A trigger named FacultyZone just ahead of the player at z 4; walking into it draws Kon's
		// line and a grounding.
		Box("FacultyZone", new Vector3(0, 0, 4), new Vector3(6, 10, 2));
		Host.SetAxis("Forward", 1);
		Host.Run(0.5f);
		Assert.Contains("Hey! What are you doing here?!", Sub(f));
		Until(() => f.kon.barrier.activeSelf, 10);
		Assert.Equal("-150", f.pointstext.text);
		Assert.Empty(Host.exceptions);
	}

	static Horse Horse(GameController gc, Vector3 pos)
	{
		// The horse uses a solid box rather than a trigger, so it can be clicked.
		Horse horse = Box("Horse", pos, new Vector3(2, 1, 1), false).AddComponent<Horse>();
		horse.player = gc.playerpos;
		horse.inv = gc.inv;
		horse.render = horse.gameObject.AddComponent<SpriteRenderer>();
		horse.balon = new Sprite();
		return horse;
	}

	// unseen by Kon, the horse's guilt runs out in its ten seconds
	[Fact]
	public void TheHorsesGuiltRunsOut()
	{
		Host.Reset();
		GameController gc = School();
		Horse(gc, new Vector3(0, 0, 5));
		Host.Frame();
		Host.Click(0);
		Host.Frame();
		// Clicking the horse sets rulebreak index 5.
		Assert.True(gc.inv.rulebreak[5]);
		// With Kon hidden, the flag is expected to clear by itself within 10.1 s.
		Host.Run(10.1f);
		Assert.False(gc.inv.rulebreak[5]);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void TheHorseOrLeavingDetentionGroundsThePlayerAgain()
	{
		Host.Reset();
		GameController gc = School("Kon");
		KonAi kon = gc.kon;
		// The zone sits at x -30, z 20, where a grounding puts the player, and the horse stands 3
		// m in front of it at z 23.
		DetentionZone zone = Box("DetentionZone", new Vector3(-30, 0, 20), new Vector3(4, 10, 4)).AddComponent<DetentionZone>();
		zone.kon = kon;
		zone.inv = gc.inv;
		Horse horse = Horse(gc, new Vector3(-30, 0, 23));
		kon.angry = true;
		Until(() => kon.barrier.activeSelf, 20);
		Host.Run(1.8f);
		// Clicking the horse while grounded shows its balloon sprite and draws Kon's line, and a
		// second grounding brings points to -300.
		Host.Click(0);
		Host.Run(0.1f);
		Assert.Same(horse.balon, horse.render.sprite);
		Assert.Contains("Hey that's my horse!", Sub(gc));
		Until(() => gc.pointstext.text == "-300", 5);
		Host.Run(1.8f);
		// Stepping backward out of the detention zone gets a third grounding (-450), this one of
		// 26 seconds.
		Host.SetAxis("Forward", -1);
		Host.Run(0.5f);
		Assert.Contains("Hey! What are you doing here?!", Sub(gc));
		Host.SetAxis("Forward", 0);
		Until(() => gc.pointstext.text == "-450", 10);
		Assert.Equal("you're GROUNDED!<br>26 seconds left", kon.detentiontext.text);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void CleaningSabriFlingsThePlayerAndNpcs()
	{
		Host.Reset();
		GameController gc = School("Sabri", "Kon");
		// Kon gets the fling and push scripts so Sabri has an NPC to fling.
		gc.kon.gameObject.AddComponent<SabriFlingScript>();
		gc.kon.gameObject.AddComponent<GetPushedScript>();
		// Until the troom object is tagged Sabri she is not cleaning; this can take up to 110 s.
		Until(() => gc.troom.tag == "Sabri", 110);
		Host.Run(0.1f);
		Vector3 dir = gc.sabri.velocity.normalized;
		// The test puts the player 6 m ahead of her along her heading and expects a BANG that
		// throws them more than 20 m from that spot.
		Vector3 at = gc.troom.transform.position + dir * 6;
		gc.playerpos.position = at;
		Host.Run(0.5f);
		Assert.Contains("*BANG!*", Sub(gc));
		Assert.True(Vector3.Distance(gc.playerpos.position, at) > 20);
		at = gc.troom.transform.position + dir * 6;
		NavMeshAgent kon = gc.kon.GetComponent<NavMeshAgent>();
		kon.Warp(at);
		Host.Run(0.5f);
		Assert.True(Vector3.Distance(kon.transform.position, at) > 20);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void FrozenSabriStopsAndFlingsNobody()
	{
		Host.Reset();
		GameController gc = School("Sabri");
		Until(() => gc.troom.tag == "Sabri", 110);
		Host.Run(0.1f);
		// Freezing her stops her: she and the player standing on her spot keep their positions for
		// 1 s, and she is moving again after 15 s.
		Box("Ice", gc.troom.transform.position, Vector3.one).tag = "Freeze";
		Host.Run(0.1f);
		Vector3 at = gc.troom.transform.position;
		Assert.True(gc.troom.frozensprite.activeSelf);
		gc.playerpos.position = at;
		Host.Run(1);
		Assert.Equal(at, gc.troom.transform.position);
		Assert.Equal(at, gc.playerpos.position);
		Host.Run(15);
		Assert.NotEqual(at, gc.troom.transform.position);
		Assert.Empty(Host.exceptions);
	}

	// Hansy stopped and blocking; the player walks at her from 20 m before
	static GameController Hansy(int item, bool invisible, out float z)
	{
		Again();
		GameController gc = School("Hansy");
		if (item > 0) gc.inv.Collect(item);
		HansyAi h = gc.hansy.GetComponent<HansyAi>();
		// Wait until Hansy's block is up; the player is then placed 20 m behind her and walks
		// forward for a second.
		Until(() => h.block.activeSelf, 30);
		if (invisible) gc.ps.TurnInvisible(20);
		z = h.transform.position.z;
		gc.playerpos.position = h.transform.position - new Vector3(0, 0, 20);
		Host.SetAxis("Forward", 1);
		Host.Run(1);
		return gc;
	}

	[Fact]
	public void HansyBlocksAsksAndLetsThePlayerPassForTheSelectedItem()
	{
		Host.Reset();
		GameController gc = Hansy(3, false, out float z);
		Assert.Matches("Stop right there!|Give me something AWESOME!", Sub(gc));
		Host.Run(2);
		Assert.Contains("Thank you! I'm gonna let you pass.", Sub(gc));
		// Item 3 from Collect is the one she takes, emptying slot index 1 and setting the item
		// text to Nothing.
		Assert.Equal(0, gc.inv.item[1]);
		Assert.Equal("Nothing", gc.inv.text.text);
		Assert.True(gc.playerpos.position.z > z + 5);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void HansyRefusesEmptyHandsAndLetsAnInvisiblePlayerBy()
	{
		Host.Reset();
		GameController gc = Hansy(0, false, out float z);
		Host.Run(2);
		Assert.Contains("You have nothing! You're not going this way!", Sub(gc));
		// With nothing to give she keeps the player short of her position.
		Assert.True(gc.playerpos.position.z < z);
		gc = Hansy(0, true, out z);
		// An invisible player draws no line and walks past her.
		Assert.Equal("", Sub(gc));
		Host.Run(2);
		Assert.True(gc.playerpos.position.z > z + 5);
		Assert.Empty(Host.exceptions);
	}
}
