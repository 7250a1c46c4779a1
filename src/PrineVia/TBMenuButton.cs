/*
 * Carries out one menu action on click. SceneChange saves value as the destination and loads the
 * "Loading" scene; ResetLevel reloads the current scene; QuitGame quits. Options and QuitLevel
 * have no case and do nothing.
 */
using UnityEngine;
using PrineVia;

namespace PrineVia {
public class TBMenuButton : MonoBehaviour {

	public enum LookButtonType { SceneChange, Options, ResetLevel, QuitLevel, QuitGame };
	public enum FillType { None, Radial, LinearVertical, LinearHorizontal };
	
	[Tooltip("Function for the button to carry out.")]
	public LookButtonType buttonType;
	
	[Tooltip("Value for SceneChange (only use if button is SceneChange type)")]
	public string value;
	
	private TBManagers _tb;
	private TBSceneManager _TBSceneManager;
	
	void Awake() {
		_tb = GameObject.Find("TBManagers").GetComponent<TBManagers>();
		
	}
	
	void Start() {
		_tb.Get<TBSceneManager>((obj) => {
			// OnClick relies on this callback having set the scene manager.
			_TBSceneManager = obj as TBSceneManager;
		});
	}
	
	public void OnClick() {
		switch(buttonType) {
			case LookButtonType.SceneChange:
				// The real destination is saved on the scene manager, and the "Loading" scene
				// loads first.
				_TBSceneManager.sceneToLoad = value;
				_TBSceneManager.ChangeScene("Loading", true);
				break;
			case LookButtonType.ResetLevel:
				// Reloading goes through the same faded load as any other scene change.
				_TBSceneManager.ChangeScene(Application.loadedLevelName, true);
				break;
			case LookButtonType.QuitGame:
				Application.Quit();
				break;
		}
	}
	
}
}
