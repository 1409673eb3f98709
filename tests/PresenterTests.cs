/*
 * Drives the presenter chain (question voice-over, answer video, cut-aways, coins and expert
 * clips) and the shuffle, sequence and pause controls, and reads what loaded from the captured
 * output. Each test starts from Fresh.Start, and the properties look each controller up by object
 * name on every use. VoLoaded returns, in order, each id logged after "VO loaded ".
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PresenterTests
{
	static DarwinVideoController Darwin { get { return Fresh.Get<DarwinVideoController>("Darwin"); } }
	static BrollVideoController Broll { get { return Fresh.Get<BrollVideoController>("Broll"); } }
	static BatchPlayController Batch { get { return Fresh.Get<BatchPlayController>("Batch"); } }

	static string[] VoLoaded(System.IO.StringWriter output)
	{
		return Regex.Matches(output.ToString(), "VO loaded (\\S+)").Select(m => m.Groups[1].Value).ToArray();
	}

	[Fact]
	public void AQuestionIsReadOutThenAnsweredWithCutAwaysAndCoins()
	{
		Fresh.Start();
		// Tapping a question lowers the book, hides the logo, shows the question text and plays
		// its voice-over while the idle video keeps running.
		Fresh.Run("tap Background", "wait 1", "tap topic-1", "tap 1-1");
		Assert.False(Fresh.Get<BookGroupController>("BookGroup").isUp);
		Assert.False(Scenes.Find("Logo").activeSelf);
		Assert.Equal("What is the first question?", Darwin.questionText.text);
		Assert.Equal("1-1", Darwin.voAudioSource.clip.name);
		Assert.True(Darwin.voAudioSource.isPlaying);
		Assert.StartsWith("Video/idle-", Darwin.darwinVideo.Path);
		Assert.False(Darwin.darwinVideo.Pause);

		// 1.3 later the answer video and its audio take over, and the coins show for the item's
		// experts, Coin1 for E1 and Coin2 for E2.
		Fresh.Run("wait 1.3");
		Assert.Equal("Video/1-1.ogv", Darwin.darwinVideo.Path);
		Assert.False(Darwin.darwinVideo.Pause);
		Assert.Equal("1-1", Darwin.darwinAudioSource.clip.name);
		Assert.True(Darwin.darwinAudioSource.isPlaying);
		Assert.Equal(new[] { "Coin1 E1", "Coin2 E2" }, Fresh.Children("Coins")
			.Where(c => c.gameObject.activeSelf).Select(c => c.gameObject.name + " " + c.GetComponent<CoinController>().expert));
		Assert.False(Broll.brollTexture.activeSelf);

		// The cut-aways follow 1-1's brolls, 0.5 and 1.5: the first shows 0.5 into the answer, the
		// second 1 later, and 1 after that the cut-away is hidden and the presenter idles again.
		Fresh.Run("wait 0.5");
		Assert.True(Broll.brollTexture.activeSelf);
		Assert.Equal("Broll/1-1-1.ogv", Broll.brollVideo.Path);
		Fresh.Run("wait 1");
		Assert.Equal("Broll/1-1-2.ogv", Broll.brollVideo.Path);
		Assert.True(Broll.brollVideo.IsPlaying);
		Fresh.Run("wait 1");
		Assert.False(Broll.brollTexture.activeSelf);
		Assert.True(Darwin.isPlayingIdle);
		Assert.StartsWith("Video/idle-", Darwin.darwinVideo.Path);

		// The next question goes on over the idle clip, which keeps its sound, and its voice-over
		// runs to its end when that clip ends under it.
		Fresh.Run("tap Background", "wait 2.6");
		float time = Darwin.darwinAudioSource.time;
		Fresh.Run("tap 1-2");
		Assert.True(Darwin.darwinAudioSource.isPlaying && Darwin.darwinAudioSource.time > time);
		Fresh.Run("wait 0.9");
		Assert.True(Darwin.voAudioSource.isPlaying);
		Assert.StartsWith("Video/idle-", Darwin.darwinVideo.Path);
	}

	[Fact]
	public void AMissingVoiceOverIsLoggedAndNoAnswerPlays()
	{
		// 1-3 is unlocked by hand so the tap reaches the presenter; with no voice-over for it the
		// error is logged, idle stays, and nothing for 1-3 loads.
		var output = Fresh.Start();
		DataWrapper.GetItem("1-3").enabled = true;
		Fresh.Run("tap Background", "wait 1", "tap topic-1", "tap 1-3", "wait 2");
		Assert.Contains("ERROR: Darwin Video: VO not found 1-3", output.ToString());
		Assert.StartsWith("Video/idle-", Darwin.darwinVideo.Path);
		Assert.DoesNotContain("loaded 1-3", output.ToString());
	}

	[Fact]
	public void ACoinPlaysItsExpertAndReturnsThePresenterToIdle()
	{
		Fresh.Start();
		// Sequence plays topic-1 and Pause holds it; tapping Coin2 then plays that expert, whose
		// clip joins item and expert ids, 1-1 and E2 into "1-1E2".
		Fresh.Run("tap Background", "wait 1", "tap topic-1", "press Sequence", "wait 1.8", "press Pause", "tap Coin2", "wait 0.1");
		ExpertVideoController expert = Fresh.Get<ExpertVideoController>("Expert");
		Assert.True(expert.expertTexture.activeSelf);
		Assert.Equal("Expert/1-1E2.ogv", expert.expertVideo.Path);
		Assert.False(expert.expertVideo.Pause);
		Assert.Equal("1-1E2", expert.expertAudioSource.clip.name);
		Assert.True(expert.expertAudioSource.isPlaying);
		// The expert clip ends the sequence, clears the pause, stops the cut-away and leaves the
		// presenter idle.
		Assert.True(Darwin.isPlayingIdle);
		Assert.StartsWith("Video/idle-", Darwin.darwinVideo.Path);
		Assert.False(Broll.brollTexture.activeSelf);
		Assert.False(Broll.brollVideo.IsPlaying);
		Assert.False(Batch.isInSequence);
		Assert.Equal("sequence", Batch.sequenceIcon.GetComponent<Image>().sprite.name);
		Assert.Equal("pause", Scenes.Find("Pause").GetComponent<Image>().sprite.name);

		// 2.1 later the expert clip has ended and its texture is hidden.
		Fresh.Run("wait 2.1");
		Assert.False(expert.expertTexture.activeSelf);
	}

	[Fact]
	public void ShufflePlaysEnabledQuestionsUntilPressedAgain()
	{
		var output = Fresh.Start();
		// Shuffle draws only enabled questions: the four ids listed, never the locked 1-3.
		Fresh.Run("press Shuffle");
		Assert.True(Batch.isInShuffle);
		Assert.False(Scenes.Find("Logo").activeSelf);
		Assert.Equal("shuffle-stop", Batch.shuffleIcon.GetComponent<Image>().sprite.name);
		Fresh.Run("wait 9");
		string[] played = VoLoaded(output);
		Assert.True(played.Length >= 2);
		Assert.All(played, id => Assert.Contains(id, new[] { "1-1", "1-2", "2-1", "2-2" }));

		// Stopping clears the question and returns to idle, and no further voice-over loads in the
		// next 3.
		Fresh.Run("press Shuffle");
		Assert.False(Batch.isInShuffle);
		Assert.Equal("shuffle", Batch.shuffleIcon.GetComponent<Image>().sprite.name);
		Assert.Equal(string.Empty, Darwin.questionText.text);
		Assert.True(Darwin.isPlayingIdle);
		Fresh.Run("wait 3");
		Assert.Equal(played.Length, VoLoaded(output).Length);
	}

	[Fact]
	public void SequencePlaysTheOpenTopicInOrderThenEnds()
	{
		var output = Fresh.Start();
		// With no topic open, Sequence does nothing.
		Fresh.Run("press Sequence");
		Assert.False(Batch.isInSequence);
		// The first idle clip ends under the first voice-over, which goes on.
		Fresh.Run("tap Background", "wait 1", "tap topic-1", "wait 2.2", "press Sequence");
		Assert.True(Batch.isInSequence);
		Assert.Equal("sequence-stop", Batch.sequenceIcon.GetComponent<Image>().sprite.name);
		// In 8 the two unlocked questions of topic-1 play once each in order, with four idle clips
		// loaded over the run, and the sequence then ends on its own.
		Fresh.Run("wait 8");
		Assert.Equal(new[] { "1-1", "1-2" }, VoLoaded(output));
		Assert.Equal(new[] { "1-1", "1-2" }, Regex.Matches(output.ToString(), "video loaded (\\d-\\d)").Select(m => m.Groups[1].Value));
		Assert.Equal(4, Regex.Matches(output.ToString(), "video loaded idle-").Count);
		Assert.False(Batch.isInSequence);
		Assert.Equal("sequence", Batch.sequenceIcon.GetComponent<Image>().sprite.name);
	}

	[Fact]
	public void PauseHoldsThePlayersAndTheCutAwayDelay()
	{
		Fresh.Start();
		Image icon = Scenes.Find("Pause").GetComponent<Image>();
		// Pause 0.3 into the voice-over stops it, so the answer doesn't start and the presenter
		// stays idle for 2.
		Fresh.Run("tap Background", "wait 1", "tap topic-1", "tap 1-1", "wait 0.3", "press Pause");
		Assert.False(Darwin.voAudioSource.isPlaying);
		Fresh.Run("wait 2");
		Assert.StartsWith("Video/idle-", Darwin.darwinVideo.Path);
		Assert.Equal("play", icon.sprite.name);
		// Resuming for 1 brings the total to about 1.3, when the answer starts; pausing again
		// holds its video, audio and cut-away.
		Fresh.Run("press Pause", "wait 1", "press Pause");
		Assert.Equal("play", icon.sprite.name);
		Assert.True(Darwin.darwinVideo.Pause);
		Assert.False(Darwin.darwinAudioSource.isPlaying);
		Assert.True(Broll.isPause);
		float time = Darwin.darwinAudioSource.time;
		Fresh.Run("wait 1");
		// While paused the answer's audio time doesn't move and the cut-away stays hidden, so its
		// 0.5 delay counts only unpaused time.
		Assert.Equal(time, Darwin.darwinAudioSource.time);
		Assert.False(Broll.brollTexture.activeSelf);

		Fresh.Run("press Pause");
		Assert.Equal("pause", icon.sprite.name);
		Assert.False(Darwin.darwinVideo.Pause);
		Assert.True(Darwin.darwinAudioSource.isPlaying);
		// 0.5 after resuming, the cut-away shows; a further Pause holds it while the answer video
		// stays loaded.
		Fresh.Run("wait 0.5");
		Assert.True(Broll.brollTexture.activeSelf);
		Fresh.Run("press Pause");
		Assert.True(Broll.brollVideo.Pause);
		Assert.Equal("Video/1-1.ogv", Darwin.darwinVideo.Path);
	}

	[Fact]
	public void AutoPlayDrawsOnlyEnabledQuestionsOfTheTopicInOrder()
	{
		Fresh.Start();
		// Fifty random draws each return an enabled question.
		for (int i = 0; i < 50; i++)
		{
			Item random = DataWrapper.GetRandomQuestion();
			Assert.True(random.type == "question" && random.enabled);
		}
		// With no current topic the sequence gives null; on topic-1 it yields 1-1, then 1-2, then
		// null on every call, skipping the locked 1-3; currentQuestionInTopic is reset to 0 by
		// hand before switching to topic-2.
		Assert.Null(DataWrapper.GetSequenceQuestion());
		DataWrapper.currentTopic = "topic-1";
		Assert.Equal("1-1", DataWrapper.GetSequenceQuestion().id);
		Assert.Equal("1-2", DataWrapper.GetSequenceQuestion().id);
		Assert.Null(DataWrapper.GetSequenceQuestion());
		Assert.Null(DataWrapper.GetSequenceQuestion());
		DataWrapper.currentTopic = "topic-2";
		DataWrapper.currentQuestionInTopic = 0;
		Assert.Equal("2-1", DataWrapper.GetSequenceQuestion().id);
	}
}
