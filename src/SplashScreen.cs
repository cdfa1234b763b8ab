/*
 * Loads the named scene in the background while filling a progress bar. The loaded scene is only
 * allowed to replace the splash after minLoadingSeconds.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class SplashScreen : MonoBehaviour {

	AsyncOperation loadingOperation;

	public string sceneToLoadName = "DEQFORKEN_GameplayScene";
	public float minLoadingSeconds = 3;

	public Image loadingBar;
	// Use this for initialization
	void Start () {
		StartCoroutine(LoadingRoutine());
	}
	
	// Update is called once per frame
	void Update () {
		if (loadingOperation != null) {
			loadingBar.fillAmount = loadingOperation.progress;
		}
	}

	public IEnumerator LoadingRoutine() {
		loadingOperation = SceneManager.LoadSceneAsync(sceneToLoadName);
		// While activation is held back, Unity reports progress up to 0.9 and does not switch
		// scenes.
		loadingOperation.allowSceneActivation = false;
		
		yield return new WaitForSeconds(minLoadingSeconds);


		loadingOperation.allowSceneActivation = true;
	}
}
