/*
 * Plays an expert's answer when a coin is clicked. The question and expert ids are joined into one
 * file name, the audio is fetched from streaming assets, and then the movie texture is loaded.
 * Both are primed and held paused, then started together. A new question selection, the video
 * finishing, or ReturnToDefault stops playback and destroys the loaded clip. The one coroutine
 * handle is stopped before each new start, so a new click replaces any load still in progress.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class ExpertVideoController : MonoBehaviour {
	public OBDAVIA.MobileMovieTexture expertVideo;
	public AudioSource expertAudioSource;
	public GameObject expertTexture;
	
	public bool isPause = false;
	Coroutine _play_expert_coroutine = null;
	AudioClip _ac = null;
	
	void Awake () {
		CoinController.onExpertClicked += new CoinController.OnExpertClicked (OnExpertClickedHandler);
		expertVideo.onFinished += OnVideoFinished;
		BookItemController.onQuestionSelected += OnQuestionSelectedHandler;
	}
	
	void OnDestroy () {
		CoinController.onExpertClicked -= new CoinController.OnExpertClicked (OnExpertClickedHandler);
		BookItemController.onQuestionSelected -= OnQuestionSelectedHandler;
	}
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public void ReturnToDefault () {
		if (_play_expert_coroutine != null) StopCoroutine (_play_expert_coroutine);
		expertVideo.Stop ();
		expertAudioSource.Stop ();
		expertTexture.SetActive (false);
		
		// The clip was created from the download, so every teardown path destroys it to free it.
		Destroy (_ac);
	}
	
	public void PauseResumeVideo (bool is_pause) {
		// Pause requests are ignored while the expert texture is hidden, so isPause only changes
		// while a clip is on screen.
		if(expertTexture.activeSelf)
		{
			if(is_pause)
			{
				expertAudioSource.Pause();
				expertVideo.Pause = true;
				isPause = true;
			}
			else
			{
				expertAudioSource.Play();
				expertVideo.Pause = false;
				isPause = false;
			}
		}
	}
	
	void OnExpertClickedHandler (string expert, string question) {
		// For example, question "q1" and expert "e2" give "q1e2", which names both the audio file
		// and the video file.
		string filename = question + expert;
		
		if (_play_expert_coroutine != null) StopCoroutine (_play_expert_coroutine);
		
		// The previous clip is freed before the new load replaces _ac.
		Destroy (_ac);
		
		_play_expert_coroutine = StartCoroutine (PlayVideoAudioRoutine (filename, filename));
	}
	
	IEnumerator PlayVideoAudioRoutine (string video, string audio) {
		WWW www = null;

		if(Application.streamingAssetsPath.Contains("://"))
		{
			www = new WWW(Application.streamingAssetsPath + "/" + Global.DATA_EXPERT_AUDIO_FOLDER + audio + Global.DATA_AUDIO_EXTENSION);
		}
		else
		{
			www = new WWW("file://" + Application.streamingAssetsPath + "/" + Global.DATA_EXPERT_AUDIO_FOLDER + audio + Global.DATA_AUDIO_EXTENSION);
		}
			
		
		yield return www;
		
		_ac = www.GetAudioClip (false);
		if(_ac == null) {
			
			Debug.LogError("Expert Video: video audio error " + audio);
		}
		else {
			expertAudioSource.clip = _ac;
			// Starting the audio and pausing it once isPlaying is true primes the source, so the
			// later Play starts with little delay.
			expertAudioSource.Play ();
			while (!expertAudioSource.isPlaying) {
				yield return new WaitForEndOfFrame ();
			}
			expertAudioSource.Pause();
			Debug.Log ("Expert Video: video audio loaded " + audio);
		}

		expertVideo.Path = Global.DATA_EXPERT_VIDEO_FOLDER + video + Global.DATA_VIDEO_EXTENSION;
		expertVideo.LoopCount = 1;
		expertVideo.PlayAutomatically = false;
		expertVideo.Pause = false;
		expertVideo.Play ();
		// Play is retried each frame until the texture reports playing, and then it is paused at
		// once. This way a frame is ready before the texture is shown.
		while (!expertVideo.IsPlaying) {
			expertVideo.Play();
			yield return new WaitForEndOfFrame();
		}
		expertVideo.Pause = true;
		Debug.Log ("Expert Video: video video loaded " + video);
		
		
		expertTexture.SetActive (true);

		// Audio, where it loaded, starts first and the video is unpaused after it, which keeps the
		// two streams in step.
		while (_ac != null && !expertAudioSource.isPlaying) {
			expertAudioSource.Play();
			yield return new WaitForEndOfFrame ();
		}
		expertVideo.Pause = false;
	}
	
	void OnVideoFinished (OBDAVIA.MobileMovieTexture sender) {
		expertTexture.SetActive (false);
		
		Destroy (_ac);
	}
	
	void OnQuestionSelectedHandler (string question) {
		if (_play_expert_coroutine != null) StopCoroutine (_play_expert_coroutine);
		expertVideo.Stop ();
		expertAudioSource.Stop ();
		expertTexture.SetActive (false);
		// Playback has been stopped, so the paused flag is cleared along with it.
		isPause = false;
		
		Destroy (_ac);
	}
}
