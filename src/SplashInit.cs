/*
 * Starts an asynchronous load of the scene named by sceneName as soon as this component starts.
 */
using UnityEngine;
using System.Collections;
public class SplashInit : MonoBehaviour {
	public string sceneName;
	private AsyncOperation loadScene ;
	void Start(){
		StartCoroutine(LoadScene());
	}
	void Update(){
	}
	IEnumerator LoadScene() {
		loadScene = Application.LoadLevelAsync (sceneName);
		// Yielding the operation pauses the coroutine until the scene finishes loading.
		yield return loadScene;
	}
}
