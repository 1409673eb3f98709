/*
 * Checks the overlays around the book: the help and credits panels with their shared ClickMask,
 * which buttons close the instructions, the purchase dialog, and the Demo scene's debug movie
 * player and easing book. Each test starts from Fresh.Start, so statics and captured output are
 * its own.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class OverlayTests
{
	static bool Active(string name)
	{
		return Scenes.Find(name).activeSelf;
	}

	[Fact]
	public void HelpAndCreditsShowAndHideTheirOverlays()
	{
		Fresh.Start();
		// Each panel opens together with ClickMask, and closing the panel hides both.
		Fresh.Run("press Help");
		Assert.True(Active("Mask") && Active("ClickMask"));
		Fresh.Run("press Mask");
		Assert.False(Active("Mask") || Active("ClickMask"));
		Fresh.Run("press Credits");
		Assert.True(Active("CreditsPanel") && Active("ClickMask"));
		Fresh.Run("press CreditsClose");
		Assert.False(Active("CreditsPanel") || Active("ClickMask"));
	}

	[Fact]
	public void TheInstructionsResetPauseAndPlayButtonsCloseThem()
	{
		Fresh.Start();
		Image icon = Scenes.Find("Pause").GetComponent<Image>();
		// Opening Help while paused resets the pause, so the icon reads "pause"; pressing Pause
		// then closes the instructions and pauses, showing "play".
		Fresh.Run("press Pause", "press Help");
		Assert.Equal("pause", icon.sprite.name);
		Fresh.Run("press Pause");
		Assert.False(Active("Mask"));
		Assert.Equal("play", icon.sprite.name);
		// Shuffle also closes the instructions, and starts shuffling.
		Fresh.Run("press Help", "press Shuffle");
		Assert.False(Active("Mask") || Active("ClickMask"));
		Assert.True(Fresh.Get<BatchPlayController>("Batch").isInShuffle);
	}

	[Fact]
	public void TheDialogCancelsOrOpensTheStoreAndUnlocksNothing()
	{
		var output = Fresh.Start();
		// topic-3 is locked, so its tap opens the dialog; Cancel closes it with the mask.
		Fresh.Run("tap Background", "wait 1", "tap ArrowRight", "wait 2", "tap topic-3", "press Cancel");
		Assert.False(Active("Dialog") || Active("ClickMask"));
		// With no dialog open, Purchase is only logged as ignored.
		Fresh.Run("press Purchase");
		Assert.Contains("press Purchase: ignored", output.ToString());
		// From the dialog, Purchase logs an OpenURL to Scenes.PurchaseUrl but leaves topic-3
		// locked, so a further tap doesn't make it the current topic.
		Fresh.Run("tap topic-3", "press Purchase");
		Assert.Contains("OpenURL: " + Scenes.PurchaseUrl, output.ToString());
		Assert.False(DataWrapper.GetItem("topic-3").enabled);
		Fresh.Run("tap topic-3");
		Assert.NotEqual("topic-3", DataWrapper.currentTopic);
	}

	[Fact]
	public void TheDebugPlayerPlaysAndPausesMovieAndAudioTogether()
	{
		Fresh.Start("Demo");
		OBDAVIA.MobileMovieTexture movie = Fresh.Get<OBDAVIA.MobileMovieTexture>("MoviePlayer");
		AudioSource audio = Fresh.Get<AudioSource>("MoviePlayer");
		// Play starts 4.ogg with its audio; the first Pause holds both, the second resumes both,
		// and 3.5 later both have stopped.
		Fresh.Run("gui Play");
		Assert.Equal("4.ogg", movie.Path);
		Assert.True(movie.IsPlaying && audio.isPlaying);
		Fresh.Run("gui Pause", "wait 1");
		Assert.True(movie.Pause);
		Assert.False(audio.isPlaying);
		Fresh.Run("gui Pause");
		Assert.False(movie.Pause);
		Assert.True(audio.isPlaying);
		Fresh.Run("wait 3.5");
		Assert.False(movie.IsPlaying || audio.isPlaying);
	}

	[Fact]
	public void TheDemoBookEasesToItsUpPoseAndBack()
	{
		Fresh.Start("Demo");
		BookClick book = Fresh.Get<BookClick>("Book");
		// A distance to the up pose that falls by over 0.5 between 0.1 and 3.1 shows the book
		// moving there; it ends within 0.5 degrees of that pose, and a second tap brings it within
		// 0.01 of the down pose.
		Fresh.Run("tap Book", "wait 0.1");
		float first = Vector3.Distance(book.transform.position, book.bookUpPos.transform.position);
		Fresh.Run("wait 3");
		Assert.True(first > Vector3.Distance(book.transform.position, book.bookUpPos.transform.position) + 0.5f);
		Assert.True(Quaternion.Angle(book.transform.rotation, book.bookUpPos.transform.rotation) < 0.5f);
		Fresh.Run("tap Book", "wait 3");
		Assert.True(Vector3.Distance(book.transform.position, book.bookDownPos.transform.position) < 0.01f);
	}
}
