/*
 * After seconds, switches scene through the TBSceneManager fetched in Start, preferring its
 * pending sceneToLoad over sceneName and clearing it afterwards.
 */
using UnityEngine;
using UnityEngine.UI;

namespace PrineVia{
	public class TBAutoPlayScene: MonoBehaviour {
 		public Slider slider;
 		public string sceneName;
	 	public float seconds = 3.0f;
	 	private TBManagers _tb;
	 	private TBSceneManager _TBSceneManager = null;

	 	void Awake(){
	 		_tb = GameObject.Find("TBManagers").GetComponent<TBManagers>();
	 	}

	 	void Start(){
	 		_tb.Get<TBSceneManager>(obj => _TBSceneManager = obj as TBSceneManager);
			Invoke("AdvanceScene", seconds);
	 	}

	 	private void AdvanceScene(){
	 		// _TBSceneManager must have been set by the Get callback before this runs.
	 		if(_TBSceneManager.sceneToLoad != null){
				sceneName = _TBSceneManager.sceneToLoad;
	 		}

			Debug.Log("Changing Scene...");
			// An empty name loads a fixed placeholder scene, passing false instead of true.
			if(sceneName == ""){
				_TBSceneManager.ChangeScene("TB-No-Scene-Specified", false);
			} else {
				_TBSceneManager.ChangeScene(sceneName, true);
			}
			_TBSceneManager.sceneToLoad = null;
	 	}
	}
}
