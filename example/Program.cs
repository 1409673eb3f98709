/*
 * Drives the engine from text. Main loads the first scene through Start, then passes each stdin
 * line to Run. Run turns the line into a tap on a collider, a Button click, an immediate-mode GUI
 * press or a run of frames, then advances one more frame so the scripts react. Objects are looked
 * up by name in Engine.Objects, so where names repeat the first match wins. Show reads the state
 * of the scene's components back as text, picks what to print by Engine.sceneName, and runs no
 * frame.
 */
using System;
using System.Globalization;
using System.Linq;
using OBDAVIA;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host: starts a scene (Splash unless one is named), then takes one command a line from stdin
/// (tap NAME, press NAME, gui LABEL, wait SECONDS, show) until its end.
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		// With no argument the Splash scene starts; otherwise the first argument names one of the
		// scenes that Scenes.Register adds.
		Start(args.Length > 0 ? args[0] : "Splash");
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			Run(line);
		}
	}

	/// <summary>Loads the scene and runs the frames that bring the Splash on to the Book.</summary>
	public static void Start(string scene)
	{
		Scenes.Register();
		Engine.LoadScene(scene);
		Engine.Frame();
		Engine.Frame();
	}

	public static void Run(string line)
	{
		// The line is split at the first space only, so the argument may itself hold spaces, as a
		// GUI label can. A blank line leaves words[0] empty, which the empty case catches.
		string[] words = line.Trim().Split(' ', 2);
		string argument = words.Length > 1 ? words[1].Trim() : string.Empty;
		switch (words[0])
		{
		case "tap":
			// The target must be active in the hierarchy and match by name or by its
			// BookItemController eventKey. It must also carry a Collider that is enabled. The
			// first such object in Engine.Objects is tapped.
			GameObject target = Engine.Objects.FirstOrDefault(o => o.activeInHierarchy
				&& (o.name == argument || (o.GetComponent<BookItemController>() != null && o.GetComponent<BookItemController>().eventKey == argument))
				&& o.GetComponent<Collider>() != null && o.GetComponent<Collider>().enabled);
			if (target == null)
			{
				// Returning here skips the trailing Frame, so a miss advances no time.
				Console.WriteLine("tap " + argument + ": nothing was hit");
				return;
			}
			Engine.Tap(target);
			break;
		case "press":
			// Find can return an inactive object or null. Because button is null whenever pressed
			// is null, the short-circuit stops before pressed is dereferenced. Inactive,
			// non-interactable or disabled buttons are refused.
			GameObject pressed = Scenes.Find(argument);
			Button button = pressed == null ? null : pressed.GetComponent<Button>();
			if (button == null || !pressed.activeInHierarchy || !button.interactable || !button.enabled)
			{
				Console.WriteLine("press " + argument + ": ignored");
				return;
			}
			// onClick is a plain delegate set by Scenes.AddButton, so it is invoked directly.
			button.onClick();
			break;
		case "gui":
			// In the stub, GUI.Button returns true for this label on the OnGUI after the press;
			// the Frame at the end of Run lets the scripts see it.
			Engine.PressGui(argument);
			break;
		case "wait":
			// Seconds become a frame count, rounded to the nearest whole frame. The loop runs one
			// frame fewer than that and the trailing Frame adds the last. With a FrameTime of
			// 0.02, "wait 1" gives 50 frames: 49 here plus one after the switch. Under half a
			// frame rounds to 0, but one frame still runs. Text that is not a number makes
			// float.Parse throw, which leaves Run and ends Main.
			int frames = (int)Math.Round(float.Parse(argument, CultureInfo.InvariantCulture) / Engine.FrameTime);
			for (int i = 1; i < frames; i++)
			{
				Engine.Frame();
			}
			break;
		case "show":
			Show();
			return;
		// A blank line does nothing and runs no frame.
		case "":
			return;
		default:
			Console.WriteLine("unknown command: " + line);
			return;
		}
		// Only tap, press, gui and wait get here; show, blank and unknown lines return before this
		// frame.
		Engine.Frame();
	}

	/// <summary>
	/// Paused is inferred from position: a stopped source whose time lies strictly between 0 and
	/// the clip length counts as paused. A source at 0 or at the clip's end counts as stopped, and
	/// a missing clip prints as none.
	/// </summary>
	static string State(AudioSource source)
	{
		string name = source.clip == null ? "none" : source.clip.name;
		if (source.isPlaying)
		{
			return name + " playing";
		}
		return name + (source.clip != null && source.time > 0f && source.time < source.clip.length ? " paused" : " stopped");
	}

	/// <summary>
	/// A null Path prints none. Paused is only reported while IsPlaying is true and the Pause field
	/// is set.
	/// </summary>
	static string State(MobileMovieTexture movie)
	{
		return (movie.Path ?? "none") + (!movie.IsPlaying ? " stopped" : movie.Pause ? " paused" : " playing");
	}

	static string OnOff(bool on)
	{
		return on ? "on" : "off";
	}

	static void Show()
	{
		// The Demo scene has its own short report. Any scene other than Demo or Book prints only
		// its name.
		if (Engine.sceneName == "Demo")
		{
			Console.WriteLine("movie: " + State(Scenes.Find("MoviePlayer").GetComponent<MobileMovieTexture>()));
			Console.WriteLine("audio: " + State(Scenes.Find("MoviePlayer").GetComponent<AudioSource>()));
			Transform book = Scenes.Find("Book").transform;
			Console.WriteLine("book: " + (Scenes.Find("Book").GetComponent<BookClick>().isLookAtBook ? "up" : "down") + " position " + book.position + " rotation " + book.rotation);
			return;
		}
		if (Engine.sceneName != "Book")
		{
			Console.WriteLine("scene: " + Engine.sceneName);
			return;
		}
		BookGroupController group = Scenes.Find("BookGroup").GetComponent<BookGroupController>();
		Console.WriteLine("book: " + (group.isUp ? "up" : "down"));
		Console.WriteLine("group: position " + group.transform.position + " rotation " + group.transform.rotation);
		Console.WriteLine("camera: rotation " + Scenes.Find("Camera").transform.rotation);
		BookContentManager content = Scenes.Find("BookContent").GetComponent<BookContentManager>();
		// Each context lists its child items in transform order, with their eventKey and whether
		// their collider is enabled.
		foreach (BookContextController context in content.contexts)
		{
			string items = string.Join(", ", Enumerable.Range(0, context.transform.childCount).Select(i => context.transform.GetChild(i))
				.Select(t => t.GetComponent<BookItemController>().eventKey + " " + OnOff(t.collider.enabled)));
			Console.WriteLine("context " + context.gameObject.name + " as " + context.contextTag + ": " + items);
		}
		Console.WriteLine("arrows: left " + OnOff(Scenes.Find("ArrowLeft").activeSelf) + ", right " + OnOff(Scenes.Find("ArrowRight").activeSelf) + "; page " + content.pageNo);
		Console.WriteLine("logo: " + OnOff(Scenes.Find("Logo").activeSelf));
		DarwinVideoController darwin = Scenes.Find("Darwin").GetComponent<DarwinVideoController>();
		Console.WriteLine("question: " + darwin.questionText.text);
		Console.WriteLine("presenter movie: " + State(darwin.darwinVideo));
		Console.WriteLine("presenter audio: " + State(darwin.darwinAudioSource));
		Console.WriteLine("voice-over: " + State(darwin.voAudioSource));
		ExpertVideoController expert = Scenes.Find("Expert").GetComponent<ExpertVideoController>();
		Console.WriteLine("expert: " + OnOff(expert.expertTexture.activeSelf) + ", movie " + State(expert.expertVideo) + ", audio " + State(expert.expertAudioSource));
		BrollVideoController broll = Scenes.Find("Broll").GetComponent<BrollVideoController>();
		Console.WriteLine("cut-away: " + OnOff(broll.brollTexture.activeSelf) + ", movie " + State(broll.brollVideo));
		ExpertGroupController coins = Scenes.Find("ExpertGroup").GetComponent<ExpertGroupController>();
		// Prints off while the coin container is inactive; otherwise it lists only the active
		// coins, each with the expert value of its CoinController.
		Console.WriteLine("coins: " + (!coins.container.activeSelf ? "off" : string.Join(", ", coins.coins.Where(c => c.activeSelf)
			.Select(c => c.name + " " + c.GetComponent<CoinController>().expert))));
		UIController ui = Scenes.Find("UI").GetComponent<UIController>();
		Console.WriteLine("overlay: " + OnOff(ui.mask.activeSelf) + "; credits: " + OnOff(ui.creditsPanel.activeSelf) + "; click mask: " + OnOff(ui.clickMask.activeSelf) + "; dialog: " + OnOff(ui.dialogPanel.activeSelf));
		// Compare these with the starting positions BuildBook gives: (60.00, -200.00) for back and
		// (-60.00, -200.00) for credits.
		Console.WriteLine("buttons: back " + ui.backButton.GetComponent<RectTransform>().anchoredPosition + ", credits " + ui.creditsButton.GetComponent<RectTransform>().anchoredPosition);
		// BuildBook names the two sprites pause and play, so the name tells which icon is showing.
		Console.WriteLine("pause icon: " + ui.pauseButton.sprite.name);
		BatchPlayController batch = Scenes.Find("Batch").GetComponent<BatchPlayController>();
		Console.WriteLine("shuffle: " + OnOff(batch.isInShuffle) + "; sequence: " + OnOff(batch.isInSequence) + ", button " + (batch.sequenceIcon.GetComponent<Button>().interactable ? "interactable" : "not interactable"));
	}
}
