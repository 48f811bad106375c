/*
 * Each test seeds the given mode keys as 1, builds the school and drives it with Walk, clicks and
 * direct calls on the GameController. It then checks timers, texts, saved results and scene loads.
 * Walk holds the Forward axis for a time and releases it, so distance depends on seconds passed,
 * and Count counts live objects by tag. Some tests set the player's position directly to trigger a
 * place instead of walking there.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

// Timed, endless, lap and fun-modifier modes in the story school with the mode keys the menu saves; the school holds what the modes bring out.
public class ModeTests
{
	static GameController School(params string[] keys)
	{
		foreach (string k in keys) PlayerPrefs.SetInt(k, 1);
		return SchoolScene.Build();
	}

	static void Walk(float seconds, float axis = 1)
	{
		Host.SetAxis("Forward", axis);
		Host.Run(seconds);
		Host.SetAxis("Forward", 0);
	}

	static int Count(string tag) { return GameObject.FindGameObjectsWithTag(tag).Length; }

	[Fact]
	public void TimedRunCountsDownAlarmsRingsAndClockoCatches()
	{
		Host.Reset();
		var gc = School("timedmode");
		Host.Frame();
		// The timed run starts at 20 seconds; at 9 left the alarm plays and music[0] is muted.
		Assert.Equal("20", gc.timer.text);
		Assert.Equal("Regular mode<br>+ Timed mode", gc.modetext.text);
		Host.Run(11);
		Assert.Equal("9", gc.timer.text);
		Assert.True(gc.runningoutoftime.isPlaying);
		Assert.Equal(0, gc.music[0].volume);
		Host.Run(9);
		// At zero the text empties, the ring plays, the clock animates, happy Hai hides and
		// Clock'o appears.
		Assert.Equal("", gc.timer.text);
		Assert.Contains(gc.ring, gc.audioplayer.oneShots);
		Assert.Contains("ring", gc.clock.triggers);
		Assert.False(gc.happyhai.activeSelf);
		Assert.True(gc.clocko.activeSelf);
		var clocko = gc.clocko.GetComponent<ClockoAi>();
		// Twenty seconds later Clock'o has caught the player, saved himself as killer and loaded
		// scene 3.
		Host.Run(20);
		Assert.Equal("Clock'o", PlayerPrefs.GetString("killer"));
		Assert.Equal(new[] { 3 }, Host.loadedScenes);
		Assert.Equal(new[] { clocko.jumpscaresound }, clocko.audioplayer.oneShots); // once, not once a frame
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void SpeedyClockoThawsAtHisSpeedyPace()
	{
		Host.Reset();
		var gc = School("speedy");
		gc.clocko.SetActive(true);
		var clocko = gc.clocko.GetComponent<ClockoAi>();
		var agent = gc.clocko.GetComponent<UnityEngine.AI.NavMeshAgent>();
		Host.Frame();
		// Speedy mode sets the agent speed to 80, and that speed must return after a freeze.
		Assert.Equal(80, agent.speed);
		var ice = new GameObject("Ice") { tag = "Freeze" };
		var box = ice.AddComponent<BoxCollider>();
		box.isTrigger = true;
		// A 20 by 10 by 20 trigger tagged Freeze, placed on Clock'o, freezes him within 0.1
		// seconds.
		box.size = new Vector3(20, 10, 20);
		ice.transform.position = gc.clocko.transform.position;
		Host.Run(0.1f);
		Assert.True(clocko.frozen);
		Object.Destroy(ice);
		while (clocko.frozen) Host.Frame();
		Assert.Equal(80, agent.speed);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void TimeGrowsByPageExitAndItemASwapNetsNothingAndTheAlarmStopsOverTen()
	{
		Host.Reset();
		var gc = School("timedmode");
		Host.Run(12);
		Assert.True(gc.runningoutoftime.isPlaying);
		gc.CollectMeme();
		Host.Frame();
		// At 12 seconds the timer reads 8, and a page adds 15 for 23. Being above 10 stops the
		// alarm and sets music[1] to 0.6.
		Assert.Equal("23", gc.timer.text);
		Assert.False(gc.runningoutoftime.isPlaying);
		Assert.Equal(0.6f, gc.music[1].volume);
		gc.GetExit();
		for (int i = 0; i < 4; i++) gc.inv.Collect(2);
		gc.bonusitem.GetComponent<PickupScript>().SwapItem(4);
		Host.Frame();
		// The exit, four item-2 pickups and the bonus swap together take the timer from 23 to 58.
		Assert.Equal("58", gc.timer.text);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void TimedEndlessClockoCatchEndsInTheEndlessResults()
	{
		Host.Reset();
		var gc = School("timedmode", "EndlessMode");
		// In timed endless, a Clock'o catch within 45 seconds shows the endless results and loads
		// no scene.
		Host.Run(45);
		Assert.True(gc.resultsendless.activeSelf);
		Assert.Empty(Host.loadedScenes);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void EndlessPagesCountPointsAndPeelsTheCatchSavesTheScoreTheMenuShows()
	{
		Host.Reset();
		var gc = School("EndlessMode");
		Host.Frame();
		Assert.Equal("0 Pages", gc.memetext.text);
		Assert.Equal("Endless mode", gc.modetext.text);
		for (int i = 0; i < 3; i++)
		{
			// The first page is 1.5 seconds of walking away and each later page 2.5 seconds more;
			// a click takes each one.
			Walk(i == 0 ? 1.5f : 2.5f);
			Host.Click(0);
			Host.Frame();
		}
		Assert.Equal("3 Pages", gc.memetext.text);
		Assert.NotEqual(0, Count("BananaPeel"));
		Walk(0.5f); // out of Hai's anger trigger
		Assert.Equal("150", gc.pointstext.text);
		Assert.True(gc.endlessstuff.activeSelf);
		Assert.True(gc.music[5].isPlaying);
		Host.Run(20);
		Assert.Equal("Hai", PlayerPrefs.GetString("killer"));
		Assert.True(gc.resultsendless.activeSelf);
		Assert.False(gc.endlessstuff.activeSelf);
		// The results put pages in texts[4] and points in texts[3]; EndlessScore keeps the page
		// count, 3, not the points.
		Assert.Equal(new[] { "3", "150" }, new[] { gc.endlesswin.texts[4].text, gc.endlesswin.texts[3].text });
		Assert.Equal(1, PlayerPrefs.GetInt("endlessrank"));
		Assert.Equal(3, PlayerPrefs.GetInt("EndlessScore"));
		Host.LoadScene(1); // the menu
		// A high-score component built in the menu scene reads that saved 3.
		var hs = new GameObject("HighScore").AddComponent<EndlessHighScore>();
		hs.texto = hs.gameObject.AddComponent<TMP_Text>();
		Host.Frame();
		Assert.Equal("Highest memes collected: 3", hs.texto.text);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void EndlessPageRespawnsAfter50sAwayFromThePlayerWhileHaiIsAngryAndAngerPays50AMinute()
	{
		Host.Reset();
		var gc = School("EndlessMode", "subtitles");
		Walk(1.5f);
		Host.Click(0);
		Host.Frame();
		// The taken page is the one at z 30, parked at y -500 while it is gone.
		Transform page = Object.FindObjectsOfType<MemePickupScript>().Single(m => m.transform.position.z == 30).transform;
		Assert.Equal(-500, page.position.y);
		Host.Run(55);
		Assert.Equal(-500, page.position.y); // Hai is not angry yet
		// Anger starts at about 56.5 seconds; from then, 1 + 0.04 + 59 seconds is just over a
		// minute, which earns the 50 points.
		gc.angry = true;
		Host.Run(1);
		Assert.Equal(-500, page.position.y); // the player is near
		// Moving 200 units away lets the page come back at y 5 with a caption.
		gc.playerpos.position = new Vector3(0, 0, 200);
		Host.Run(0.04f);
		Assert.Equal(5, page.position.y);
		Assert.Contains("*Page Respawns*", gc.sm.subtitletext.text);
		Host.Run(59);
		Assert.Equal("50", gc.pointstext.text);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void EndlessResultsRankThePointsWithTheHellBonusAndKeepTheHigherScore()
	{
		Host.Reset();
		PlayerPrefs.SetInt("EndlessScore", 9);
		PlayerPrefs.SetInt("endlessrank", 6); // reset by the menu
		var gc = School("EndlessMode", "HellMode");
		Host.Frame();
		// 19800 points show as 20100, so the hell bonus adds 300; that ranks 4, and EndlessScore
		// stays 9 because no pages were taken.
		gc.points = 19800;
		gc.EndEndless();
		Host.Run(0.2f);
		Assert.Equal("20100", gc.endlesswin.texts[3].text);
		Assert.Equal(4, PlayerPrefs.GetInt("endlessrank"));
		Assert.Equal(9, PlayerPrefs.GetInt("EndlessScore"));
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void LapPortalAtTheFinalePausesThenLap2AnOpenedExitThenAnExtraLap()
	{
		Host.Reset();
		var gc = School("Lap2Portal");
		var eo = gc.funmodifiersstuff[1].transform.Find("ExitOpener").GetComponent<ExitOpenerScript>();
		Host.Frame();
		// Four pages bring out the lap portal, funmodifiersstuff[0].
		for (int i = 0; i < 4; i++) gc.CollectMeme();
		Host.Frame();
		Assert.True(gc.funmodifiersstuff[0].activeSelf);
		Walk(1.5f);
		// The portal stops time for about two seconds, then places the player and Hai, walls every
		// exit, and starts music[4] and the rollerskates bombler.
		Assert.Equal(0, Time.timeScale);
		Host.Run(2.1f);
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(new Vector3(5, 0, 15), gc.playerpos.position);
		Assert.Equal(new Vector3(5, 1, 105), gc.haiobj.transform.position);
		Assert.All(gc.exitos, e => Assert.True(e.wall.activeSelf));
		Assert.True(gc.rollerskatesbombler.activeSelf);
		Assert.True(gc.music[4].isPlaying);
		// Clicking the opener at z -16 lowers the first exit's wall; standing at -8, -20 then
		// counts that exit.
		gc.playerpos.position = new Vector3(0, 0, -16);
		Host.Click(0);
		Host.Frame();
		Assert.False(gc.exitos[0].wall.activeSelf);
		Assert.True(eo.sprites[1].activeSelf);
		gc.playerpos.position = new Vector3(-8, 0, -20);
		Host.Frame();
		Assert.Equal(1, gc.exits);
		// Going back through the portal at z 25 starts the next lap: lapcount 3, exits back to 0,
		// 100 points and Ben hidden.
		gc.playerpos.position = new Vector3(0, 0, 25);
		Walk(0.5f);
		Host.Run(2.1f);
		Assert.Equal(3, gc.lapcount);
		Assert.Equal(0, gc.exits);
		Assert.Equal(100, gc.points);
		Assert.False(gc.ben.gameObject.activeSelf);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void RemoveExitUndoesTheFirstExit()
	{
		Host.Reset();
		var gc = School();
		for (int i = 0; i < 4; i++) gc.CollectMeme();
		gc.playerpos.position = new Vector3(-8, 0, -20);
		Host.Frame();
		Assert.Equal(1, gc.exits);
		Assert.True(gc.bombler.activeSelf);
		// RemoveExit reverses the first exit's exit count, sky, bombler, music[3] and beat
		// component.
		gc.RemoveExit();
		Host.Frame();
		Assert.Equal(0, gc.exits);
		Assert.Same(gc.d.skyboxes[1], RenderSettings.skybox);
		Assert.False(gc.bombler.activeSelf);
		Assert.False(gc.music[3].isPlaying);
		Assert.False(gc.bpm.enabled);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void HardModeFromTheMenuSpeedsNerfsItemsLightsAndRanksUnderItsKey()
	{
		Host.Reset();
		GameController gc = null;
		// Registering scene 2 lets the real hard-mode button load the school.
		Host.RegisterScene(2, () => gc = SchoolScene.Build());
		var play = new GameObject("HardModeButton").AddComponent<LoadSceneButton>();
		play.SceneId = 2;
		play.hardmode = true;
		play.LoadScene();
		Host.Run(0.04f);
		Assert.Equal("Hard mode", gc.modetext.text);
		// Hard mode sets Hai, Ben, Sabri and Hansy to speeds 75, 40, 65 and 100.
		Assert.Equal(new[] { 75f, 40, 65, 100 }, new[] { gc.hai.speed, gc.ben.speed, gc.sabri.speed, gc.hansy.speed });
		Assert.True(gc.purply.hard);
		gc.inv.Collect(3);
		Host.Click(1);
		Host.Frame();
		Assert.Contains(Object.FindObjectsOfType<GameObject>(), g => g.name == "NerfedSodaSplash(Clone)");
		gc.MakeHaiMad();
		Assert.True(gc.hardmodelighting.activeSelf);
		gc.Win();
		Host.Run(0.2f);
		// A hard-mode win saves hardmoderank and leaves storyrank unset.
		Assert.True(PlayerPrefs.HasKey("hardmoderank"));
		Assert.False(PlayerPrefs.HasKey("storyrank"));
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void SlipperyFirstExitBringsTheRollerskatesBomblerWithoutHaisLines()
	{
		Host.Reset();
		var gc = School("Slippery");
		for (int i = 0; i < 4; i++) gc.CollectMeme();
		gc.playerpos.position = new Vector3(-8, 0, -20);
		Host.Frame();
		Assert.Equal("Regular mode (Modified)", gc.modetext.text);
		// Slippery sets Hai's speed to 1000; its first exit brings the rollerskates bombler and
		// plays a clip other than exit1.
		Assert.Equal(1000, gc.hai.speed);
		Assert.Equal(1, gc.exits);
		Assert.True(gc.rollerskatesbombler.activeSelf);
		Assert.False(gc.bombler.activeSelf);
		Assert.NotSame(gc.exit1, gc.audioplayer.clip);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void HellModeWrongQuizAnswerSpawnsAHaiClone()
	{
		Host.Reset();
		var gc = School("HellMode");
		Walk(1.5f);
		Host.Click(0);
		Host.Run(1);
		// One second into the quiz no Hai exists; any button whose answerid differs from
		// randomquestion is wrong and spawns Hai(Clone).
		Assert.Empty(Object.FindObjectsOfType<HaiAi>());
		var q = Object.FindObjectOfType<QuizScript>();
		q.buttons.First(b => b.answerid != q.randomquestion).SubmitAnswer();
		Host.Frame();
		Assert.Equal("Hai(Clone)", Object.FindObjectOfType<HaiAi>().name);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void MysteryCubesComeWithHaisAngerATouchRandomizesAndTheCubeReturns()
	{
		Host.Reset();
		var gc = School("MysteryCubes");
		var cr = gc.funmodifiersstuff[2].GetComponent<CubeRandomizer>();
		Transform cube = gc.funmodifiersstuff[2].transform.Find("MysteryCube");
		Host.Frame();
		gc.MakeHaiMad();
		gc.Characters.SetActive(false); // the chase is not this job's
		Assert.Equal("Regular mode (Modified)", gc.modetext.text);
		Walk(1.6f);
		// After 1.6 seconds of walking the player reaches the cube: its text shows, one sound
		// plays and the cube parks at y -500; 30 seconds off it, the cube is back at y 5.
		Assert.True(cr.texto.activeSelf);
		Assert.NotEqual("", cr.randomtext.text);
		Assert.Same(cr.sfx, Assert.Single(cr.audioplayer.oneShots));
		Assert.Equal(-500, cube.position.y);
		Walk(0.5f, -1); // off the cube's place
		Host.Run(30);
		Assert.Equal(5, cube.position.y);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void EachCubeOutcomeChangesWhatItsTextSays()
	{
		Host.Reset();
		var gc = School();
		var cr = gc.funmodifiersstuff[2].GetComponent<CubeRandomizer>();
		Host.Frame();
		// Each entry is a text prefix, or several split by |, for the one state value at the same
		// index that the outcome may change.
		string[] says = { "Your speed", "You gained", "You started", "You turned", "Hai's|Hai gained", "Hai thinks|Hai realised", "Kon gained", "The speed of Kon", "Kon is", "Ben's speed", "Ben's delay", "Troom's speed", "Troom's cleaning", "Kathy", "David", "Purply's speed", "Purply's anger", "Spawned random", "big L", "Spawned more" };
		System.Func<float[]> state = () => new[] { gc.ps.speed, gc.ps.speedmultiplier, gc.ps.dizzy ? 1 : 0, gc.ps.invisible ? 1 : 0, gc.hai.boingdelay, gc.hai.endless ? 1 : 0, cr.konagent.speed, gc.kon.detentiontimespeed, gc.kon.angrysprite.activeSelf ? 1 : 0, gc.ben.speed, cr.ben.chasedelay, gc.sabri.speed, gc.troom.cleaningdelay, gc.hansy.speed, cr.davidagent.speed, cr.purplyagent.speed, gc.purply.anger, Count("Projectile"), gc.inv.audioplayer.oneShots.Count, Count("BananaPeel") };
		var seen = new HashSet<string>();
		// Seeds run until 24 distinct texts are seen, so outcomes whose text matches no prefix
		// must change none of the twenty values.
		for (int seed = 0; seen.Count < 24; seed++)
		{
			// Dizzy and invisible are cleared on each pass so that an outcome which sets them
			// registers a change.
			gc.ps.invisible = gc.ps.dizzy = false;
			float[] before = state();
			Host.Seed(seed);
			cr.Randomize();
			float[] after = state();
			string t = cr.randomtext.text;
			seen.Add(t);
			int k = System.Array.FindIndex(says, s => s.Split('|').Any(t.StartsWith));
			// k is the first matching entry, and the changed indices must be exactly k, or none
			// when k is -1.
			Assert.Equal(k < 0 ? new int[0] : new[] { k }, Enumerable.Range(0, 20).Where(i => before[i] != after[i]));
		}
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void EventChaosRunsEventsBackToBackFromTheStart()
	{
		Host.Reset();
		var gc = School("EventChaos");
		var ev = Object.FindObjectOfType<RandomEventsScript>();
		// With 0.1-second frames, the first event, Cat, starts on the first frame.
		Host.frameTime = 0.1f;
		Host.Frame();
		Assert.True(ev.eventtext.activeSelf);
		Assert.Equal("Cat :3", ev.infotext.text);
		Host.Run(6);
		Assert.False(ev.eventtext.activeSelf);
		// Six seconds on, the event title is hidden and 40 to 80 cats are out.
		Assert.InRange(Count("Cat"), 40, 80);
		while (ev.infotext.text == "Cat :3" && Host.time < 80) Host.Frame();
		// When the info text moves on, before 80 seconds, every cat is gone and the next event's
		// title shows.
		Assert.Equal(0, Count("Cat"));
		Assert.True(ev.eventtext.activeSelf);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void EachRandomEventStartsAndItsEndPutsThingsBack()
	{
		Host.Reset();
		var gc = School();
		var ev = Object.FindObjectOfType<RandomEventsScript>();
		Host.Frame();
		// state joins both time scales, the vending count, whether any cat exists, Hai's lollipop
		// flag, his normal sprite, the lollipop sprite and the laser flag.
		System.Func<string> state = () => $"{Time.timeScale} {gc.currenttimescale} {Count("VendingMachinePerson")} {Count("Cat") > 0} {gc.hai.lollipop} {gc.hai.normalsprite.GetComponent<SpriteRenderer>().enabled} {ev.lollipopsprite.activeSelf} {ev.crazylasers}";
		string calm = state();
		var during = new List<string>();
		for (int i = 1; i < 7; i++)
		{
			ev.StartEvent(i);
			Host.Run(2);
			during.Add(state());
			ev.EndEvent(i);
			Host.Frame();
			Assert.Equal(calm, state());
		}
		// Events 1 to 6 bring four vending people, no visible change, time scale 3, cats, lollipop
		// Hai with his normal sprite hidden, and lasers.
		Assert.Equal(new[] { "1 1 4 False False True False False", calm, "3 3 0 False False True False False", "1 1 0 True False True False False", "1 1 0 False True False True False", "1 1 0 False False True False True" }, during);
		Assert.Empty(Host.exceptions);
	}
}
