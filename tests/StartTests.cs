/*
 * Runs the start of the game two ways: through the built scene, with the player walking in, and
 * through Program.Main, driven by scripted console input. Player feeds Main its commands and reads
 * back what Main prints, working out its answer from that.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void WalkingIntoTheSchoolStartsTheGameWithAWelcome()
	{
		Host.Reset();
		PlayerPrefs.SetInt("subtitles", 1);
		GameController gc = SchoolScene.Build();
		Host.SetAxis("Forward", 1);
		Host.Run(1);
		Assert.True(gc.ps.transform.position.z > 8);
		Assert.True(gc.starttrigger == null); // StartGameOnEnter goes once used
		Assert.False(gc.music[0].isPlaying);
		Assert.True(gc.music[1].isPlaying);
		Assert.Single(gc.happyhaianim.triggers); // crazy, fall or bom
		Assert.True(gc.happyhaiaudio.isPlaying);
		Assert.Matches(">(\\*Incomprehensible noises\\*|OW!|a bom)<", gc.sm.subtitletext.text);
		Assert.Empty(Host.exceptions);
	}

	// a player at the start's input: walks to the first page, takes it and clicks the button whose printed picture is
	// what the printed question asks for
	sealed class Player : TextReader
	{
		public StringWriter screen = new StringWriter();
		Queue<string> lines = new Queue<string>(new[] { "axis Forward 1", "wait 2", "click", "wait 1", "answer", "wait 1" });

		/// <summary>
		/// each call hands out the next scripted line; null once the script is used up ends the
		/// input
		/// </summary>
		public override string ReadLine()
		{
			if (lines.Count == 0) return null;
			string line = lines.Dequeue(), seen = screen.ToString();
			if (line != "answer") return line;
			// the asked thing is read from the printed question, and each button's last printed
			// picture counts, since earlier printings go out of date as the buttons shuffle
			string thing = Regex.Match(seen, "Question: Click on the (.*)!").Groups[1].Value;
			return "click " + Regex.Matches(seen, "(Button\\d): (.*)").GroupBy(m => m.Groups[1].Value).Select(g => g.Last()).First(m => m.Groups[2].Value == thing).Groups[1].Value;
		}
	}

	[Fact]
	public void TheStartPrintsTheQuizPicturesAndAnAnswerFromThemGainsItsPoints()
	{
		Host.Reset();
		Player player = new Player();
		TextWriter console = Console.Out;
		Console.SetIn(player);
		Console.SetOut(player.screen);
		try { Program.Main(new[] { "subtitles=1" }); }
		finally { Console.SetOut(console); }
		Assert.Contains("Points: 50", player.screen.ToString());
		Assert.Empty(Host.exceptions);
	}
}
