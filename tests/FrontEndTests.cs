/*
 * Drives the intro, main menu, mode-select and menu-extra components through the Host harness.
 * Each test resets the harness, builds components on fresh GameObjects with the small factories
 * below, and seeds PlayerPrefs. It then advances frames or seconds and asserts on objects, saved
 * keys and the list of loaded scenes. Each test ends by checking that Host.exceptions is empty, so
 * an error thrown during an update fails the test even when every visible assert passes.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FrontEndTests
{
	/// <summary>
	/// Every helper below builds through this, so each component sits on its own new GameObject
	/// unless a test adds it to an existing one.
	/// </summary>
	static T Add<T>(string name = "o") where T : Component, new() { return new GameObject(name).AddComponent<T>(); }
	/// <summary>
	/// Starting inactive lets a test see a screen switched on, since activeSelf reads false until
	/// the code under test activates it.
	/// </summary>
	static GameObject Off(string name = "o") { var g = new GameObject(name); g.SetActive(false); return g; }
	/// <summary>
	/// Only maxValue is set, so the slider's range is 0 to max and a saved value must fit inside
	/// it, e.g. sensitivity 450 in a 1000 bar.
	/// </summary>
	static Slider Bar(float max) { var s = Add<Slider>(); s.maxValue = max; return s; }
	/// <summary>
	/// The clip length is what tests wait past, e.g. the three-second unlock jingle.
	/// </summary>
	static AudioSource Audio(float length) { var a = Add<AudioSource>(); a.clip = new AudioClip("clip", length); return a; }
	static void Int(string key, int v) { PlayerPrefs.SetInt(key, v); }

	// The intro scene
	static DalteRelIntro Intro()
	{
		// The logo starts active and the three screens start hidden, so each switch between
		// screens can be seen.
		var d = Add<DalteRelIntro>("Intro");
		d.ok = Add<Animator>();
		d.intro = Audio(5);
		d.logo = new GameObject("Logo");
		d.warningscreen = Off(); d.namingscreen = Off(); d.mad = Off();
		d.nameinput = Add<TMP_InputField>();
		d.cam = Add<Camera>();
		return d;
	}

	[Fact]
	public void IntroWarningThenNameLoadsTutorial()
	{
		// The name is saved before the intro exists so the naming screen can prefill it.
		Host.Reset();
		PlayerPrefs.SetString("PlayerName", "Ann");
		var d = Intro();
		// At 2.1 seconds the "ok" trigger has been sent and the intro plays; the next checks fall
		// at 7.1 and 12.1 seconds.
		Host.Run(2.1f);
		Assert.True(d.ok.triggers.Contains("ok") && d.intro.isPlaying);
		Host.Run(5f);
		Assert.True(d.warningscreen.activeSelf && !d.logo.activeSelf);
		Host.Run(5f);
		Assert.Equal(1, PlayerPrefs.GetInt("achievement10"));
		// Return, held while the warning shows, opens naming with the saved name filled in.
		Host.HoldKey(KeyCode.Return);
		Host.Frame();
		Assert.True(d.namingscreen.activeSelf && !d.warningscreen.activeSelf && d.nameinput.text == "Ann");
		d.nameinput.text = "Bob";
		// Accepting then one frame saves the typed name over the old one and loads scene 8 as the
		// only load.
		d.CheckName(true);
		Host.Frame();
		Assert.Equal("Bob", PlayerPrefs.GetString("PlayerName"));
		Assert.Equal(new[] { 8 }, Host.loadedScenes);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void IntroRefusesEachBadName()
	{
		// Each name is tried in upper case, so the check must ignore case; a Reset starts each
		// pass, so no earlier pass leaves a name saved.
		foreach (string n in new[] { "exampleuserone", "lego", "exampleusertwo", "exampleuserthree", "exampleuserfour", "evil skibidi toilet 1", "evil skibidi toilet 2", "evil skibidi toilet 3", "exampleuserfive", "exampleusersix" })
		{
			Host.Reset();
			var d = Intro();
			d.NameScreen();
			d.nameinput.text = n.ToUpper();
			d.CheckName(true);
			// A refused name shows the mad object, closes naming, saves nothing and loads no
			// scene.
			Assert.True(d.mad.activeSelf && !d.namingscreen.activeSelf && !PlayerPrefs.HasKey("PlayerName"));
			Assert.Empty(Host.loadedScenes);
			Assert.Empty(Host.exceptions);
		}
		// a saved bad name: mad as naming opens
		Host.Reset();
		// The saved name is in mixed case and trips the refusal as soon as NameScreen runs, before
		// anything is typed.
		PlayerPrefs.SetString("PlayerName", "Lego");
		var e = Intro();
		e.NameScreen();
		Assert.True(e.mad.activeSelf);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void IntroF9AndSkipToMenuOnceTutorialDone()
	{
		Host.Reset();
		Int("tutorialcompleted", 1);
		var d = Intro();
		// With the tutorial done, F9 then Return skip the intro: three seconds later no "ok"
		// trigger has been sent and the field holds fixed filler text.
		Host.HoldKey(KeyCode.F9);
		Host.Frame();
		Host.HoldKey(KeyCode.Return);
		Host.Run(3f);
		Assert.Empty(d.ok.triggers);
		Assert.Equal("lorem ipsum dolor sit amet", d.nameinput.text);
		// Because tutorialcompleted is 1, accepting loads scene 1 rather than scene 8.
		d.CheckName(true);
		Host.Frame();
		Assert.Equal(new[] { 1 }, Host.loadedScenes);
		Assert.Empty(Host.exceptions);
	}

	// The main menu's settings
	static MenuController Menu()
	{
		// The menu's own source plays a 60-second clip on awake; the unlock test checks whether it
		// keeps playing or is swapped out.
		var m = Audio(60).gameObject.AddComponent<MenuController>();
		m.GetComponent<AudioSource>().playOnAwake = true;
		m.sensitivity = Bar(1000); m.renderdistance = Bar(10); m.volume = Bar(1); m.scrollspeed = Bar(1);
		m.flashinglights = Add<Toggle>(); m.audiopause = Add<Toggle>(); m.subtitles = Add<Toggle>();
		m.skipvoicelines = Add<Toggle>(); m.nocrashing = Add<Toggle>(); m.debugmenuon = Add<Toggle>();
		// The three freaky toggles cover the timedmode, speedy and ultrahardmode keys.
		m.freakymodifiers = new[] { Add<Toggle>(), Add<Toggle>(), Add<Toggle>() };
		m.modifiers = new[] { Off(), Off() };
		m.skipvoicelinebutton = Off(); m.extras = Off();
		m.logo = Add<Image>();
		// Plain and special logos, skies and clips are separate objects, so a test can tell by
		// reference which set the menu chose.
		m.corruptedlogo = new Sprite(); m.bladlologo = new Sprite();
		m.corruptedsky = new Material(); m.bladlosky = new Material();
		m.bladlointro = new AudioClip("bladlo", 60);
		m.introlayers = new[] { Audio(60) };
		return m;
	}

	[Fact]
	public void SettingsFillFromSavedAndSave()
	{
		Host.Reset();
		var floats = new[] { "mousesensitivity", "renderdistance", "gamevolume", "invscrollspeed" };
		// The saved floats 450, 7, 0.4 and 0.5 must reach the four sliders after one frame, and
		// the volume also sets AudioListener.volume.
		for (int i = 0; i < 4; i++) PlayerPrefs.SetFloat(floats[i], new[] { 450, 7, 0.4f, 0.5f }[i]);
		foreach (string k in new[] { "subtitles", "timedmode", "speedy", "ultrahardmode", "nocrash", "achievement6", "skipescapelines" }) Int(k, 1);
		Int("flashinglights", 0); Int("audiopause", 0);
		var m = Menu();
		// Both toggles are on before the first frame, so their 0 in the string below shows that
		// the saved 0 overrides the toggle state.
		m.flashinglights.isOn = m.audiopause.isOn = true;
		Host.Frame();
		Assert.Equal(new[] { 450f, 7, 0.4f, 0.5f }, new[] { m.sensitivity.value, m.renderdistance.value, m.volume.value, m.scrollspeed.value });
		Assert.Equal(0.4f, AudioListener.volume);
		var toggles = new[] { m.flashinglights, m.audiopause, m.subtitles, m.freakymodifiers[0], m.freakymodifiers[1], m.freakymodifiers[2], m.nocrashing, m.skipvoicelines, m.debugmenuon };
		Assert.Equal("001111110", string.Concat(System.Array.ConvertAll(toggles, t => t.isOn ? "1" : "0")));
		// Every toggle is inverted and each Update method is called by hand, as a UI event would
		// call it, so each method writes its own key.
		foreach (Toggle t in toggles) t.isOn = !t.isOn;
		m.sensitivity.value = 300; m.renderdistance.value = 3; m.volume.value = 0.8f; m.scrollspeed.value = 0.1f;
		m.UpdateSensitivity(); m.UpdateRenderDistance(); m.UpdateVolume(); m.UpdateScrollSpeed();
		m.UpdateFlashingLights(); m.UpdateAudioPause(); m.UpdateSubtitles(); m.UpdateFreaky(); m.UpdateSpeedy();
		m.UpdateUltraHard(); m.UpdateCrashing(); m.UpdateVoiceSkip(); m.UpdateDebugMenu();
		Assert.Equal(new[] { 300f, 3, 0.8f, 0.1f }, System.Array.ConvertAll(floats, PlayerPrefs.GetFloat));
		Assert.Equal(0.8f, AudioListener.volume);
		var keys = new[] { "flashinglights", "audiopause", "subtitles", "timedmode", "speedy", "ultrahardmode", "nocrash", "skipescapelines", "DebugMenuActive" };
		// The saved digits are the flipped values, e.g. flashinglights goes from 0 to 1 and
		// subtitles from 1 to 0.
		Assert.Equal("110000001", string.Concat(System.Array.ConvertAll(keys, k => PlayerPrefs.GetInt(k).ToString())));
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void MenuShowsWhatIsUnlocked()
	{
		Host.Reset();
		// With these keys and the saved player name, both modifier panels and the extras show,
		// along with the special logo, sky and playing intro clip.
		Int("FunModifiersUnlocked", 1); Int("purgatorymode", 2);
		PlayerPrefs.SetString("PlayerName", "BriMetra");
		var m = Menu();
		Host.Frame();
		Assert.True(m.modifiers[0].activeSelf && m.modifiers[1].activeSelf && m.extras.activeSelf);
		var a = m.GetComponent<AudioSource>();
		Assert.True(m.logo.sprite == m.bladlologo && RenderSettings.skybox == m.bladlosky && a.clip == m.bladlointro && a.isPlaying);
		Assert.Empty(Host.exceptions);
		// After a second Reset with only purgatorymode 1, the menu shows the corrupted logo and
		// sky, starts the intro layers and leaves its own source silent.
		Host.Reset();
		Int("purgatorymode", 1);
		m = Menu();
		Host.Frame();
		Assert.False(m.modifiers[0].activeSelf || m.extras.activeSelf);
		Assert.True(m.logo.sprite == m.corruptedlogo && RenderSettings.skybox == m.corruptedsky && m.introlayers[0].isPlaying);
		Assert.False(m.GetComponent<AudioSource>().isPlaying);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void ResetDataResetsItsGroupThenReloadsMenu()
	{
		// groups: ranks, achievements, settings, progress
		var groups = new[] { "", "1101", "1000", "0100", "0010", "0001" };
		for (int type = 1; type <= 5; type++)
		{
			Host.Reset();
			Int("storyrank", 2); Int("achievement3", 1); Int("tutorialcompleted", 1);
			PlayerPrefs.SetFloat("gamevolume", 0.3f);
			var m = Menu();
			Host.Frame();
			m.ResetData(type);
			// The reload lands between 0.4 and 0.6 seconds after ResetData, and scene 1 is the
			// only load.
			Host.Run(0.4f);
			Assert.Empty(Host.loadedScenes);
			Host.Run(0.2f);
			Assert.Equal(new[] { 1 }, Host.loadedScenes);
			Assert.Equal(groups[type], $"{PlayerPrefs.GetInt("storyrank") / 6}{1 - PlayerPrefs.GetInt("achievement3")}{(int)PlayerPrefs.GetFloat("gamevolume")}{1 - PlayerPrefs.GetInt("tutorialcompleted")}");
			Assert.Empty(Host.exceptions);
		}
	}

	[Fact]
	public void TutorialCopyPausesUntilBegin()
	{
		Host.Reset();
		var gc = Add<GameController>("GameController");
		gc.enabled = false;
		var m = Add<MenuController>("Tutorial");
		m.tutorial = true;
		m.gc = gc;
		// The cursor starts locked so the test can see the tutorial copy free it and then lock it
		// again.
		Cursor.lockState = CursorLockMode.Locked;
		Host.Run(1f);
		// After one second the copy has stopped time, marked the game paused and not pausable, and
		// unlocked the cursor; Begin saves tutorialcompleted, hides the copy and reverses each of
		// those changes.
		Assert.True(Time.timeScale == 0 && gc.gamepaused && !gc.canpause && Cursor.lockState == CursorLockMode.None);
		m.Begin();
		Host.Frame();
		Assert.Equal(1, PlayerPrefs.GetInt("tutorialcompleted"));
		Assert.True(!m.gameObject.activeSelf && Time.timeScale == 1 && !gc.gamepaused && gc.canpause && Cursor.lockState == CursorLockMode.Locked);

		// the next school run: tutorial done, the copy hides
		m = Add<MenuController>("Tutorial");
		// This copy has no gc set; with the tutorial done, it hides on its first frame and time
		// stays at 1.
		m.tutorial = true;
		Host.Frame();
		Assert.True(!m.gameObject.activeSelf && Time.timeScale == 1);
		Assert.Empty(Host.exceptions);
	}

	// Mode select and progress.
	[Fact]
	public void ModeButtonsAndFunModifiersSaveKeys()
	{
		Host.Reset();
		var b = Add<LoadSceneButton>();
		b.SceneId = 2;
		b.endless = true;
		// keys() joins EndlessMode, DebugHell, HardMode and StartFromBoss into one digit string.
		System.Func<string> keys = () => "" + PlayerPrefs.GetInt("EndlessMode") + PlayerPrefs.GetInt("DebugHell") + PlayerPrefs.GetInt("HardMode") + PlayerPrefs.GetInt("StartFromBoss");
		b.LoadScene();
		// Each LoadScene writes all four keys, so a flag cleared on the button is saved as 0
		// instead of keeping the old 1.
		Assert.Equal("1000", keys());
		b.endless = false;
		b.debugtrialmode = b.hardmode = b.startfromboss = true;
		b.LoadScene();
		Assert.Equal("0111", keys());
		b.startfromboss = false;
		// startfromphase2 saves StartFromBoss as 2, and resettimescale brings back time scale 1
		// and unpaused audio as scene 5 loads.
		b.startfromphase2 = b.resettimescale = AudioListener.pause = true;
		b.SceneId = 5;
		Time.timeScale = 0;
		b.LoadScene();
		Assert.Equal("0112", keys());
		Assert.True(Time.timeScale == 1 && !AudioListener.pause);
		Assert.Equal(new[] { 2, 2, 5 }, Host.loadedScenes);
		b.RageQuit();
		Assert.True(Host.quit);
		var f = Add<FunModifiers>();
		// All five fields share one Toggle, so switching it on once lets every Update method save
		// 1; switching it off changes only the key whose method is called next.
		f.lap2 = f.slip = f.hellmode = f.cubes = f.eventchaos = Add<Toggle>();
		f.lap2.isOn = true;
		var fun = new[] { "Lap2Portal", "Slippery", "HellMode", "MysteryCubes", "EventChaos" };
		f.UpdateLap2(); f.UpdateSlippery(); f.UpdateHellMode(); f.UpdateCubeMode(); f.UpdateEventChaos();
		Assert.All(fun, k => Assert.Equal(1, PlayerPrefs.GetInt(k)));
		f.slip.isOn = false;
		f.UpdateSlippery();
		Assert.Equal(0, PlayerPrefs.GetInt("Slippery"));
		f.ResetAll();
		Assert.All(fun, k => Assert.Equal(0, PlayerPrefs.GetInt(k)));
		Assert.Empty(Host.exceptions);
	}

	/// <summary>
	/// Builds a mode card whose image sprite starts unset and whose play and boss buttons start
	/// hidden.
	/// </summary>
	static ModeUnlock Mode(string key)
	{
		var u = Add<ModeUnlock>(key);
		u.playerprefname = key;
		u.modeimage = new Sprite();
		u.img = Add<Image>(); u.txt = Add<Image>();
		u.playbutton = Off(); u.bossbutton = Off();
		return u;
	}

	[Fact]
	public void ModesRankScoreAndAchievementsShownBySavedKeys()
	{
		// Both keys get the same v. The hard card shows its image and play button only at 1. The
		// delete card's play button shows at 1 and 2 and its boss button only at 2, though no key
		// named delete is ever saved.
		foreach (int v in new[] { 0, 1, 2 })
		{
			Host.Reset();
			Int("hardunlocked", v);
			Int("purgatorymode", v);
			ModeUnlock hard = Mode("hardunlocked"), del = Mode("delete");
			Host.Frame();
			Assert.Equal(v == 1 ? hard.modeimage : null, hard.img.sprite);
			Assert.Equal(new[] { v == 1, v > 0, v == 2 }, new[] { hard.playbutton.activeSelf, del.playbutton.activeSelf, del.bossbutton.activeSelf });
			Assert.Empty(Host.exceptions);
		}
		Host.Reset();
		Int("hardmoderank", 2); Int("EndlessScore", 42); Int("achievement4", 1);
		RankScript r = Add<RankScript>(), none = Add<RankScript>();
		r.playerpref = "hardmoderank";
		// hardmoderank 2 picks ranks[2], which is "B"; the second script has no key and leaves its
		// text empty.
		r.ranks = new[] { "S", "A", "B", "C", "D", "F", "None" };
		r.texto = Add<TMP_Text>(); none.texto = Add<TMP_Text>();
		var h = Add<EndlessHighScore>();
		h.texto = Add<TMP_Text>();
		AchievementScript a = Add<AchievementScript>(), locked = Add<AchievementScript>();
		foreach (var x in new[] { a, locked })
		{
			// Name and description share one text object, so an unlocked entry ends on its
			// description; a locked one leaves the text empty and the icon unset.
			x.nametext = x.desctext = Add<TMP_Text>(); x.iconimg = Add<Image>();
			x.namee = "Best Buddies"; x.desc = "Be friends"; x.icon = new Sprite();
		}
		a.id = "achievement4";
		locked.id = "achievement5";
		Host.Frame();
		Assert.Equal("Your current best rank on this mode: B", r.texto.text);
		Assert.Equal("", none.texto.text);
		Assert.Equal("Highest memes collected: 42", h.texto.text);
		Assert.True(a.desctext.text == "Be friends" && a.iconimg.sprite == a.icon);
		Assert.True(locked.nametext.text == "" && locked.iconimg.sprite == null);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void UnlockModeUnlocksOnceWithJingleThenMenu()
	{
		Host.Reset();
		var u = Add<UnlockMode>();
		u.texto = Add<TMP_Text>(); u.othertext = Add<TMP_Text>();
		u.othertext.text = "YOU UNLOCKED";
		// The key and the mode name are set at once, but scene 1 loads only after the three-second
		// jingle ends, between 2.9 and 3.1 seconds.
		u.audioplayer = Audio(3);
		u.playerpref = "hardunlocked";
		u.modename = "HARD MODE";
		Host.Frame();
		u.Unlock();
		Host.Run(2.9f);
		Assert.True(PlayerPrefs.GetInt("hardunlocked") == 1 && u.texto.text == "HARD MODE");
		Assert.Empty(Host.loadedScenes);
		Host.Run(0.2f);
		Assert.Equal(new[] { 1 }, Host.loadedScenes);

		// already unlocked: straight back to the menu
		u.Unlock();
		// A repeat unlock writes ITSLOADING, empties the second text and loads scene 1 again
		// straight away.
		Assert.Equal("ITSLOADING|", u.texto.text + "|" + u.othertext.text);
		Assert.Equal(new[] { 1, 1 }, Host.loadedScenes);
		// a hard mode win unlocks the fun modifiers instead
		Int("HardMode", 1);
		u.Unlock();
		Assert.True(PlayerPrefs.GetInt("FunModifiersUnlocked") == 1 && u.texto.text == "FUN MODIFIERS" && u.audioplayer.isPlaying);
		Assert.Empty(Host.exceptions);
	}

	// Menu extras.
	[Fact]
	public void MenuMusicLayersAndShuffle()
	{
		Host.Reset();
		// With purgatorymode 1, every layer's pitch lies between 0.7 and 2 after the first frame.
		Int("purgatorymode", 1);
		var m = Add<MenuMusicScript>();
		m.layer = new AudioSource[9];
		for (int i = 0; i < 9; i++) { m.layer[i] = Audio(60); m.layer[i].volume = 0; }
		Host.Frame();
		Assert.All(m.layer, l => Assert.InRange(l.pitch, 0.7f, 2f));
		// AddLayer raises layer 3 to full volume at once; RemoveLayer returns it to 0 within 60
		// seconds.
		m.AddLayer(3);
		Assert.Equal(1, m.layer[3].volume);
		m.RemoveLayer(3);
		Host.Run(60f);
		Assert.All(m.layer, l => Assert.Equal(0, l.volume));
		// After whymustyoubelikethisunity, at least one layer is at full volume within 60 seconds.
		m.whymustyoubelikethisunity();
		Host.Run(60f);
		Assert.Contains(m.layer, l => l.volume == 1);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void CursorSwitchesAndQuitPicksAMessage()
	{
		Host.Reset();
		var c = Add<SwitchCursorSprite>();
		c.hover = new Texture2D(); c.normal = new Texture2D();
		// Switch and SwitchBack set the global cursor texture to the hover and normal textures.
		c.Switch();
		Assert.Same(c.hover, Cursor.texture);
		c.SwitchBack();
		Assert.Same(c.normal, Cursor.texture);
		// The panel is activated only after its eight sprites and texts are filled; one frame
		// later, the index of the shown text picks the matching sprite.
		var q = Off().AddComponent<QuitMessages>();
		q.icon = Add<Image>(); q.quittext = Add<TMP_Text>();
		q.sprites = new Sprite[8]; q.texts = new string[8];
		for (int i = 0; i < 8; i++) { q.sprites[i] = new Sprite(); q.texts[i] = "quit " + i; }
		q.gameObject.SetActive(true);
		Host.Frame();
		Assert.Same(q.sprites[System.Array.IndexOf(q.texts, q.quittext.text)], q.icon.sprite);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void MusicTvPlaysSongButtonsAndSwitchesTypes()
	{
		Host.Reset();
		var tv = Add<MusicTvScript>();
		tv.musicplayer = Add<AudioSource>();
		// Title, type and composer share one text object, so the composer line is what that text
		// reads last.
		tv.songtitle = tv.songtype = tv.composedby = Add<TMP_Text>();
		tv.songtypetext = Add<TMP_Text>();
		// Type 0 has an empty name and object, so Q and E cycle through types 1 to 4 and wrap: Q
		// from 1 goes to 4, and E from 4 goes back to 1.
		tv.songtypenames = new[] { "", "A", "B", "C", "D" };
		tv.songtypes = new[] { Off(), new GameObject("A"), Off(), Off(), Off() };
		tv.notes = Off("Notes");
		var spin = Add<MusicNoteSpin>("Note");
		// The note hangs under the hidden notes object and turns each frame once the notes show.
		spin.transform.SetParent(tv.notes.transform);
		spin.tv = tv; spin.note = spin.transform;
		var b = Add<SongButton>("Button");
		b.gameObject.AddComponent<BoxCollider>().isTrigger = true;
		b.tv = tv;
		(b.sprite = Add<SpriteRenderer>()).color = Color.red;
		b.buttons = new[] { new Sprite(), new Sprite() };
		b.song = new AudioClip("song", 2);
		b.songbpm = 120;
		b.songcomposer = "Dalte";
		var player = Add<BoxCollider>("Player").transform;
		// The player starts 10 units away, so only the second frame's move onto the trigger at the
		// origin starts the song.
		player.position = new Vector3(0, 0, 10);
		Host.Frame();
		player.position = Vector3.zero;
		Host.Frame();
		Assert.Equal("Composed by: Dalte", tv.composedby.text);
		Assert.True(tv.musicplayer.isPlaying && tv.notes.activeSelf && b.sprite.sprite == b.buttons[1]);
		// While the song plays, the ambient light takes the button sprite's red colour.
		Assert.Equal(Color.red, RenderSettings.ambientLight);
		float y = spin.transform.eulerAngles.y;
		Host.Frame();
		Assert.NotEqual(y, spin.transform.eulerAngles.y);
		player.position = new Vector3(0, 0, 10);
		// The song lasts two seconds; by 2.1 seconds the button sprite, the notes and the composer
		// line are back to idle.
		Host.Run(2.1f);
		Assert.True(b.sprite.sprite == b.buttons[0] && !tv.notes.activeSelf);
		Assert.Equal("Composed by: Nobody", tv.composedby.text);
		Host.HoldKey(KeyCode.Q);
		Host.Frame();
		Assert.True(tv.songtypetext.text == "<Q D E>" && tv.songtypes[4].activeSelf && !tv.songtypes[1].activeSelf);
		Host.HoldKey(KeyCode.E);
		Host.Frame();
		Assert.True(tv.songtypetext.text == "<Q A E>" && tv.songtypes[1].activeSelf && !tv.songtypes[4].activeSelf);
		// Escape loads scene 1.
		Host.HoldKey(KeyCode.Escape);
		Host.Frame();
		Assert.Equal(new[] { 1 }, Host.loadedScenes);
		Assert.Empty(Host.exceptions);
	}
}
