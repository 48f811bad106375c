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
}
