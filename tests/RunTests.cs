/*
 * Drives the story-school scene from SchoolScene.Build through whole runs. Each test resets Host
 * and builds the scene, then moves the player with Go, clicks, or calls GameController methods
 * directly. It advances time with Host.Frame or Host.Run and checks the controller's texts, flags,
 * music, time scale and PlayerPrefs. Every test ends by asserting that Host.exceptions is empty,
 * so an error thrown anywhere during the run fails it even when the other checks pass.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

// The run in the story school: start and modes, pages and quiz, exits and win, game over, pause.
public class RunTests
{
	static GameController School()
	{
		// subtitles are switched on before the scene is built, so the subtitle line that Sub reads
		// is filled in
		PlayerPrefs.SetInt("subtitles", 1);
		return SchoolScene.Build();
	}

	static string Sub(GameController gc) { return gc.sm.subtitletext.text; }

	static void Press(KeyCode k) { Host.HoldKey(k); Host.Frame(); Host.ReleaseKey(k); }

	// the player is at (x, z) for a while: the triggers there fire
	static void Go(GameController gc, float x, float z, float seconds = 0.1f)
	{
		gc.playerpos.position = new Vector3(x, 0, z);
		Host.Run(seconds);
	}

	// the buttons stop shuffling, then the player clicks a right or a wrong one
	static void Answer(QuizScript q, bool right)
	{
		Host.Run(1);
		// right picks the button whose answerid matches the asked question; false picks the first
		// button that does not match, which is a wrong answer
		q.buttons.First(b => (b.answerid == q.randomquestion) == right).SubmitAnswer();
		Host.Frame();
	}

	[Theory]
	[InlineData("HellMode", "Regular mode (Modified)")]
	[InlineData("Slippery", "Regular mode (Modified)")]
	[InlineData("EndlessMode", "Endless mode")]
	[InlineData("DebugHell", "THE TRIAL")]
	[InlineData("HardMode", "Hard mode")]
	[InlineData("purgatorymode", "GET OUT")]
	[InlineData("timedmode", "Regular mode<br>+ Timed mode")]
	[InlineData("speedy", "Regular mode<br>+ Speedy mode")]
	[InlineData("ultrahardmode", "Regular mode<br>+ Ultra hard mode")]
	public void EachModeKeyShowsItsModeAtTheStart(string key, string mode)
	{
		Host.Reset();
		GameController gc = School();
		// the mode key is set after the build, and 0.6 seconds pass before the mode text is read
		PlayerPrefs.SetInt(key, 1);
		Host.Run(0.6f);
		Assert.Equal(mode, gc.modetext.text);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void TheDoorSpeaksItsLinesInTurnUntilHaiIsScary()
	{
		Host.Reset();
		GameController gc = School();
		for (int i = 0; i < 5; i++)
		{
			Go(gc, 0, -8);
			Assert.Same(gc.doorlines[System.Math.Min(i, 3)], gc.happyhaiaudio.clip);
			Assert.Contains(gc.doorlinetexts[System.Math.Min(i, 3)], Sub(gc));
			// stepping back to the origin leaves the door trigger, so the next visit enters it
			// again
			Go(gc, 0, 0);
		}
		gc.ActivateScary();
		Go(gc, 0, 0);
		Assert.Null(Object.FindObjectOfType<DoorRequirement>());
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void LeavingTheAngerTriggerMakesHaiMad()
	{
		Host.Reset();
		GameController gc = School();
		// the player is already inside the trigger when Hai turns scary
		Go(gc, 0, 30);
		gc.ActivateScary(); // as a wrong answer does
		Go(gc, 0, 30);
		Assert.False(gc.Characters.activeSelf);
		// moving out to z 90 is what sets Hai off: the characters come back, happy Hai goes and
		// the trigger removes itself
		Go(gc, 0, 90);
		Assert.True(gc.Characters.activeSelf);
		Assert.False(gc.happyhai.activeSelf);
		Assert.Null(Object.FindObjectOfType<AngerHaiTrigger>());
		Assert.Matches("getmad[01]", gc.audioplayer.oneShots.Single().name);
		Assert.Matches("EXCUSE ME\\?!|OK THAT'S IT YOU'RE DONE FOR!", Sub(gc));
		// music 5 stays off outside endless mode; the next test shows it starting there
		Assert.False(gc.music[5].isPlaying);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void MadHaiInEndlessBringsTheEndlessMusic()
	{
		Host.Reset();
		GameController gc = School();
		PlayerPrefs.SetInt("EndlessMode", 1);
		Host.Frame();
		gc.MakeHaiMad();
		Host.Frame();
		Assert.True(gc.music[5].isPlaying && gc.music[6].isPlaying && gc.endlessstuff.activeSelf);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void TheChaosNameClonesTheCharactersAtEachPageUntilTheWin()
	{
		Host.Reset();
		GameController gc = School();
		// the name is stored after the build and one frame runs before the page is taken
		PlayerPrefs.SetString("PlayerName", "EnableChaos");
		Host.Frame();
		gc.CollectMeme();
		Host.Run(0.5f);
		Assert.Equal(8, GameObject.FindGameObjectsWithTag("NpcClone").Length); // Hai and the seven others
		gc.Win();
		Host.Frame();
		Assert.Empty(GameObject.FindGameObjectsWithTag("NpcClone"));
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void ClickingAPageOpensTheQuizAndAPerfectQuizGivesTheBonusItem()
	{
		Host.Reset();
		GameController gc = School();
		GameObject first = GameObject.FindGameObjectsWithTag("Meme").First(p => p.transform.position.z == 30);
		// with the player at (0, 50) both pages are within reach, and the assertions below show
		// that only one of them is taken
		first.transform.position = new Vector3(4, 0, 60); // beside the second page: within reach too
		Go(gc, 0, 50);
		// stamina is set low so that the check for 100 shows the page refilled it
		gc.ps.stamina = 10;
		Host.Click(0);
		Host.Frame();
		Assert.Equal("1/4 Pages", gc.memetext.text);
		Assert.False(first == null); // the page clicked went, not this one
		Assert.Equal(100, gc.ps.stamina);
		// the quiz holds time at 0 until it closes
		Assert.Equal(0, Time.timeScale);
		QuizScript q = Object.FindObjectOfType<QuizScript>();
		Answer(q, true);
		Assert.Equal(50, gc.points);
		Assert.Equal(1, gc.correctanswers);
		Assert.Same(q.correct, q.results[0].sprite);
		// each right answer adds 50 points: 4 answers give 200
		for (int i = 1; i < 4; i++) Answer(q, true);
		Assert.Equal(200, gc.points);
		Assert.Equal(4, gc.correctanswers);
		Assert.Equal(0, Time.timeScale);
		// after the last answer the quiz closes within 3.1 seconds, time resumes and the perfect
		// score shows the bonus item
		Host.Run(3.1f);
		Assert.Null(Object.FindObjectOfType<QuizScript>());
		Assert.Equal(1, Time.timeScale);
		Assert.True(gc.bonusitem.activeSelf);
		Assert.True(gc.music[1].isPlaying);
		Assert.False(gc.scary);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void TheSecondQuizEndsOnAQuestionWithNoAnswerAndHaiTurnsScary()
	{
		Host.Reset();
		GameController gc = School();
		// one page is already counted, so the quiz opened here is the second one
		gc.memes = 1;
		// (0, 20) is 10 from the page at z 30 and within reach, while (0, 10) in the next test is
		// 20 away and out of it
		Go(gc, 0, 20);
		Host.Click(0);
		Host.Frame();
		QuizScript q = Object.FindObjectOfType<QuizScript>();
		for (int i = 0; i < 3; i++) Answer(q, true);
		// after three right answers the fourth question has no right button, so Answer(q, false)
		// gives the only possible click
		Assert.Equal("Click on the thing that isn't there!", q.questiontext.text);
		Assert.False(gc.scary);
		Answer(q, false);
		Assert.Same(q.wrong, q.results[3].sprite);
		Assert.True(gc.scary && gc.angrytrigger.activeSelf);
		Host.Run(3.5f);
		Assert.False(gc.bonusitem.activeSelf);
		Assert.False(gc.music[1].isPlaying);
		Assert.Contains("Leave.", Sub(gc));
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void PagesCountWithinReachHaiHurriesFromTheThirdAndTheLastStartsTheFinale()
	{
		Host.Reset();
		GameController gc = School();
		Go(gc, 0, 10); // 20 from the first page
		Host.Click(0);
		Host.Frame();
		Assert.Equal("0/4 Pages", gc.memetext.text);
		gc.CollectMeme();
		gc.CollectMeme();
		// two pages leave Hai's boingdelay at 2, and the third brings it down to 1.85, checked to
		// three decimals
		Assert.Equal(2, gc.hai.boingdelay);
		gc.CollectMeme();
		Assert.Equal(1.85f, gc.hai.boingdelay, 3);
		Assert.False(gc.music[2].isPlaying);
		gc.CollectMeme();
		// the finale music is checked only after one frame has passed following the fourth page
		Host.Frame();
		Assert.Equal("4/4 Pages", gc.memetext.text);
		Assert.True(gc.music[2].isPlaying);
		Assert.Contains("CONGRATULATIONS!", Sub(gc));
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void ExitsSlamShutAndTheWinShowsTheRankedResults()
	{
		Host.Reset();
		GameController gc = School();
		Host.Frame();
		for (int i = 0; i < 4; i++) gc.CollectMeme();
		gc.ActivateScary();
		gc.MakeHaiMad();
		// (-8, -20) is the first of the exit spots visited here; the first slam also turns the sky
		// angry
		Go(gc, -8, -20);
		Assert.Contains("*SLAM!*", Sub(gc));
		Assert.Contains("Wow, you really fell for it!", Sub(gc));
		Assert.True(gc.bombler.activeSelf && gc.music[3].isPlaying && gc.exitos[0].wall.activeSelf);
		Assert.Same(gc.angrysky, RenderSettings.skybox);
		Go(gc, 0, 0);
		// entering an exit that has already slammed does not raise the count
		Go(gc, -8, -20); // the same exit again
		Assert.Equal(1, gc.exits);
		Go(gc, 8, -20);
		Go(gc, -8, 200);
		Go(gc, 8, 200);
		Assert.Equal(3, gc.exits);
		// (8, 204) lies past the last exit; with Hai mad this is the win
		Go(gc, 8, 204);
		Assert.Contains("Wow, you win!", Sub(gc));
		Assert.False(gc.Characters.activeSelf);
		Assert.Equal(1, PlayerPrefs.GetInt("achievement6")); // escaped
		Assert.Equal(1, PlayerPrefs.GetInt("achievement7")); // no right answer
		Host.Run(4);
		Assert.True(gc.results.activeSelf);
		// no right answers give 0 points, so the score is the time bonus alone
		Assert.EndsWith("seconds (1400 points bonus)", gc.winscreen.minimizedtime.text);
		Assert.Equal("1400", gc.winscreen.texts[3].text);
		Assert.Equal(3, PlayerPrefs.GetInt("storyrank"));
		Assert.Empty(Host.exceptions);
	}

	[Theory]
	[InlineData(500, 0, -1, "1200", 3)] // no rank yet
	[InlineData(800, -900, 6, "-100", 0)] // a stored 6 is no rank yet
	[InlineData(1200, 2500, 5, "2500", 5)] // no time bonus; a better rank stays
	[InlineData(100, 3000, 4, "4400", 5)]
	public void TheResultsRankThePointsAndKeepTheBestRank(float time, int points, int stored, string score, int saved)
	{
		Host.Reset();
		GameController gc = School();
		if (stored >= 0) PlayerPrefs.SetInt("storyrank", stored);
		Host.Frame();
		gc.points = points;
		gc.winscreen.time = time;
		// showing the results object directly makes the win screen score the points and time set
		// just above
		gc.results.SetActive(true);
		Host.Run(0.2f);
		Assert.Equal(score, gc.winscreen.texts[3].text);
		Assert.Equal(saved, PlayerPrefs.GetInt("storyrank"));
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void ScaryButNotAngryAtTheWayOutIsGameOverByStupidity()
	{
		Host.Reset();
		GameController gc = School();
		GameObject[] lines = new GameObject[5];
		GameOverScript over = null;
		// scene 3 is built here when it loads, so the test keeps the GameOverScript and its five
		// lines to check
		Host.RegisterScene(3, () =>
		{
			over = new GameObject("GameOver").AddComponent<GameOverScript>();
			over.mario = over.gameObject.AddComponent<TMP_Text>();
			over.killedby = new GameObject("KilledBy").AddComponent<TMP_Text>();
			// all 24 texts are the same, so the killed-by check holds whichever entry is chosen
			over.killedbytexts = Enumerable.Repeat("killed by", 24).ToArray();
			for (int i = 0; i < 5; i++) { lines[i] = new GameObject("Line"); lines[i].SetActive(false); }
			over.textone = lines[0]; over.texttwo = lines[1]; over.textthree = lines[2]; over.textfour = lines[3]; over.textfive = lines[4];
		});
		Host.Frame();
		gc.ActivateScary();
		// scary Hai that has not been made mad turns the way out into a game over instead of a win
		Go(gc, 8, 204);
		Assert.Equal(new[] { 3 }, Host.loadedScenes);
		Assert.Equal("your stupidity", over.mario.text);
		Assert.Equal("killed by", over.killedby.text);
		Assert.Equal(1, PlayerPrefs.GetInt("achievement3"));
		Host.Run(0.8f);
		// after 0.8 seconds only the first line shows, and the rest follow within the next 4.5
		// seconds
		Assert.Equal(new[] { true, false, false, false, false }, lines.Select(l => l.activeSelf));
		Host.Run(4.5f);
		Assert.All(lines, l => Assert.True(l.activeSelf));
		Assert.Empty(Host.exceptions);
	}

	/// <summary>
	/// checks the four effects of pausing together: time scale, menu, global audio and cursor lock
	/// </summary>
	static void Paused(GameController gc, bool paused)
	{
		Assert.Equal(paused ? 0 : 1, Time.timeScale);
		Assert.Equal(paused, gc.pausemenu.activeSelf);
		Assert.Equal(paused, AudioListener.pause);
		Assert.Equal(paused ? CursorLockMode.None : CursorLockMode.Locked, Cursor.lockState);
	}

	[Fact]
	public void EscapePausesAndResumesAndTheMenuResumesOrRestarts()
	{
		Host.Reset();
		// scene 2 builds the school, so restarting the run can load it again
		Host.RegisterScene(2, () => School());
		Host.LoadScene(2);
		GameController gc = Object.FindObjectOfType<GameController>();
		Host.Frame();
		Press(KeyCode.Escape);
		Paused(gc, true);
		Press(KeyCode.Escape);
		Paused(gc, false);
		Press(KeyCode.Escape);
		// Unpause is the menu's resume path, and it must undo Escape just as a second Escape does
		gc.Unpause();
		Paused(gc, false);
		Press(KeyCode.Escape);
		gc.RestartRun();
		Host.Frame();
		Assert.Equal(new[] { 2 }, Host.loadedScenes);
		// the restart replaces the controller with a new one and leaves time running and audio
		// unpaused
		Assert.NotSame(gc, Object.FindObjectOfType<GameController>());
		Assert.Equal(1, Time.timeScale);
		Assert.False(AudioListener.pause);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void WithoutAudioPauseOnlyTheEscapeMusicPausesAndTheQuizCannotBePaused()
	{
		Host.Reset();
		GameController gc = School();
		// with audiopause at 0, Escape leaves global audio running and pauses only music 3, which
		// the second Escape resumes
		PlayerPrefs.SetInt("audiopause", 0);
		Host.Frame();
		gc.music[3].Play();
		Press(KeyCode.Escape);
		Assert.False(AudioListener.pause);
		Assert.False(gc.music[3].isPlaying);
		Press(KeyCode.Escape);
		Assert.True(gc.music[3].isPlaying);
		Go(gc, 0, 20);
		Host.Click(0);
		Host.Run(0.1f);
		// with the quiz open, Escape does not bring up the pause menu
		Press(KeyCode.Escape);
		Assert.False(gc.pausemenu.activeSelf);
		Assert.Empty(Host.exceptions);
	}
}
