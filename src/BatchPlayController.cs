/*
 * Tracks two mutually exclusive playback modes, shuffle and sequence, as toggles that swap their
 * icon sprites and raise static events when a mode switches on. In Awake it subscribes to topic,
 * question, expert and sequence-finished events. Selecting a topic enables the sequence button,
 * while picking a question, clicking an expert or finishing a sequence clears both modes. Each
 * toggle first returns the four video and group controllers to default, then clears the other
 * mode, and finally closes the instructions panel if it is showing.
 */
using UnityEngine;
using UnityEngine.UI;

public class BatchPlayController : MonoBehaviour
{
	public delegate void OnSequenceStarted();
	public delegate void OnShuffleStarted();

	public GameObject shuffleIcon;
    public GameObject sequenceIcon;

    public Sprite shuffleNormal;
	public Sprite shuffleStop;

    public Sprite sequenceNormal;
	public Sprite sequenceStop;

    public bool isInTopic;
	public bool isInShuffle;
    public bool isInSequence;

	public UIController uiController;

	public DarwinVideoController darwinVideo;
	public ExpertVideoController expertVideo;
	public BrollVideoController brollVideo;
	public ExpertGroupController expertGroup;

	static public event OnShuffleStarted onShuffleStarted;
	static public event OnSequenceStarted onSequenceStarted;

	// Use this for initialization
	void Awake ()
	{
		BookItemController.onTopicSelected += OnTopicSelectedHandler;
		BookItemController.onQuestionSelected += OnQuestionSelectedHandler;
		CoinController.onExpertClicked += OnExpertClickedHandler;
        DarwinVideoController.onSequenceFinished += OnSequenceFinishedHandler;
	}

	void OnDestroy ()
	{
		BookItemController.onTopicSelected -= OnTopicSelectedHandler;
		BookItemController.onQuestionSelected -= OnQuestionSelectedHandler;
		CoinController.onExpertClicked -= OnExpertClickedHandler;
		DarwinVideoController.onSequenceFinished -= OnSequenceFinishedHandler;
	}

	void Start ()
	{
        // The sequence button stays disabled until OnTopicSelectedHandler enables it, so sequence
        // play can only start inside a topic.
        sequenceIcon.GetComponent<Button>().interactable = false;
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}

	public void BackToTopicClicked ()
	{
		isInTopic = false;
		// Leaving a topic clears both modes and disables the sequence button again, mirroring the
		// state before any topic was chosen.
		ResetStates();
        sequenceIcon.GetComponent<Button>().interactable = false;
	}

	public void ShuffleClicked()
	{
		// The flag flips before the reset, so every click returns the video controllers to
		// default. Two clicks turn shuffle on and then off, and each one resets them.
		isInShuffle = !isInShuffle;
		ResetAllToDefault ();

		isInSequence = false;
		sequenceIcon.GetComponent<Image>().sprite = sequenceNormal;

		if(isInShuffle)
		{
			shuffleIcon.GetComponent<Image>().sprite = shuffleStop;

			if(onShuffleStarted != null)
			{
				onShuffleStarted();
			}
		}
		else
		{
			shuffleIcon.GetComponent<Image>().sprite = shuffleNormal;
		}

		if(uiController.isShowInstruction)
		{
			uiController.ShowHideInstructions ();
		}
	}

	public void SequenceClicked()
	{
		isInSequence = !isInSequence;
		ResetAllToDefault ();

		isInShuffle = false;
		shuffleIcon.GetComponent<Image>().sprite = shuffleNormal;

		if(isInSequence)
		{
			sequenceIcon.GetComponent<Image>().sprite = sequenceStop;

			if(onSequenceStarted != null)
			{
				// The question index is reset to 0 before listeners run, so a sequence starts from
				// the first question of the topic.
				DataWrapper.currentQuestionInTopic = 0;

				onSequenceStarted();
			}
		}
		else
		{
			sequenceIcon.GetComponent<Image>().sprite = sequenceNormal;
		}

		if(uiController.isShowInstruction)
		{
			uiController.ShowHideInstructions ();
		}
	}

	public void ReturnToDefault()
	{
		ResetStates ();
	}

	private void OnTopicSelectedHandler(string id)
	{
		isInTopic = true;
        sequenceIcon.GetComponent<Button>().interactable = true;
	}

	private void OnQuestionSelectedHandler(string id)
	{
		ResetStates ();
	}

	private void OnExpertClickedHandler(string expert, string question)
	{
		ResetStates ();
	}

    private void OnSequenceFinishedHandler()
    {
        ResetStates ();
    }

	private void ResetAllToDefault ()
	{
		darwinVideo.ReturnToDefault ();
		expertVideo.ReturnToDefault ();
		brollVideo.ReturnToDefault ();
		expertGroup.ReturnToDefault ();
	}

	/// <summary>
	/// Touches only the mode flags and icon sprites. It neither calls ReturnToDefault on the video
	/// controllers nor changes isInTopic or the sequence button.
	/// </summary>
	private void ResetStates ()
	{
		isInShuffle = false;
		isInSequence = false;

		shuffleIcon.GetComponent<Image>().sprite = shuffleNormal;
		sequenceIcon.GetComponent<Image>().sprite = sequenceNormal;
	}
}
