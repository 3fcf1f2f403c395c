/*
 * Shows a localized loading screen, with localization initialized from the system language, then
 * loads the "game" scene asynchronously.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class Loading : MonoBehaviour {
	
	
	public tk2dSprite loadingIcon;
	public tk2dTextMesh txtLoading;
	AsyncOperation async;

	void Awake () {
		// Localization
		LocalizationManager.i.init(LocalizationManager.GetApplicationSystemLanguage().ToString());
		txtLoading.text = LocalizationManager.i.GetText("LOADING");
	}
	
	void Start () {
		StartCoroutine(LoadALevel("game"));
	}

	void Update () {
		if(async != null) {
		}
	}

	IEnumerator LoadALevel (string levelName) {
		// Waits one frame so the loading text is drawn before the scene load begins.
		yield return null;
		async = SceneManager.LoadSceneAsync(levelName);
		yield return async;
	}
}
