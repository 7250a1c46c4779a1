/*
 * Splash loader: Start waits seconds, fades the scene's TBScreenFade overlays out over 0.5 s,
 * waits that half second, then loads sceneName. Fade finds up to two fade components once and
 * drives both. An asynchronous path loads the scene with activation held back until ConcurrentFade
 * releases it.
 */
using UnityEngine;
using System.Collections;

namespace PrineVia{
	public class TBSplashLoader: MonoBehaviour {
		public GameObject sceneContainer;
		private TBScreenFade[] screenFade;
		private bool faded = false;
		private AsyncOperation async;
		public float seconds = 3.0f;
		public string sceneName;

		void Start () {
			screenFade = new TBScreenFade[2];
			if(sceneName == "Splash-DaltaTec"){
				StartCoroutine(DelayedSceneLoad());
			} else {
				StartCoroutine(DelayedSceneLoad());
			}
		}

		IEnumerator ConcurentSceneLoad(){
			async = Application.LoadLevelAsync(sceneName);
			// Keeps the loaded scene from activating until ConcurrentFade sets this true.
			async.allowSceneActivation = false;
			yield return async;
		}

		IEnumerator ConcurrentFade(){
			// Expects async to have been set by ConcurentSceneLoad first.
			yield return new WaitForSeconds(seconds);
			Fade(false, 0.5f);
			yield return new WaitForSeconds(0.5f);
			Destroy(sceneContainer)	;
			async.allowSceneActivation = true;
		}

		IEnumerator DelayedSceneLoad(){
			yield return new WaitForSeconds(seconds);
			Debug.Log("[LoadLevel] " + sceneName + " Time: " + Time.time);
			Fade(false, 0.5f);
			yield return new WaitForSeconds(0.5f);
			Application.LoadLevel(sceneName);
		}

		void Fade (bool on, float s) {
			// Slot 0 is null until the first call, so the search runs once; at least one
			// TBScreenFade must exist, and a lone one fills both slots and is started twice.
			if(screenFade[0] == null){ 
				screenFade = FindObjectsOfType(typeof(TBScreenFade)) as TBScreenFade[];
				if(screenFade.Length < 2){
					System.Array.Resize(ref screenFade, 2);
				}
				if(screenFade[1] == null){
					screenFade[1] = screenFade[0];
				}
			}

			screenFade[0].enabled = true;
			screenFade[1].enabled = true;
			// StopAllCoroutines stops only the coroutines the fade components started themselves,
			// such as their own Start fade, not ones this loader starts.
			if(screenFade[0].IsFading()){
				screenFade[0].StopAllCoroutines();
				screenFade[1].StopAllCoroutines();
			}
			if(on){
				StartCoroutine(screenFade[0].FadeIn(null, s));
				StartCoroutine(screenFade[1].FadeIn(null, s));
			} else {
				StartCoroutine(screenFade[0].FadeOut(null, s));
				StartCoroutine(screenFade[1].FadeOut(null, s));
			}
		}
	}
}
