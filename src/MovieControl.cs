/*
 * Draws two IMGUI buttons for a movie texture. Play loads "4.ogg" after the current frame ends and
 * starts the attached audio with it. Pause toggles the texture's pause flag and pauses or resumes
 * the audio to match.
 */
using UnityEngine;
using System.Collections;
using OBDAVIA;
public class MovieControl : MonoBehaviour {
	public MobileMovieTexture tex;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	void OnGUI()
	{
		if (GUI.Button(new Rect(20, 20, 100, 50), "Play")) {
				string path = "4.ogg";
				StartCoroutine (PlayMovie (path));
				
		}
		if (GUI.Button(new Rect(20, 90, 100, 50), "Pause")) {
			tex.Pause = !tex.Pause;
			
			if(tex.Pause)
			{
				audio.Pause();
			}
			else
			{
				audio.Play();
			}
			
		}
	}
	IEnumerator PlayMovie(string path)
	{
			yield return new WaitForEndOfFrame ();
			tex.Path = path;
			tex.Play ();
			audio.Play();
	}
}
