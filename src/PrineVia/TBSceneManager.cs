/*
 * Loads scenes asynchronously behind a screen fade, then rebuilds manager links. ChangeScene
 * stores the target and picks a coroutine. LoadScene fades out before waiting for the load;
 * LoadSceneBeforeFade waits while driving an autoplay slider, then fades. Both hold activation
 * until the load is ready, activate it, reset TBManagers, and 0.05 s later refresh input, set
 * InGame and fetch references again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PrineVia;

namespace PrineVia {
public class TBSceneManager : MonoBehaviour {

	[HideInInspector]
	public string sceneToLoad;
	private string scene = "TB-No-Scene-Specified";
	private TBScreenFade[] screenFade;
	private TBGameStateManager _TBGameStateManager;
	private TBInputManager _TBInputManager;
	private TBManagers _tb;
	private string oldScene;

	void Awake () {
		_tb = GameObject.Find("TBManagers").GetComponent<TBManagers>();
		transform.parent = _tb.transform;
		// Both slots stay empty until the first fade looks up the TBScreenFade components.
		screenFade = new TBScreenFade[2];
	}

	void Start() {
		_tb.Get<TBGameStateManager>((obj) => {
			_TBGameStateManager = obj as TBGameStateManager;
		});
		_tb.Get<TBInputManager>((obj) => {
			_TBInputManager = obj as TBInputManager;
		});
	}

	/// <summary>
	/// The default name makes the load coroutines use build index 1.
	/// </summary>
	public void ChangeScene (string newScene = "TB-No-Scene-Specified", bool waitForFade = true) {
		Debug.Log("Scene Change Requested from TBSceneManager!");
		scene = newScene;

		if(waitForFade) {
			StartCoroutine("LoadScene");
		}
		else {
			StartCoroutine("LoadSceneBeforeFade");
		}
	}

	IEnumerator LoadScene () {
		// Resets timeScale so a pause carried over does not affect the next scene.
		Time.timeScale = 1;
		Debug.Log("Starting async load of scene: " + scene);
		_TBGameStateManager.ChangeState(TBGameStateManager.GameState.Loading, false);
		AsyncOperation async;
		if(scene == "TB-No-Scene-Specified") {
			async = Application.LoadLevelAsync(1);
		}
		else {
			async = Application.LoadLevelAsync(scene);		
		}
		// With activation held, Unity stops progress at 0.9 until activation is allowed, which is
		// the point WaitForLoad waits for.
		async.allowSceneActivation = false;
		Fade(false, 2.0f);
		yield return StartCoroutine(WaitForFade());
		yield return StartCoroutine(WaitForLoad(async, null));
		Debug.Log("Loading complete");
		oldScene = Application.loadedLevelName;
		async.allowSceneActivation = true;
		Invoke("WaitForNewScene", 0.05f);
		// Reset runs right after activation, ahead of the delayed WaitForNewScene.
		_tb.Reset();
	}

	IEnumerator LoadSceneBeforeFade () {
		Time.timeScale = 1;
		Debug.Log("Starting async load of scene: " + scene);
		_TBGameStateManager.ChangeState(TBGameStateManager.GameState.Loading, false);
		// Expects a TBAutoPlayScene in the current scene, since its slider is read immediately.
		TBAutoPlayScene autoplay = FindObjectOfType(typeof(TBAutoPlayScene)) as TBAutoPlayScene;
		Debug.Log(autoplay.slider.value);
		AsyncOperation async;
		if(scene == "TB-No-Scene-Specified") {
			async = Application.LoadLevelAsync(1);
		}
		else {
			async = Application.LoadLevelAsync(scene);		
		}
		async.allowSceneActivation = false;
		yield return StartCoroutine(WaitForLoad(async, autoplay));
		Fade(false, 1.0f);
		yield return StartCoroutine(WaitForFade());
		Debug.Log("Loading complete");
		oldScene = Application.loadedLevelName;
		async.allowSceneActivation = true;
		Invoke("WaitForNewScene", 0.05f);
		_tb.Reset();
	}

	IEnumerator WaitForFade() {
		if(screenFade[0] == null) {
			// The faders are found lazily. If only one exists, the array is grown from length 1 to
			// 2 and slot 1 reuses slot 0, so both slots point at a fader.
			screenFade = FindObjectsOfType(typeof(TBScreenFade)) as TBScreenFade[];
			if(screenFade.Length < 2) {
				System.Array.Resize(ref screenFade, 2);
			}
			if(screenFade[1] == null) {
				screenFade[1] = screenFade[0];
			}
		}

		bool fading = true;
		while(fading) {
			// Only the first fader is polled.
			fading = screenFade[0].IsFading();
			yield return 0;
		}
	}

	IEnumerator WaitForLoad(AsyncOperation async, TBAutoPlayScene auto) {
		float loading = 0f;
		Debug.Log("Waiting for level load to finish...");
		while(loading < 0.9f) {
			loading = async.progress;
			if(auto != null) {
				Debug.Log("Updating Slider Value");
				auto.slider.normalizedValue = loading;
			}
			yield return 0;
		}
	}

	public void Fade (bool on, float s) {
		if(screenFade[0] == null) {
			screenFade = FindObjectsOfType(typeof(TBScreenFade)) as TBScreenFade[];
			if(screenFade.Length < 2) {
				System.Array.Resize(ref screenFade, 2);
			}
			if(screenFade[1] == null) {
				screenFade[1] = screenFade[0];
			}
		}
		screenFade[0].enabled = true;
		screenFade[1].enabled = true;

		// A running fade is stopped on both faders before the new one starts.
		if(screenFade[0].IsFading()) {
			screenFade[0].StopAllCoroutines();
			screenFade[1].StopAllCoroutines();
		}

		if(on) {
			screenFade[0].StartCoroutine(screenFade[0].FadeIn(null, s));
			screenFade[1].StartCoroutine(screenFade[1].FadeIn(null, s));
		}
		else {
			screenFade[0].StartCoroutine(screenFade[0].FadeOut(null, s));
			screenFade[1].StartCoroutine(screenFade[1].FadeOut(null, s));
		}
	}

	void WaitForNewScene () {
		_TBInputManager.FindInputControllers();
		_TBGameStateManager.ChangeState(TBGameStateManager.GameState.InGame, false);
		// Re-running Start fetches the managers again. After the Reset both are super managers, so
		// their callbacks run at once.
		Start();
	}

}
}
