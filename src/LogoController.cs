/*
 * Hides the logo's GameObject when a question is selected or when a batch shuffle or sequence
 * starts, and nothing here shows it again. The handlers are added in Awake and removed only in
 * OnDestroy. So a hidden logo stays subscribed, and later events just deactivate it again.
 */
using UnityEngine;

public class LogoController : MonoBehaviour {

	void Awake () {
		BookItemController.onQuestionSelected += new BookItemController.OnQuestionSelected(OnQuestionSelectedHandler);
		BatchPlayController.onShuffleStarted += new BatchPlayController.OnShuffleStarted(OnShuffleStartedhandler);
		BatchPlayController.onSequenceStarted += new BatchPlayController.OnSequenceStarted(OnSequenceStartedhandler);
	}

	void OnDestroy () {
		BookItemController.onQuestionSelected -= new BookItemController.OnQuestionSelected(OnQuestionSelectedHandler);
		BatchPlayController.onShuffleStarted -= new BatchPlayController.OnShuffleStarted(OnShuffleStartedhandler);
		BatchPlayController.onSequenceStarted -= new BatchPlayController.OnSequenceStarted(OnSequenceStartedhandler);
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnQuestionSelectedHandler (string question) {
		gameObject.SetActive (false);
	}

	void OnShuffleStartedhandler () {
		gameObject.SetActive (false);
	}

	void OnSequenceStartedhandler () {
		gameObject.SetActive (false);
	}
}
