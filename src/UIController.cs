/*
 * Drives the overlay UI. It handles the instruction, credits and purchase-dialog panels, and a
 * pause button that pauses or resumes the Darwin, expert and B-roll players together. It also
 * slides a back button and a credits button between two vertical positions. Events from the book,
 * coins and Darwin video are subscribed in Awake and removed in OnDestroy. Question, expert and
 * voice-over events clear the pause state. The book background event sets _is_up, which MoveButton
 * reads every frame to pick the buttons' target positions, which Start records from the layout.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class UIController : MonoBehaviour {
	public bool isShowInstruction = false;
	public GameObject mask;
	public GameObject bookInstruction;
	public GameObject helpInstruction;
	public GameObject pauseInstruction;
	public GameObject backButton;
	public GameObject creditsButton;
	/// <summary>
	/// Added to the y of both buttons' starting positions to get their raised positions; a negative
	/// value moves them down instead.
	/// </summary>
	public float buttonOffset;
	
	public bool isShowCredits = false;
	public GameObject creditsPanel;
	
	/// <summary>
	/// Switched on and off together with the instructions, the credits panel and the purchase
	/// dialog.
	/// </summary>
	public GameObject clickMask;
	
	public Image pauseButton;
	public Sprite pauseButtonPause;
	public Sprite pauseButtonPlay;
	
	public DarwinVideoController darwin;
	public ExpertVideoController expert;
	public BrollVideoController broll;
	
	public GameObject dialogPanel;
	public string purchaseUrl;
	
	/// <summary>
	/// While false, MoveButton keeps both buttons at their starting positions.
	/// </summary>
	bool _is_up = false;
	/// <summary>
	/// True while the pause button has paused the players. ResetPauseButton uses it so that players
	/// are resumed only when they were actually paused.
	/// </summary>
	bool _is_pause = false;
	
	Coroutine _move_button_routine = null;
	
	Vector2 _init_back_button_pos;
	Vector2 _active_back_button_pos;
	Vector2 _init_credits_button_pos;
	Vector2 _active_credits_button_pos;
	
	void Awake () {
		BookBackgroundController.onBookBackgroundClick += new BookBackgroundController.OnBookBackgroundClick (BookBackgroundClickHandler);
		BookItemController.onQuestionSelected += new BookItemController.OnQuestionSelected (OnQuestionClickedHandler);
		CoinController.onExpertClicked += new CoinController.OnExpertClicked (OnExpertClickedHandler);
		DarwinVideoController.onQuestionVoFinished += new DarwinVideoController.OnQuestionVoFinished (OnQuestionVoFinishedHandler);
		BookItemController.onDialogRequested += OnDialogRequestedHandler;
	}
	
	void OnDestroy () {
		BookBackgroundController.onBookBackgroundClick -= new BookBackgroundController.OnBookBackgroundClick (BookBackgroundClickHandler);
		BookItemController.onQuestionSelected -= new BookItemController.OnQuestionSelected (OnQuestionClickedHandler);
		CoinController.onExpertClicked -= new CoinController.OnExpertClicked (OnExpertClickedHandler);
		DarwinVideoController.onQuestionVoFinished -= new DarwinVideoController.OnQuestionVoFinished (OnQuestionVoFinishedHandler);
		BookItemController.onDialogRequested -= OnDialogRequestedHandler;
	}

	// Use this for initialization
	void Start () {
		// Both positions start from the same layout value, and then the active y gets
		// buttonOffset; for example, y of -40 with an offset of 60 gives an active y of 20.
		_init_back_button_pos = new Vector2(backButton.GetComponent<RectTransform>().anchoredPosition.x,
		                                   backButton.GetComponent<RectTransform>().anchoredPosition.y);
		
		_active_back_button_pos = new Vector2(backButton.GetComponent<RectTransform>().anchoredPosition.x,
		                                     backButton.GetComponent<RectTransform>().anchoredPosition.y);
		_active_back_button_pos.y += buttonOffset;
		
		
		_init_credits_button_pos = new Vector2(creditsButton.GetComponent<RectTransform> ().anchoredPosition.x,
		                                       creditsButton.GetComponent<RectTransform>().anchoredPosition.y);
		
		_active_credits_button_pos = new Vector2(creditsButton.GetComponent<RectTransform> ().anchoredPosition.x,
		                                         creditsButton.GetComponent<RectTransform> ().anchoredPosition.y);
		
		_active_credits_button_pos.y += buttonOffset;
		
		// The icon shows the action the next click will take, so playback starts with the pause
		// icon.
		pauseButton.sprite = pauseButtonPause;
	}
	
	// Update is called once per frame
	void Update () {
		MoveButton ();
	}
	
	/// <summary>
	/// Opening the instructions resets the pause icon and flag, and resumes players that were
	/// paused.
	/// </summary>
	public void ShowHideInstructions () {
		isShowInstruction = !isShowInstruction;
		mask.SetActive (isShowInstruction);
		clickMask.SetActive (isShowInstruction);
		
		if (isShowInstruction) {
			ResetPauseButton ();
		}
	}
	
	public void ShowHideCredits () {
		isShowCredits = !isShowCredits;
		creditsPanel.SetActive (isShowCredits);
		clickMask.SetActive (isShowCredits);
	}
	
	/// <summary>
	/// Flips the pause state, swaps the icon and tells all three players to pause or resume. If the
	/// instructions are open it then closes them. Closing does not call ResetPauseButton (only
	/// opening does), so the new pause state is kept.
	/// </summary>
	public void PauseButtonClicked () {
		_is_pause = !_is_pause;
		
		if (_is_pause) {
			pauseButton.sprite = pauseButtonPlay;
			darwin.PauseResumeVideo (true);
			expert.PauseResumeVideo (true);
			broll.PauseResumeVideo (true);
		}
		else {
			pauseButton.sprite = pauseButtonPause;
			darwin.PauseResumeVideo (false);
			expert.PauseResumeVideo (false);
			broll.PauseResumeVideo (false);
		}
		
		if (isShowInstruction) {
			ShowHideInstructions ();
		}
	}
	
	/// <summary>
	/// Resumes the players only if they were paused. The expert player's resume calls
	/// AudioSource.Play, which would restart a clip that is already playing. The flag and icon are
	/// cleared either way.
	/// </summary>
	public void ResetPauseButton () {
		if (_is_pause) {
			darwin.PauseResumeVideo (false);
			expert.PauseResumeVideo (false);
			broll.PauseResumeVideo (false);
		}
		_is_pause = false;
		pauseButton.sprite = pauseButtonPause;
	}
	
	public void DialogCancel () {
		dialogPanel.SetActive (false);
		clickMask.SetActive (false);
	}
	
	public void PurchaseButtonClicked ()
	{
		Application.OpenURL (purchaseUrl);
	}
	
	/// <summary>
	/// Fades the mask and the three instruction graphics together. The mask's button is disabled
	/// during the fade, so it can't be clicked partway through. The loops stop at 0.99 or 0.01
	/// because the lerp never reaches its target. When hiding, the mask is then deactivated and its
	/// button re-enabled for the next show.
	/// </summary>
	IEnumerator ShowHideInstructionsRoutine (bool is_show) {
		if (is_show) {
			mask.GetComponent<CanvasRenderer> ().SetAlpha (0f);
			mask.GetComponent<UnityEngine.UI.Button> ().enabled = false;
			mask.SetActive (true);
			
			while (mask.GetComponent<CanvasRenderer> ().GetAlpha () < 0.99f) {
				float alpha = Mathf.Lerp (mask.GetComponent<CanvasRenderer> ().GetAlpha (), 1f, Time.deltaTime * Global.UI_MASK_FADE_SPEED);
				mask.GetComponent<CanvasRenderer> ().SetAlpha (alpha);
				bookInstruction.GetComponent<CanvasRenderer> ().SetAlpha (alpha);
				helpInstruction.GetComponent<CanvasRenderer> ().SetAlpha (alpha);
				pauseInstruction.GetComponent<CanvasRenderer> ().SetAlpha (alpha);
				
				yield return new WaitForEndOfFrame ();
			}
			
			mask.GetComponent<UnityEngine.UI.Button> ().enabled = true;
		}
		else {
			mask.GetComponent<UnityEngine.UI.Button> ().enabled = false;
			mask.GetComponent<CanvasRenderer> ().SetAlpha (1f);
			
			while (mask.GetComponent<CanvasRenderer> ().GetAlpha () > 0.01f) {
				float alpha = Mathf.Lerp (mask.GetComponent<CanvasRenderer> ().GetAlpha (), 0f, Time.deltaTime * Global.UI_MASK_FADE_SPEED);
				mask.GetComponent<CanvasRenderer> ().SetAlpha (alpha);
				bookInstruction.GetComponent<CanvasRenderer> ().SetAlpha (alpha);
				helpInstruction.GetComponent<CanvasRenderer> ().SetAlpha (alpha);
				pauseInstruction.GetComponent<CanvasRenderer> ().SetAlpha (alpha);
				
				yield return new WaitForEndOfFrame ();
			}
			
			mask.SetActive (false);
			mask.GetComponent<UnityEngine.UI.Button> ().enabled = true;
		}
	}
	
	void BookBackgroundClickHandler (bool is_up) {
		_is_up = is_up;
	}
	
	/// <summary>
	/// Eases each button toward its target for the current _is_up and snaps it once within
	/// UI_POS_THRESHOLD; a remaining gap of 0.4 is set exactly. The Vector2 positions convert
	/// implicitly to Vector3 with z of 0 for Distance and Lerp, and the result converts back.
	/// </summary>
	void MoveButton () {
		if (_is_up) {
			if (Vector3.Distance (backButton.GetComponent<RectTransform> ().anchoredPosition, _active_back_button_pos) > Global.UI_POS_THRESHOLD) {
				backButton.GetComponent<RectTransform> ().anchoredPosition = Vector3.Lerp (backButton.GetComponent<RectTransform> ().anchoredPosition, _active_back_button_pos, Time.deltaTime * Global.UI_MOVE_SPEED);
			}
			else {
				backButton.GetComponent<RectTransform> ().anchoredPosition = _active_back_button_pos;
			}
			
			if (Vector3.Distance (creditsButton.GetComponent<RectTransform> ().anchoredPosition, _active_credits_button_pos) > Global.UI_POS_THRESHOLD) {
				creditsButton.GetComponent<RectTransform> ().anchoredPosition = Vector3.Lerp (creditsButton.GetComponent<RectTransform> ().anchoredPosition, _active_credits_button_pos, Time.deltaTime * Global.UI_MOVE_SPEED);
			}
			else {
				creditsButton.GetComponent<RectTransform> ().anchoredPosition = _active_credits_button_pos;
			}
		}
		else {
			if (Vector3.Distance (backButton.GetComponent<RectTransform> ().anchoredPosition, _init_back_button_pos) > Global.UI_POS_THRESHOLD) {
				backButton.GetComponent<RectTransform> ().anchoredPosition = Vector3.Lerp (backButton.GetComponent<RectTransform> ().anchoredPosition, _init_back_button_pos, Time.deltaTime * Global.UI_MOVE_SPEED);
			}
			else {
				backButton.GetComponent<RectTransform> ().anchoredPosition = _init_back_button_pos;
			}
			
			if (Vector3.Distance (creditsButton.GetComponent<RectTransform> ().anchoredPosition, _init_credits_button_pos) > Global.UI_POS_THRESHOLD) {
				creditsButton.GetComponent<RectTransform> ().anchoredPosition = Vector3.Lerp (creditsButton.GetComponent<RectTransform> ().anchoredPosition, _init_credits_button_pos, Time.deltaTime * Global.UI_MOVE_SPEED);
			}
			else {
				creditsButton.GetComponent<RectTransform> ().anchoredPosition = _init_credits_button_pos;
			}
		}
	}
	
	/// <summary>
	/// Only the flag and the icon are reset here; the players are not told to resume.
	/// </summary>
	void OnQuestionClickedHandler (string question) {
		_is_pause = false;
		pauseButton.sprite = pauseButtonPause;
	}
	
	void OnExpertClickedHandler (string expert, string question) {
		_is_pause = false;
		pauseButton.sprite = pauseButtonPause;
	}
	
	void OnQuestionVoFinishedHandler (string question) {
		_is_pause = false;
		pauseButton.sprite = pauseButtonPause;
	}
	
	void OnDialogRequestedHandler () {
		// Opens the purchase dialog together with the click mask; DialogCancel hides both.
		dialogPanel.SetActive (true);
		clickMask.SetActive (true);
	}
}
