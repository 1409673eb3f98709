/*
 * Drives the presenter: idle clips follow one another by random pick, and a chosen question shows
 * its text and plays its voice-over over idle footage. After the voice-over, the presenter
 * switches to an answer clip whose video and audio share the question's id. Question selection,
 * expert clicks and the two auto-play starts all pass through the same reset steps. When any clip
 * ends, OnVideoFinishedHandler picks the next one from isPlayingIdle and the batch mode flags.
 * PlayVideoAudioRoutine readies audio and video while paused, starts them together and schedules
 * brollController clips, while isPlayingIdle, isPause and the two clips are shared by all these
 * paths.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class DarwinVideoController : MonoBehaviour {

    public delegate void OnQuestionVoStarted(string id);
    public delegate void OnQuestionVoFinished(string id);
    public delegate void OnSequenceFinished();

    public static event OnQuestionVoStarted onQuestionVoStarted;
    public static event OnQuestionVoFinished onQuestionVoFinished;
    public static event OnSequenceFinished onSequenceFinished;

    public OBDAVIA.MobileMovieTexture darwinVideo;
    public AudioSource darwinAudioSource;
    public AudioSource voAudioSource;
    public BrollVideoController brollController;
    public Text questionText;

    public bool isPlayingIdle = false;
    public bool isPause;

    public BatchPlayController batch;

    /// <summary>
    /// Handle of the current question routine; it is stopped, and its voice-over clip destroyed,
    /// before any new question or expert click.
    /// </summary>
    private Coroutine _play_question_routine = null;

    private AudioClip _ac_vo;
    private AudioClip _ac_darwin;

	// Use this for initialization
	void Awake ()
    {
        darwinVideo.onFinished += OnVideoFinishedHandler;
        BookItemController.onQuestionSelected += this.OnQuestionSelectedHandler;
        CoinController.onExpertClicked += this.OnExpertClickedHandler;
        BatchPlayController.onShuffleStarted += this.OnShuffleStartedHandler;
        BatchPlayController.onSequenceStarted += this.OnSequenceStartedHandler;
	}

    void OnDestroy()
    {
        BookItemController.onQuestionSelected -= this.OnQuestionSelectedHandler;
        CoinController.onExpertClicked -= this.OnExpertClickedHandler;
        BatchPlayController.onShuffleStarted -= this.OnShuffleStartedHandler;
        BatchPlayController.onSequenceStarted -= this.OnSequenceStartedHandler;
    }
	
	void Start ()
    {
        Initialize();
	}

    void Update()
    {
    }

    public void PlayVideo(string video, string audio)
    {
        // Whatever is playing is paused, not stopped, while the new clip's audio and video load.
        if (darwinAudioSource.isPlaying == true)
        {
            darwinAudioSource.Pause();
        }

        if (darwinVideo.IsPlaying == true)
        {
            darwinVideo.Pause = true;
        }

        isPause = false;
        // The routine handle is not stored, so the reset paths stop only the question routine.
        StartCoroutine(PlayVideoAudioRoutine(video, audio));
    }

    public void PauseResumeVideo(bool is_pause)
    {
        // Pausing also sets isPause, which holds the voice-over wait in PlayQuestionRoutine open,
        // so a paused voice-over is not taken as finished.
        if (is_pause == true)
        {
            darwinAudioSource.Pause();
            voAudioSource.Pause();
            darwinVideo.Pause = true;
            isPause = true;
        }
        else
        {
            darwinAudioSource.UnPause();
            voAudioSource.UnPause();
            darwinVideo.Pause = false;
            isPause = false;
        }
    }

    /// <summary>
    /// The voice-over clip is destroyed only when a question routine exists, and the presenter clip
    /// only when an answer is showing, since an idle clip goes on.
    /// </summary>
    public void ReturnToDefault()
    {
        if (_play_question_routine != null)
        {
            StopCoroutine(_play_question_routine);
            Destroy(_ac_vo);
        }

        if (isPlayingIdle == false)
        {
            Destroy(_ac_darwin);
            PlayIdleVideo();
        }
        else
        {
            PauseResumeVideo(false);
        }

        // Clears the question text that PlayQuestionRoutine shows.
        questionText.text = string.Empty;
    }

    private void Initialize()
    {
        PlayIdleVideo();
    }

    /// <summary>
    /// Play random idle video + audio
    /// </summary>
	private void PlayIdleVideo()
    {
        if (DataWrapper.data.idles != null && DataWrapper.data.idles.Length > 0)
        {
            isPlayingIdle = true;
            // Random.Range with int bounds excludes the upper one, so the pick is any index from 0
            // to Length - 1. With no idles, nothing plays and isPlayingIdle is left unchanged.
            int rand = Random.Range(0, DataWrapper.data.idles.Length);
            PlayVideo(DataWrapper.data.idles[rand].video, DataWrapper.data.idles[rand].audio);
        }
    }

    /// <summary>
    /// Fires when any video ends. An idle clip, which may run under a voice-over, is followed by
    /// another; after an answer, the auto-play mode picks what plays next.
    /// </summary>
    private void OnVideoFinishedHandler(OBDAVIA.MobileMovieTexture sender)
    {
        if (isPlayingIdle == false)
        {
            Destroy(_ac_vo);
        }
        Destroy(_ac_darwin);

        if (isPlayingIdle == true)
        {
            PlayIdleVideo();
        }
        else if (batch.isInShuffle == true)
        {
            // In shuffle mode, the next answer comes from a random enabled question; if none is
            // returned, an idle clip plays.
            Item item =  DataWrapper.GetRandomQuestion();
            if (item != null)
            {
                OnQuestionSelectedHandler(item.id);
            }
            else
            {
                PlayIdleVideo();
            }
        }
        else if (batch.isInSequence == true)
        {
            // In sequence mode, a null item means the current topic has no further enabled
            // question, or no topic was chosen; this ends the sequence and returns to idle.
            Item item = DataWrapper.GetSequenceQuestion();
            if (item != null)
            {
                OnQuestionSelectedHandler(item.id);
            }
            else
            {
                if (onSequenceFinished != null)
                {
                    onSequenceFinished();
                }
                PlayIdleVideo();
            }
        }
        else
        {
            PlayIdleVideo();
        }

    }

    private void OnQuestionSelectedHandler(string id)
    {
        // Any earlier question's voice-over is cut off before the new one starts.
        if (_play_question_routine != null)
        {
            StopCoroutine(_play_question_routine);
            Destroy(_ac_vo);
        }

        // If an answer is showing, the presenter goes back to an idle clip; if an idle clip is
        // already running, it is unpaused, so the voice-over plays over idle footage.
        if (isPlayingIdle == false)
        {
            Destroy(_ac_darwin);
            PlayIdleVideo();
        }
        else
        {
            PauseResumeVideo(false);
        }

        _play_question_routine = StartCoroutine(PlayQuestionRoutine(id));
    }

    /// <summary>
    /// Coroutine of playing specified question vo and video
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    private IEnumerator PlayQuestionRoutine(string id)
    {
        // An unknown id leaves the text and playback as they are.
        Item it = DataWrapper.GetItem(id);
        if (it != null)
        {
            questionText.text = it.text;

            // load vo
            WWW www;
            if (Application.streamingAssetsPath.Contains("://")) // in Android platform
            {
                www = new WWW(Application.streamingAssetsPath + "/" + Global.DATA_VO_AUDIO_FOLDER + it.id + Global.DATA_AUDIO_EXTENSION);
            }
            else
            {
                www = new WWW("file://" + Application.streamingAssetsPath + "/" + Global.DATA_VO_AUDIO_FOLDER + it.id + Global.DATA_AUDIO_EXTENSION);
            }
            // Yielding the WWW object resumes the routine once the download is done.
            yield return www;
            _ac_vo = www.GetAudioClip(false);

            if (_ac_vo != null)
            {
                if (onQuestionVoStarted != null)
                {
                    onQuestionVoStarted(id);
                }

                voAudioSource.clip = _ac_vo;
                voAudioSource.Play();
                Debug.Log("Darwin Video: VO loaded " + id);

                // wait until vo finished, and while it is paused
                while (voAudioSource.isPlaying == true || isPause == true)
                {
                    yield return new WaitForEndOfFrame();
                }

                // The clip is freed once it has ended, before the listeners learn that the
                // voice-over is over.
                Destroy(_ac_vo);
                if (onQuestionVoFinished != null)
                {
                    onQuestionVoFinished(id);
                }

                // Set before PlayVideo, so that when this answer clip ends, OnVideoFinishedHandler
                // treats it as an answer and runs the auto-play choice.
                isPlayingIdle = false;
                // Answer video and audio are both named by the question id.
                PlayVideo(it.id, it.id);
            }
            else
            {
                // The idle clip keeps running, and no answer follows.
                Debug.LogError("Darwin Video: VO not found " + id);
            }
        }
    }

    /// <summary>
    /// Coroutine of playing video and audio
    /// </summary>
    /// <param name="video"></param>
    /// <param name="audio"></param>
    /// <returns></returns>
    private IEnumerator PlayVideoAudioRoutine(string video, string audio)
    {
        // load audio
        WWW www;
        if (Application.streamingAssetsPath.Contains("://")) // in Android platform
        {
            www = new WWW(Application.streamingAssetsPath + "/" + Global.DATA_DARWIN_AUDIO_FOLDER + audio + Global.DATA_AUDIO_EXTENSION);
        }
        else
        {
            www = new WWW("file://" + Application.streamingAssetsPath + "/" + Global.DATA_DARWIN_AUDIO_FOLDER + audio + Global.DATA_AUDIO_EXTENSION);
        }
        yield return www;
        _ac_darwin = www.GetAudioClip(false);

        // If the clip is null, only an error is logged, and the video below still plays without
        // sound, since the start loop further down skips audio when _ac_darwin is null.
        if (_ac_darwin == null)
        {
            Debug.LogError("Darwin Video: video audio error " + audio);
        }
        else
        {
            darwinAudioSource.clip = _ac_darwin;
            darwinAudioSource.Play();
            
            // must play once first
            while (darwinAudioSource.isPlaying == false)
            {
                yield return new WaitForEndOfFrame();
            }

            // video audio loaded
            darwinAudioSource.Pause();
            Debug.Log("Darwin Video: audio loaded " + audio);
        }


        // load video
        darwinVideo.Path = Global.DATA_DARWIN_VIDEO_FOLDER + video + Global.DATA_VIDEO_EXTENSION;
        darwinVideo.LoopCount = 1;
        darwinVideo.PlayAutomatically = false;
        darwinVideo.Pause = false;
        // Play is repeated each frame until the player reports that it is playing; the video is
        // then paused at once, so audio and video can start together.
        darwinVideo.Play();
        while (darwinVideo.IsPlaying == false)
        {
            darwinVideo.Play();
            yield return new WaitForEndOfFrame();
        }
        darwinVideo.Pause = true;
        Debug.Log("Darwin Video: video loaded " + video);


        // start video audio in sync, where it loaded
        while (_ac_darwin != null && darwinAudioSource.isPlaying == false)
        {
            darwinAudioSource.Play();
            yield return new WaitForEndOfFrame();
        }
        darwinVideo.Pause = false;


        // play broll
        Item it = DataWrapper.GetItem(video);
        if (it != null)
        {
            float[] brolls = it.brolls;
            if (brolls != null)
            {
                for (int i = 0; i < brolls.Length; i++)
                {
                    // Each offset in brolls schedules one overlay clip, named after this video
                    // with a suffix counted from 1: offsets 2.5 and 10 for video x play x-1 after
                    // 2.5 s and x-2 after 10 s.
                    brollController.PlayVideo(brolls[i], video + "-" + (i + 1).ToString());
                }
            }
        }
    }

    private void OnExpertClickedHandler(string expert, string question)
    {
        // Resets like a question selection but starts no new question, so the presenter ends on
        // idle footage.
        if (_play_question_routine != null)
        {
            StopCoroutine(_play_question_routine);
            Destroy(_ac_vo);
        }

        if (isPlayingIdle == false)
        {
            Destroy(_ac_darwin);
            PlayIdleVideo();
        }
        else
        {
            PauseResumeVideo(false);
        }
    }

    private void OnShuffleStartedHandler()
    {
        // Shuffle starts with one random question; later ones come from OnVideoFinishedHandler
        // while batch.isInShuffle is true.
        Item item = DataWrapper.GetRandomQuestion();
        if (item != null)
        {
            OnQuestionSelectedHandler(item.id);
        }
    }

    private void OnSequenceStartedHandler()
    {
        // If the topic has no enabled question left, or none was chosen, the sequence is reported
        // finished at once, and no question starts.
        Item item = DataWrapper.GetSequenceQuestion();
        if (item != null)
        {
            OnQuestionSelectedHandler(item.id);
        }
        else
        {
            if (onSequenceFinished != null)
            {
                onSequenceFinished();
            }
        }
    }
}
