/*
 * Shows extra overlay clips on brollTexture. PlayVideo waits a delay that counts only unpaused
 * time, then shows the texture and plays the named clip once. Each scheduled wait is a coroutine
 * kept in a list, so a question selection, an expert click or ReturnToDefault can cancel all
 * pending clips, stop playback and hide the texture together. A clip that ends on its own just
 * hides the texture.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BrollVideoController : MonoBehaviour
{
    public OBDAVIA.MobileMovieTexture brollVideo;
    public GameObject brollTexture;

    public bool isPause = false;

    /// <summary>
    /// Created in Start, so PlayVideo and the stop paths rely on Start having run.
    /// </summary>
    private List<Coroutine> coroutines;

    void Awake()
    {
        brollVideo.onFinished += OnVideoFinished;
        BookItemController.onQuestionSelected += this.OnQuestionSelectedHandler;
        CoinController.onExpertClicked += this.OnExpertClickedHandler;
    }

    void OnDestroy()
    {
        BookItemController.onQuestionSelected -= this.OnQuestionSelectedHandler;
        CoinController.onExpertClicked -= this.OnExpertClickedHandler;
    }

	// Use this for initialization
	void Start ()
    {
        coroutines = new List<Coroutine>();
	}
	
	// Update is called once per frame
	void Update ()
    {
	}

    public void PlayVideo(float delay, string video)
    {
        coroutines.Add(StartCoroutine(PlayVideoRoutine(delay, video)));
    }

    public void ReturnToDefault()
    {
        StopCoroutines();

        brollVideo.Stop();
        brollTexture.SetActive(false);
    }

    public void PauseResumeVideo(bool is_pause)
    {
        if (is_pause == true)
        {
            brollVideo.Pause = true;
            isPause = true;
        }
        else
        {
            brollVideo.Pause = false;
            isPause = false;
        }
    }

    private IEnumerator PlayVideoRoutine(float delay, string video)
    {
        float timer = 0f;
        while (timer < delay)
        {
            // While paused, the timer stands still: a 3 s delay with 2 s of pause in between
            // starts the clip about 5 s after the call.
            if (isPause == false)
            {
                timer += Time.deltaTime;
            }

            yield return new WaitForEndOfFrame();
        }

        brollTexture.SetActive(true);
        brollVideo.Path = Global.DATA_BROLL_VIDEO_FOLDER + video + Global.DATA_VIDEO_EXTENSION;
        brollVideo.LoopCount = 1;
        brollVideo.PlayAutomatically = false;
        brollVideo.Pause = false;
        brollVideo.Play();

        // Play is called again each frame until the player reports that it is playing.
        while (brollVideo.IsPlaying == false)
        {
            brollVideo.Play();
            yield return new WaitForEndOfFrame();
        }
    }

    private void OnVideoFinished(OBDAVIA.MobileMovieTexture sender)
    {
        brollTexture.SetActive(false);
    }

    private void OnExpertClickedHandler(string expert, string question)
    {
        StopCoroutines();
        brollVideo.Stop();
        brollTexture.SetActive(false);
        // Cleared so that delay timers started later are not held back by an old pause.
        isPause = false;
    }

    private void OnQuestionSelectedHandler(string question)
    {
        StopCoroutines();
        brollVideo.Stop();
        brollTexture.SetActive(false);
        isPause = false;
    }

    private void StopCoroutines()
    {
        for(int i = 0; i < coroutines.Count; i++)
        {
            StopCoroutine(coroutines[i]);
        }
        coroutines.Clear();
    }
}
