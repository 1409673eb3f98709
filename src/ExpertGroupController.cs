/*
 * Shows a row of expert coins when a question's voice-over finishes and hides it when one starts.
 * Both are driven by static DarwinVideoController events, subscribed in Awake and removed in
 * OnDestroy. Every frame it also pulses one shared halo alpha across all coins.
 */
using UnityEngine;

public class ExpertGroupController : MonoBehaviour {
	public GameObject container;
	public GameObject[] coins;
	
	bool _is_dim = false;
	float _alpha = 1f;
	float _alpha_speed = 2f;
	
	void Awake () {
		
		DarwinVideoController.onQuestionVoStarted += new DarwinVideoController.OnQuestionVoStarted (OnQuestionVoStartedHandler);
		DarwinVideoController.onQuestionVoFinished += new DarwinVideoController.OnQuestionVoFinished (OnQuestionVoFinishedHandler);
	}
	
	void OnDestroy () {
		// Removing a newly built delegate works because removal matches on target and method, not
		// on the delegate instance.
		DarwinVideoController.onQuestionVoStarted -= new DarwinVideoController.OnQuestionVoStarted (OnQuestionVoStartedHandler);
		DarwinVideoController.onQuestionVoFinished -= new DarwinVideoController.OnQuestionVoFinished (OnQuestionVoFinishedHandler);
	}
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		HaloAnimation ();
	}
	
	public void ReturnToDefault() {
		container.gameObject.SetActive (false);
	}
	
	void OnQuestionVoFinishedHandler (string id) {
		Item item = DataWrapper.GetItem (id);
		
		// An unknown id leaves the container as it was, while an item with no experts hides it.
		if (item == null) return;
		if (item.experts == null) {
			container.gameObject.SetActive (false);
			return;
		}
		
		container.gameObject.SetActive (true);
		
		// Coins past the item's expert count are switched off; with 4 coins and 2 experts, coins 0
		// and 1 are set up and coins 2 and 3 are disabled. Experts beyond the number of coins are
		// ignored.
		for (int i = 0; i < coins.Length; i++) {
			if(i < item.experts.Length)
			{
				coins[i].GetComponent<CoinController>().SetActive(true);
				coins[i].GetComponent<CoinController>().Initialize(item.experts[i], item.id);
			}
			else
			{
				coins[i].GetComponent<CoinController>().SetActive(false);
			}
		}
	}
	
	void OnQuestionVoStartedHandler (string id)
	{
		container.gameObject.SetActive (false);
	}
	
	/// <summary>
	/// The alpha eases toward 0 or 1 and switches direction once it passes 0.05 or 0.95. Those
	/// thresholds are needed because the lerp never reaches its target, so without them the
	/// direction would never flip.
	/// </summary>
	void HaloAnimation () {
		if (_is_dim) {
			_alpha = Mathf.Lerp (_alpha, 0f, Time.deltaTime * _alpha_speed);
			
			if (_alpha < 0.05f) {
				_is_dim = false;
			}
		}
		else {
			_alpha = Mathf.Lerp(_alpha, 1f, Time.deltaTime * _alpha_speed);
			
			if (_alpha > 0.95f) {
				_is_dim = true;
			}
		}
		
		for (int i = 0; i < coins.Length; i++) {
			coins[i].GetComponent<CoinController>().SetHaloAlpha(_alpha);
		}
	}
}
