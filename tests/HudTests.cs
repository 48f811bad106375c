/*
 * Tests the story school's caption manager and inventory HUD, built by SchoolScene.Build after
 * captions are switched on in the saved settings. Use collects an item and right-clicks to use it,
 * Press taps a key for one frame, and Shown reads the caption text. Each caption comes wrapped in
 * a colour tag, one line per caption.
 */
using UnityEngine;
using Xunit;

public class HudTests
{
	// The story school as its scene holds it, with subtitles on as the menu saved them.
	static GameController School()
	{
		PlayerPrefs.SetInt("subtitles", 1);
		return SchoolScene.Build();
	}

	static void Use(InventoryScript inv, int item)
	{
		inv.Collect(item);
		Host.Click(1);
		Host.Frame();
	}

	static string Shown(SubtitleManager sm) { return sm.subtitletext.text; }

	static void Press(KeyCode k) { Host.HoldKey(k); Host.Frame(); Host.ReleaseKey(k); }

	// Captions run in real time, so the quiz's stopped time doesn't stop them; they hold while the audio is paused
	[Fact]
	public void AnExitSlamHoldsThroughThePauseAndTheQuizIntroRunsInStoppedTime()
	{
		Host.Reset();
		var gc = School();
		// With one exit counted, GetExit shows the slam. Pausing at 0.5 seconds holds it, and
		// after unpausing it lasts 0.4 to 0.6 seconds more, about one unpaused second in all.
		gc.exits = 1;
		Host.Frame();
		gc.GetExit();
		Host.Run(0.5f);
		Press(KeyCode.Escape);
		Host.Run(2);
		Assert.True(AudioListener.pause);
		Assert.Equal("<color=#FFFFFF>*SLAM!*</color>", Shown(gc.sm));
		Press(KeyCode.Escape);
		Host.Run(0.4f);
		Assert.Equal("<color=#FFFFFF>*SLAM!*</color>", Shown(gc.sm));
		Host.Run(0.2f);
		Assert.Equal("", Shown(gc.sm));
		// Clicking at z 20 starts the quiz, which stops time, yet its lines still change three
		// seconds apart.
		gc.playerpos.position = new Vector3(0, 0, 20);
		Host.Click(0);
		Host.Frame();
		Host.Run(2.5f);
		Assert.Equal(0, Time.timeScale);
		Assert.Equal("<color=#FFFF00>You gotta pass my 10 tests okay?</color>", Shown(gc.sm));
		Host.Run(3);
		Assert.Equal("<color=#FFFF00>So just...</color>", Shown(gc.sm));
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void ChainAdvancesAndItsFirstLineRemovesIt()
	{
		Host.Reset();
		var sm = School().sm;
		sm.AddChained2DSubtitle(new[] { "CONGRATULATIONS!", "GET OUT" }, new[] { 1f, 1f }, new Color[] { Color.white, Color.red });
		// Colour 236, 190, 104 is written as hex ECBE68; the chain's line stacks above this
		// caption.
		sm.Add2DSubtitle("*Crunch*", 5, new Color32(236, 190, 104, 255));
		Host.Run(0.5f);
		Assert.Equal("<color=#FFFFFF>CONGRATULATIONS!</color>\n<color=#ECBE68>*Crunch*</color>", Shown(sm));
		Host.Run(1);
		Assert.Equal("<color=#FF0000>GET OUT</color>\n<color=#ECBE68>*Crunch*</color>", Shown(sm));
		// Removing the chain by its first line drops it even while its second line shows.
		sm.RemoveSubtitle("CONGRATULATIONS!");
		Host.Frame();
		Assert.Equal("<color=#ECBE68>*Crunch*</color>", Shown(sm));
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void CaptionsEndWithTheirTimeOrTheirSpeaker()
	{
		Host.Reset();
		var sm = School().sm;
		var kon = new GameObject("Kon");
		sm.Add3DSubtitle("Hey!", 5, Color.white, kon.transform);
		// The infinite caption lasts until it is removed by its text; the chain's two 0.5-second
		// lines are gone by 1.1 seconds.
		sm.Add3DSubtitle("AAA", float.PositiveInfinity, Color.white, sm.transform);
		sm.AddChained2DSubtitle(new[] { "a", "b" }, new[] { 0.5f, 0.5f }, new Color[] { Color.white, Color.white });
		Host.Run(1.1f);
		Assert.Equal("<color=#FFFFFF>Hey!</color>\n<color=#FFFFFF>AAA</color>", Shown(sm));
		// Destroying the speaker drops its caption within one short step.
		Object.Destroy(kon);
		Host.Run(0.04f);
		Assert.Equal("<color=#FFFFFF>AAA</color>", Shown(sm));
		sm.RemoveSubtitle("AAA");
		Host.Frame();
		Assert.Equal("", Shown(sm));
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void SettingOffOrHiddenShowsNoCaption()
	{
		Host.Reset();
		var sm = School().sm;
		// A caption added while the setting is off is kept but hidden; it shows once the setting
		// is on and visibility is restored.
		PlayerPrefs.SetInt("subtitles", 0);
		sm.Add2DSubtitle("*Gulp*", 5, Color.white);
		Host.Frame();
		Assert.Equal("", Shown(sm));
		PlayerPrefs.SetInt("subtitles", 1);
		sm.SetSubtitleVisibility(false);
		Host.Frame();
		Assert.Equal("", Shown(sm));
		sm.SetSubtitleVisibility(true);
		Host.Frame();
		Assert.Equal("<color=#FFFFFF>*Gulp*</color>", Shown(sm));
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void SodaUnlocksItsAchievementOnce()
	{
		Host.Reset();
		var inv = School().inv;
		Host.Frame();
		Use(inv, 3);
		Assert.Equal(1, PlayerPrefs.GetInt("achievement1"));
		Assert.True(inv.ac.popup.activeSelf);
		Assert.Equal("Soda Splash", inv.ac.popuptext.text);
		Host.Run(5.1f);
		Assert.False(inv.ac.popup.activeSelf);
		// A second soda leaves the popup hidden because the achievement is already saved.
		Use(inv, 3);
		Assert.False(inv.ac.popup.activeSelf);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void SpeedSnackBarRisesRunsOutAndFreesItsSlot()
	{
		Host.Reset();
		var inv = School().inv;
		var sec = inv.sec;
		var bar = sec.visualisers[0];
		Host.Frame();
		Use(inv, 10);
		Host.Run(3);
		// After three seconds the speed bar holds slot 0 with id 1, at height 0 and about 0.7
		// full.
		Assert.Equal(1, bar.id);
		Assert.Equal(0, bar.transform.position.y);
		Assert.InRange(bar.slide.value, 0.65f, 0.75f);
		Use(inv, 15);
		// The second speed snack reuses bar 0 instead of taking a new slot, so ammount stays 2.
		Use(inv, 10);
		Assert.Equal(new[] { 1, 5 }, new[] { bar.id, sec.visualisers[1].id });
		Assert.Equal(1, sec.visualisers[1].spottaken);
		Assert.Equal(2, sec.ammount);
		// By 21 seconds the speed bar has run out and freed slot 0, while the item-15 bar still
		// holds slot 1; the next speed snack takes slot 0 again.
		Host.Run(21);
		Assert.Equal(new[] { false, true }, new[] { sec.spotstaken[0], sec.spotstaken[1] });
		Assert.False(sec.visualiserstaken[1]);
		Assert.Equal(1, sec.ammount);
		Use(inv, 10);
		Assert.True(sec.spotstaken[0]);
		Assert.Equal(2, sec.ammount);
		Assert.Empty(Host.exceptions);
	}
}
