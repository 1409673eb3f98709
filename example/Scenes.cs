/*
 * Builds each scene's object graph in code. Register ties the names Splash, Book and Demo to
 * builders that the engine runs when a scene loads. BuildBook creates the book group from two
 * slabs of two pages, each page holding two contexts. It also makes the arrows, background,
 * camera, video controllers, coins, UI panels and batch-play icons, and links the controllers to
 * each other through their public fields. BuildDemo makes a movie player with its audio and a book
 * with two pose anchors. Find is the name lookup that Program uses as well.
 */
using System;
using OBDAVIA;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part of the scenes: each builds its objects, components and the fields the scripts read,
/// as the Unity scene would.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Given to UIController.purchaseUrl. Application.OpenURL here prints the address rather than
	/// opening it.
	/// </summary>
	public const string PurchaseUrl = "https://store.invalid/unlock";

	public static void Register()
	{
		// The Splash scene is a single object whose SplashInit is pointed at Book as the next
		// scene.
		Engine.RegisterScene("Splash", () => Make("Splash").AddComponent<SplashInit>().sceneName = "Book");
		Engine.RegisterScene("Book", BuildBook);
		Engine.RegisterScene("Demo", BuildDemo);
	}

	/// <summary>
	/// Searches in Engine.Objects order and returns the first object with that name, active or not,
	/// or null if there is none. Halo is used three times, so only the first Halo is reachable by
	/// name.
	/// </summary>
	public static GameObject Find(string name)
	{
		foreach (GameObject go in Engine.Objects)
		{
			if (go.name == name)
			{
				return go;
			}
		}
		return null;
	}

	/// <summary>
	/// Creates a named object, optionally under a parent, that is active unless active is false.
	/// BrollTexture, ExpertTexture, Coins, Mask and the panels start hidden this way.
	/// </summary>
	static GameObject Make(string name, GameObject parent = null, bool active = true)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
		{
			go.transform.parent = parent.transform;
		}
		go.SetActive(active);
		return go;
	}

	/// <summary>
	/// An empty object whose transform only holds a target position and rotation; controllers
	/// receive it as an up or down pose.
	/// </summary>
	static GameObject Anchor(string name, Vector3 position, Quaternion rotation)
	{
		GameObject go = Make(name);
		go.transform.position = position;
		go.transform.rotation = rotation;
		return go;
	}

	/// <summary>
	/// onClick is a single Action, so each button has exactly one handler and a second assignment
	/// would replace it.
	/// </summary>
	static Button AddButton(GameObject go, Action onClick)
	{
		Button button = go.AddComponent<Button>();
		button.onClick = onClick;
		return button;
	}

	static void BuildBook()
	{
		RootInit root = Make("Root").AddComponent<RootInit>();
		BookContentManager content = Make("BookContent").AddComponent<BookContentManager>();
		root.bookContentMgr = content;

		// Every context receives this one object as bookItemPrefab, after Engine.MakePrefab has
		// marked it.
		GameObject itemPrefab = Make("BookItem");
		Engine.MakePrefab(itemPrefab);
		itemPrefab.AddComponent<SpriteRenderer>();
		itemPrefab.AddComponent<Collider>();
		BookItemController item = itemPrefab.AddComponent<BookItemController>();
		// Up is opaque white, down is 70 percent grey and disabled is 40 percent grey.
		item.upColor = new Color(1f, 1f, 1f, 1f);
		item.downColor = new Color(0.7f, 0.7f, 0.7f, 1f);
		item.disableColor = new Color(0.4f, 0.4f, 0.4f, 1f);

		GameObject group = Make("BookGroup");
		BookGroupController groupController = group.AddComponent<BookGroupController>();
		groupController.upPosition = Anchor("BookUp", new Vector3(0f, 0f, 0f), Quaternion.identity);
		groupController.downPosition = Anchor("BookDown", new Vector3(0f, -4f, 2f), Quaternion.Euler(60f, 0f, 0f));
		groupController.content = content;
		// The group starts at the down anchor's pose, (0, -4, 2) tilted 60 degrees about x, so the
		// book begins lowered.
		group.transform.position = groupController.downPosition.transform.position;
		group.transform.rotation = groupController.downPosition.transform.rotation;

		// There are 2 slabs × 2 pages × 2 contexts, filled in order through n. content.contexts
		// therefore reads LT_UP, LT_DOWN, RB_UP, RB_DOWN, RT_UP, RT_DOWN, LB_UP, LB_DOWN.
		content.contexts = new BookContextController[8];
		int n = 0;
		foreach (BookSlabController.SlabTag slabTag in new[] { BookSlabController.SlabTag.LT_RB, BookSlabController.SlabTag.RT_LB })
		{
			GameObject slab = Make("Slab " + slabTag, group);
			BookSlabController slabController = slab.AddComponent<BookSlabController>();
			slabController.slabTag = slabTag;
			slabController.bookPages = new BookPageController[2];
			// Each slab pairs a top page with the opposite bottom page: LT_RB holds left top and
			// right bottom, RT_LB holds right top and left bottom.
			BookPageController.PageTag[] pageTags = slabTag == BookSlabController.SlabTag.LT_RB
				? new[] { BookPageController.PageTag.LEFT_TOP, BookPageController.PageTag.RIGHT_BOTTOM }
				: new[] { BookPageController.PageTag.RIGHT_TOP, BookPageController.PageTag.LEFT_BOTTOM };
			for (int p = 0; p < 2; p++)
			{
				GameObject page = Make(pageTags[p].ToString(), slab);
				bool top = pageTags[p] == BookPageController.PageTag.LEFT_TOP || pageTags[p] == BookPageController.PageTag.RIGHT_TOP;
				// Top pages sort above bottom ones, at order 7 against 4.
				page.AddComponent<SpriteRenderer>().sortingOrder = top ? 7 : 4;
				BookPageController pageController = page.AddComponent<BookPageController>();
				pageController.pageTag = pageTags[p];
				pageController.contents = new BookContextController[2];
				// Takes the tag's first letter and the first letter after its underscore, so
				// RIGHT_BOTTOM gives R and B, making RB.
				string side = pageTags[p].ToString().Substring(0, 1) + pageTags[p].ToString().Split('_')[1].Substring(0, 1);
				for (int c = 0; c < 2; c++)
				{
					// The object name, such as RB_UP, must also be a ContextTag member, because
					// Enum.Parse throws ArgumentException for a name it lacks.
					string tag = side + (c == 0 ? "_UP" : "_DOWN");
					BookContextController context = Make(tag, page).AddComponent<BookContextController>();
					context.bookItemPrefab = itemPrefab;
					context.SetContextTag((BookContextController.ContextTag)Enum.Parse(typeof(BookContextController.ContextTag), tag));
					pageController.contents[c] = context;
					content.contexts[n++] = context;
				}
				slabController.bookPages[p] = pageController;
			}
		}

		foreach (BookArrowController.BookArrowTag arrowTag in new[] { BookArrowController.BookArrowTag.LEFT, BookArrowController.BookArrowTag.RIGHT })
		{
			// The Collider makes the arrows tappable from Program, and Show reads ArrowLeft and
			// ArrowRight by these names.
			GameObject arrow = Make(arrowTag == BookArrowController.BookArrowTag.LEFT ? "ArrowLeft" : "ArrowRight");
			arrow.AddComponent<Collider>();
			arrow.AddComponent<BookArrowController>().arrowTag = arrowTag;
		}

		GameObject background = Make("Background");
		// The background takes taps through its own collider.
		background.AddComponent<Collider>();
		background.AddComponent<BookBackgroundController>();
		// The camera is given a rotateAngle of 20; Show prints only its rotation.
		Make("Camera").AddComponent<CameraController>().rotateAngle = 20f;

		GameObject broll = Make("Broll");
		BrollVideoController brollController = broll.AddComponent<BrollVideoController>();
		brollController.brollVideo = broll.AddComponent<MobileMovieTexture>();
		// BrollTexture and ExpertTexture start inactive, and Show prints their activeSelf as the
		// cut-away and expert on or off.
		brollController.brollTexture = Make("BrollTexture", null, false);

		GameObject expert = Make("Expert");
		ExpertVideoController expertController = expert.AddComponent<ExpertVideoController>();
		expertController.expertVideo = expert.AddComponent<MobileMovieTexture>();
		expertController.expertAudioSource = expert.AddComponent<AudioSource>();
		expertController.expertTexture = Make("ExpertTexture", null, false);

		GameObject expertGroup = Make("ExpertGroup");
		ExpertGroupController expertGroupController = expertGroup.AddComponent<ExpertGroupController>();
		// The Coins container starts inactive. Its three coins are themselves active, but they are
		// not active in the hierarchy, so a tap cannot find them until the container is shown.
		expertGroupController.container = Make("Coins", expertGroup, false);
		expertGroupController.coins = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			GameObject coin = Make("Coin" + (i + 1), expertGroupController.container);
			coin.AddComponent<SpriteRenderer>();
			coin.AddComponent<Collider>();
			CoinController coinController = coin.AddComponent<CoinController>();
			coinController.normalColor = new Color(1f, 1f, 1f, 1f);
			coinController.pressedColor = new Color(0.7f, 0.7f, 0.7f, 1f);
			// The halo is a SpriteRenderer on a child object of the coin, not on the coin itself.
			coinController.halo = Make("Halo", coin).AddComponent<SpriteRenderer>();
			expertGroupController.coins[i] = coin;
		}

		Make("Logo").AddComponent<LogoController>();

		GameObject darwin = Make("Darwin");
		DarwinVideoController darwinController = darwin.AddComponent<DarwinVideoController>();
		darwinController.darwinVideo = darwin.AddComponent<MobileMovieTexture>();
		darwinController.darwinAudioSource = darwin.AddComponent<AudioSource>();
		// Darwin carries two separate AudioSources, one for the presenter and one for the
		// voice-over, and they are reached only through these two fields.
		darwinController.voAudioSource = darwin.AddComponent<AudioSource>();
		darwinController.brollController = brollController;
		darwinController.questionText = Make("QuestionText").AddComponent<Text>();

		GameObject ui = Make("UI");
		UIController uiController = ui.AddComponent<UIController>();
		GameObject batch = Make("Batch");
		BatchPlayController batchController = batch.AddComponent<BatchPlayController>();
		// Batch is created before the UI wiring so that Darwin, the Back handler and the fields
		// below can all refer to it.
		darwinController.batch = batchController;

		// The instruction overlay starts hidden, and clicking it runs ShowHideInstructions, the
		// same handler as Help. The three instruction graphics are its children, each with a
		// CanvasRenderer.
		uiController.mask = Make("Mask", ui, false);
		uiController.mask.AddComponent<CanvasRenderer>();
		AddButton(uiController.mask, uiController.ShowHideInstructions);
		uiController.bookInstruction = Make("BookInstruction", uiController.mask);
		uiController.helpInstruction = Make("HelpInstruction", uiController.mask);
		uiController.pauseInstruction = Make("PauseInstruction", uiController.mask);
		foreach (GameObject graphic in new[] { uiController.bookInstruction, uiController.helpInstruction, uiController.pauseInstruction })
		{
			graphic.AddComponent<CanvasRenderer>();
		}
		uiController.backButton = Make("Back", ui);
		uiController.backButton.AddComponent<RectTransform>().anchoredPosition = new Vector2(60f, -200f);
		// Back runs content.ShowTopics first, then batchController.BackToTopicClicked.
		AddButton(uiController.backButton, () => { content.ShowTopics(); batchController.BackToTopicClicked(); });
		uiController.creditsButton = Make("Credits", ui);
		uiController.creditsButton.AddComponent<RectTransform>().anchoredPosition = new Vector2(-60f, -200f);
		AddButton(uiController.creditsButton, uiController.ShowHideCredits);
		uiController.buttonOffset = 260f;
		uiController.creditsPanel = Make("CreditsPanel", ui, false);
		// The credits panel is closed by its child CreditsClose, which calls the same toggle as
		// the Credits button.
		AddButton(Make("CreditsClose", uiController.creditsPanel), uiController.ShowHideCredits);
		// ClickMask starts hidden and gets no button of its own.
		uiController.clickMask = Make("ClickMask", ui, false);
		GameObject pause = Make("Pause", ui);
		uiController.pauseButton = pause.AddComponent<Image>();
		AddButton(pause, uiController.PauseButtonClicked);
		uiController.pauseButtonPause = new Sprite { name = "pause" };
		uiController.pauseButtonPlay = new Sprite { name = "play" };
		AddButton(Make("Help", ui), uiController.ShowHideInstructions);
		uiController.darwin = darwinController;
		uiController.expert = expertController;
		uiController.broll = brollController;
		// The purchase dialog starts hidden. Its Cancel and Purchase children call DialogCancel
		// and PurchaseButtonClicked.
		uiController.dialogPanel = Make("Dialog", ui, false);
		AddButton(Make("Cancel", uiController.dialogPanel), uiController.DialogCancel);
		AddButton(Make("Purchase", uiController.dialogPanel), uiController.PurchaseButtonClicked);
		uiController.purchaseUrl = PurchaseUrl;

		// The Shuffle and Sequence icons start on their normal sprites; the stop sprites are only
		// handed to the controller here.
		batchController.shuffleNormal = new Sprite { name = "shuffle" };
		batchController.shuffleStop = new Sprite { name = "shuffle-stop" };
		batchController.sequenceNormal = new Sprite { name = "sequence" };
		batchController.sequenceStop = new Sprite { name = "sequence-stop" };
		batchController.shuffleIcon = Make("Shuffle", ui);
		batchController.shuffleIcon.AddComponent<Image>().sprite = batchController.shuffleNormal;
		AddButton(batchController.shuffleIcon, batchController.ShuffleClicked);
		batchController.sequenceIcon = Make("Sequence", ui);
		batchController.sequenceIcon.AddComponent<Image>().sprite = batchController.sequenceNormal;
		AddButton(batchController.sequenceIcon, batchController.SequenceClicked);
		// The batch controller gets the UI controller, the three video controllers and the coin
		// group as direct references.
		batchController.uiController = uiController;
		batchController.darwinVideo = darwinController;
		batchController.expertVideo = expertController;
		batchController.brollVideo = brollController;
		batchController.expertGroup = expertGroupController;
	}

	static void BuildDemo()
	{
		GameObject player = Make("MoviePlayer");
		MobileMovieTexture movie = player.AddComponent<MobileMovieTexture>();
		// The clip is read from StreamingAssets/Audio/4.mp3 while the scene is built. GetAudioClip
		// gives null for a missing or unreadable file, and Show then prints the audio as none.
		player.AddComponent<AudioSource>().clip = new WWW("file://" + Application.streamingAssetsPath + "/Audio/4.mp3").GetAudioClip(false);
		player.AddComponent<MovieControl>().tex = movie;

		GameObject book = Make("Book");
		book.AddComponent<Collider>();
		BookClick click = book.AddComponent<BookClick>();
		// The book starts at BookDownPos, (0, -2, 1) tilted 70 degrees. BookUpPos is (0, 0.5, 0)
		// tilted 10 degrees, and bookMoveSpeed is 3.
		click.bookMoveSpeed = 3f;
		click.bookDownPos = Anchor("BookDownPos", new Vector3(0f, -2f, 1f), Quaternion.Euler(70f, 0f, 0f));
		click.bookUpPos = Anchor("BookUpPos", new Vector3(0f, 0.5f, 0f), Quaternion.Euler(10f, 0f, 0f));
		book.transform.position = click.bookDownPos.transform.position;
		book.transform.rotation = click.bookDownPos.transform.rotation;
	}
}
