/*
 * Drives the book scene through command lines passed to Fresh.Run and checks the book group, its
 * page objects, its eight context objects and the arrows. Each test begins with Fresh.Start, which
 * resets the scripts' static fields and captures console output, so DataWrapper's state and the
 * logged lines belong to that test alone. Helpers look up a context's controller by object name
 * and read its children's collider flags.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Tag = BookContextController.ContextTag;

public class BookTests
{
	static BookContextController Context(string name)
	{
		return Fresh.Get<BookContextController>(name);
	}

	/// <summary>
	/// One flag per child of the named context, in child order, so each expected array also fixes
	/// how many items that context draws.
	/// </summary>
	static bool[] Colliders(string context)
	{
		return Fresh.Children(context).Select(t => t.collider.enabled).ToArray();
	}

	[Fact]
	public void BackgroundRaisesAndLowersTheBook()
	{
		Fresh.Start();
		BookGroupController group = Fresh.Get<BookGroupController>("BookGroup");
		Fresh.Run("tap Background", "wait 3");
		Assert.True(group.isUp);
		Assert.True(Vector3.Distance(group.transform.position, group.upPosition.transform.position) < 0.01f);
		Assert.True(Quaternion.Angle(Scenes.Find("Camera").transform.rotation, Quaternion.Euler(20f, 0f, 0f)) < 0.1f);
		Assert.Equal(60f, Scenes.Find("Back").GetComponent<RectTransform>().anchoredPosition.y);
		// LT_UP draws "title topic-1" (see below), so with the book up the title's collider stays
		// off and only topic-1's is on.
		Assert.Equal(new[] { false, true }, Colliders("LT_UP"));
		Assert.Equal(new[] { true }, Colliders("RT_UP"));
		Assert.Equal(new[] { false, true }, Colliders("RT_DOWN"));

		// A second Background tap lowers the book again and turns off every collider checked here.
		Fresh.Run("tap Background", "wait 3");
		Assert.False(group.isUp);
		Assert.True(Vector3.Distance(group.transform.position, group.downPosition.transform.position) < 0.01f);
		Assert.Equal(-200f, Scenes.Find("Credits").GetComponent<RectTransform>().anchoredPosition.y);
		Assert.Equal(new[] { false, false }, Colliders("LT_UP"));
		Assert.Equal(new[] { false }, Colliders("RT_UP"));
	}

	[Fact]
	public void ArrowsTurnASlabAndRelabelEveryPageOnceEachWay()
	{
		var output = Fresh.Start();
		// The second ArrowRight comes before any wait, so the first turn is still running when it
		// and the topic-2 tap arrive.
		Fresh.Run("tap Background", "wait 1", "tap ArrowRight", "tap ArrowRight");
		Assert.Equal(0, Fresh.Get<BookContentManager>("BookContent").pageNo);
		Fresh.Run("tap topic-2");
		Assert.Contains("nothing was hit", output.ToString());
		Fresh.Run("wait 2");
		// One "Slab: right" line for two taps, and pageNo moves from 0 to 2, not 4: the tap during
		// the turn is dropped and one turn advances two pages.
		Assert.Single(output.ToString().Split("\n"), l => l.StartsWith("Slab: right"));
		Assert.Equal(2, Fresh.Get<BookContentManager>("BookContent").pageNo);
		// The page objects keep their names while their tags move one step round the cycle
		// right-top, left-top, left-bottom, right-bottom; the contexts likewise swap side and
		// up/down.
		Assert.Equal(BookPageController.PageTag.LEFT_TOP, Fresh.Get<BookPageController>("RIGHT_TOP").pageTag);
		Assert.Equal(BookPageController.PageTag.LEFT_BOTTOM, Fresh.Get<BookPageController>("LEFT_TOP").pageTag);
		Assert.Equal(BookPageController.PageTag.RIGHT_BOTTOM, Fresh.Get<BookPageController>("LEFT_BOTTOM").pageTag);
		Assert.Equal(BookPageController.PageTag.RIGHT_TOP, Fresh.Get<BookPageController>("RIGHT_BOTTOM").pageTag);
		Assert.Equal(Tag.LT_UP, Context("RT_DOWN").contextTag);
		Assert.Equal(Tag.LT_DOWN, Context("RT_UP").contextTag);
		Assert.Equal(Tag.RB_DOWN, Context("LB_UP").contextTag);
		Assert.Equal(Tag.RB_UP, Context("LB_DOWN").contextTag);
		// The object now tagged LT_UP draws the next items, topic-3 and label, with both colliders
		// on.
		Assert.Equal("topic-3 label", Fresh.Items("RT_DOWN"));
		Assert.Equal(new[] { true, true }, Colliders("RT_DOWN"));
		// At pageNo 2 with this data the left arrow shows and the right arrow hides.
		Assert.True(Scenes.Find("ArrowLeft").activeSelf);
		Assert.False(Scenes.Find("ArrowRight").activeSelf);

		Fresh.Run("tap ArrowLeft", "wait 2");
		Assert.Single(output.ToString().Split("\n"), l => l.StartsWith("Slab: left"));
		Assert.Equal(0, Fresh.Get<BookContentManager>("BookContent").pageNo);
		// Each context object is named after its starting tag, so every name matches its tag again
		// only once the turn back is complete.
		foreach (string name in new[] { "LT_UP", "LT_DOWN", "LB_UP", "LB_DOWN", "RT_UP", "RT_DOWN", "RB_UP", "RB_DOWN" })
		{
			Assert.Equal(name, Context(name).contextTag.ToString());
		}
		Assert.Equal(BookPageController.PageTag.RIGHT_TOP, Fresh.Get<BookPageController>("RIGHT_TOP").pageTag);
		Assert.Equal("title topic-1", Fresh.Items("LT_UP"));
		Assert.False(Scenes.Find("ArrowLeft").activeSelf);
	}

	[Fact]
	public void ATopicOpensItsChapterAndBackShowsTheTopics()
	{
		Fresh.Start();
		// Its interactable flag is true while a chapter is open and false on the topics list, as
		// the two checks below show.
		UnityEngine.UI.Button sequence = Scenes.Find("Sequence").GetComponent<UnityEngine.UI.Button>();
		// Opening topic-1 swaps the topics list for its chapter: 1-1 and 1-2 on LT_UP, 1-3 on
		// RT_UP.
		Fresh.Run("tap Background", "wait 1", "tap topic-1");
		Assert.Equal("1-1 1-2", Fresh.Items("LT_UP"));
		Assert.Equal("1-3", Fresh.Items("RT_UP"));
		Assert.Equal("topic-1", DataWrapper.currentTopic);
		Assert.True(sequence.interactable);

		// Back restores the topics list, with the title's collider off again.
		Fresh.Run("press Back");
		Assert.Equal("title topic-1", Fresh.Items("LT_UP"));
		Assert.Equal(new[] { false, true }, Colliders("LT_UP"));
		Assert.False(sequence.interactable);
	}

	[Fact]
	public void ALockedItemAsksForThePurchaseAndSelectsNothing()
	{
		Fresh.Start();
		// 1-3 is locked (last check), so tapping it opens Dialog and ClickMask instead of asking:
		// the book stays up and the question text stays empty.
		Fresh.Run("tap Background", "wait 1", "tap topic-1", "tap 1-3");
		Assert.True(Scenes.Find("Dialog").activeSelf);
		Assert.True(Scenes.Find("ClickMask").activeSelf);
		Assert.True(Fresh.Get<BookGroupController>("BookGroup").isUp);
		Assert.Equal(string.Empty, Fresh.Get<DarwinVideoController>("Darwin").questionText.text);
		Assert.False(DataWrapper.GetItem("1-3").enabled);
	}

	[Fact]
	public void AReloadedBookAnswersWithItsOwnObjectsOnly()
	{
		var output = Fresh.Start();
		// Loads Splash a second time over the running scene; the later checks and the absence of
		// any ERROR line show the reloaded scripts act on the new scene's objects.
		Program.Start("Splash");
		Fresh.Run("tap Background", "wait 1");
		Assert.True(Fresh.Get<BookGroupController>("BookGroup").isUp);
		Fresh.Run("tap topic-1", "tap 1-1", "wait 1.3");
		Assert.True(Scenes.Find("Coins").activeSelf);
		// After a question the book is down, so Background raises it before Back returns to the
		// topics and one turn is made.
		Fresh.Run("tap Background", "wait 1", "press Back", "tap ArrowRight", "wait 2");
		Assert.Equal(2, Fresh.Get<BookContentManager>("BookContent").pageNo);
		Assert.Equal(Tag.LT_UP, Context("RT_DOWN").contextTag);
		Assert.Equal(BookPageController.PageTag.LEFT_TOP, Fresh.Get<BookPageController>("RIGHT_TOP").pageTag);
		Assert.DoesNotContain("ERROR", output.ToString());
	}

	[Fact]
	public void ContextsDrawThePageOfTheirTagAndArrowsFollowTheEnds()
	{
		Fresh.Start();
		string[] ids = { "title", "topic-1", "topic-2", "topic-3", "1-1", "1-2", "1-3", "2-1", "2-2" };
		// The book draws this same chapter, so replacing its pages gives nine pages of one id
		// each, page i holding ids[i]; Back then redraws the topics from them.
		Chapter topics = DataWrapper.CreateChapter("topics");
		topics.pages = ids.Select((id, i) => new Chapter.Page { no = i, items = new[] { id } }).ToArray();
		Fresh.Run("press Back", "tap ArrowRight", "wait 2", "tap ArrowRight", "wait 2");
		BookContentManager content = Fresh.Get<BookContentManager>("BookContent");
		Assert.Equal(4, content.pageNo);
		// Indexed by a context's tag as an int, the page it draws relative to pageNo: at pageNo 4,
		// offset 0 draws ids[4] "1-1", offset -3 draws ids[1] "topic-1", offset 4 draws ids[8]
		// "2-2".
		int[] offsets = { 0, -1, -2, -3, 1, 2, 3, 4 };
		foreach (BookContextController context in content.contexts)
		{
			Assert.Equal(ids[4 + offsets[(int)context.contextTag]], Fresh.Items(context.gameObject.name));
		}
		Assert.True(Scenes.Find("ArrowLeft").activeSelf);
		Assert.True(Scenes.Find("ArrowRight").activeSelf);
		// Two more turns reach pageNo 8, the last page ("2-2"), so the right arrow hides and RT_UP
		// draws nothing.
		Fresh.Run("tap ArrowRight", "wait 2", "tap ArrowRight", "wait 2");
		Assert.Equal(8, content.pageNo);
		Assert.False(Scenes.Find("ArrowRight").activeSelf);
		Assert.Equal(string.Empty, Fresh.Items(content.contexts.First(c => c.contextTag == Tag.RT_UP).gameObject.name));
	}
}
