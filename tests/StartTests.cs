/*
 * Starts the app fresh and checks that the splash leads to the Book scene with its topic layout
 * and arrows, that Darwin loops idle clips after waiting, and that an idle clip still plays when
 * its audio fails to load.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void SplashLoadsTheBookWithTheTopicsAndIdleClips()
	{
		var output = Fresh.Start();
		Assert.Equal("Book", Engine.sceneName);
		Assert.Equal("title topic-1", Fresh.Items("LT_UP"));
		Assert.Equal("topic-2", Fresh.Items("RT_UP"));
		Assert.False(Scenes.Find("ArrowLeft").activeSelf);
		Assert.True(Scenes.Find("ArrowRight").activeSelf);
		Fresh.Run("tap topic-1");
		Assert.Contains("tap topic-1: nothing was hit", output.ToString());

		Fresh.Run("wait 10");
		DarwinVideoController darwin = Fresh.Get<DarwinVideoController>("Darwin");
		Assert.True(darwin.isPlayingIdle);
		Assert.True(darwin.darwinVideo.IsPlaying);
		Assert.StartsWith("Video/idle-", darwin.darwinVideo.Path);
		// Splitting on the load message gives at least three pieces only if it appeared twice, so
		// at least two idle clips have loaded.
		Assert.True(output.ToString().Split("Darwin Video: video loaded idle-").Length >= 3);
		Assert.DoesNotContain("ERROR", output.ToString());

		// An idle clip whose sound can't be loaded still plays.
		foreach (Idle idle in DataWrapper.data.idles)
		{
			idle.audio = "missing";
		}
		Fresh.Run("wait 4");
		Assert.Contains("ERROR: Darwin Video: video audio error missing", output.ToString());
		Assert.True(darwin.darwinVideo.IsPlaying && !darwin.darwinVideo.Pause);
	}
}
