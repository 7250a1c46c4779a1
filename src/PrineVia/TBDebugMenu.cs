/*
 * Drives the debug overlay, which TBGameStateManager shows through ShowDebugMenu and hides through
 * Unpause, while OnResume, OnRestart and OnQuit go back through the game-state and scene managers.
 * Start fetches those managers from TBManagers, registers this menu with the game-state manager
 * and hides the canvas group. Showing selects the default button, turns on any follow panel,
 * activates all children and fades in; unpausing fades out and deactivates the children at once.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;

namespace PrineVia{
	public class TBDebugMenu : MonoBehaviour {
		private TBManagers _tb;
		private TBGameStateManager _TBGameStateManager;
		private TBSceneManager _TBSceneManager;
		private TBGameStateManager.GameState lastState;
		private bool _transitioning;
		private GameObject defaultButton;
		public CanvasGroup fadeCanvasGroup;
		private GameObject[] children;
		private EventSystem _EventSystem;
		private float realTime;
		private TBFollowPanel _followPanel;
		
		private void Awake(){
			_followPanel = GetComponent<TBFollowPanel>();
			_tb = GameObject.Find("TBManagers").GetComponent<TBManagers>();
			fadeCanvasGroup = GetComponent<CanvasGroup>();
			defaultButton = GameObject.Find("Toggle Invulnerable");
			_EventSystem = FindObjectOfType<EventSystem>();
		}
		
		private void Start(){
			if(_followPanel != null){
				_followPanel.enabled = false;
			}

			_tb.Get<TBGameStateManager>(delegate(MonoBehaviour obj){
				_TBGameStateManager = obj as TBGameStateManager;
			});
			
			_tb.Get<TBSceneManager>(delegate(MonoBehaviour obj){
				_TBSceneManager = obj as TBSceneManager;
			});
			
			// Relies on the Get callback above having already filled in the field.
			_TBGameStateManager.SetDebugMenu(this);
			
			fadeCanvasGroup.alpha = 0;
		}
		
		public void OnResume(){
			// With the default option, ChangeState treats this as a pause toggle and uses its
			// pause-menu branch.
			_TBGameStateManager.ChangeState(TBGameStateManager.GameState.Paused);
		}
		
		public void OnRestart(){
			_TBSceneManager.ChangeScene(Application.loadedLevelName,true);
		}
		
		public void OnQuit(){
			_TBSceneManager.ChangeScene("MainMenu",true);
		}
		
		public void Unpause(){
			StartCoroutine(FadeOut(false, 0.75f));
			
			foreach(Transform child in transform){
				child.gameObject.SetActive(false);
			}
			if(_followPanel != null){
				_followPanel.enabled = false;
			}
		}
		
		public void ShowDebugMenu(TBGameStateManager.GameState state){
			_EventSystem.SetSelectedGameObject(defaultButton);
			if(_followPanel != null){
				_followPanel.enabled = true;
				_followPanel.ResetPosition();
			}
			lastState = state;
			StartCoroutine(FadeOut(true, 1f));
			
			foreach(Transform child in transform){
				child.gameObject.SetActive(true);
			}
		}
		
		/// <summary>
		/// Runs only if alpha sits at 0 or 1, so a call during another fade does nothing. Each
		/// frame adds speed times the real time since the fade began, so the steps grow: at speed
		/// 1, frames at 0.1 s and 0.2 s add 0.1 then 0.2. Real time is used because pausing sets
		/// timeScale to 0.
		/// </summary>
		public IEnumerator FadeOut(bool on, float speed){
			if(fadeCanvasGroup.alpha == 0 || fadeCanvasGroup.alpha == 1){
				_transitioning = true;
				realTime = Time.realtimeSinceStartup;
				
				if(on){
					fadeCanvasGroup.alpha = 0;
					while(fadeCanvasGroup.alpha < 1){
						fadeCanvasGroup.alpha += speed * (Time.realtimeSinceStartup - realTime);
						if(fadeCanvasGroup.alpha > 1){
							fadeCanvasGroup.alpha = 1;
						}
						yield return null;
					}
				}else{
					fadeCanvasGroup.alpha = 1;
					while(fadeCanvasGroup.alpha > 0){
						fadeCanvasGroup.alpha -= speed * (Time.realtimeSinceStartup - realTime);
						if(fadeCanvasGroup.alpha < 0){
							fadeCanvasGroup.alpha = 0;
						}
						yield return null;
					}
				}
			}
		}
	}
}
