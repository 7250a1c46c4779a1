/*
 * Controls the pause menu's visibility, animation, sounds and its quit/restart confirmation. Start
 * registers the menu with the game state manager and hides it at once. ShowPauseMenu reveals it in
 * front of the camera, and Unpause and OnResume play the closing animation, then hide it half a
 * second later through ToggleAnimator. RequestConfirmation stores the pending action, which
 * ConfirmAction carries out through the scene manager.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PrineVia;
using UnityEngine.UI;

namespace PrineVia {
public class TBPauseMenu : MonoBehaviour {
	
	private TBManagers _tb;
	public Text confirmationText;
	private TBGameStateManager _TBGameStateManager;
	private TBSceneManager _TBSceneManager;
	private TBGameStateManager.GameState lastState;
	private bool _transitioning = false;
	private GameObject defaultButton;
	private GameObject defaultConfirmButton;
	public GameObject confirmationPanel;
	public CanvasGroup fadeCanvasGroup;
	private UnityEngine.EventSystems.EventSystem _EventSystem;
	
	private float realTime;
	
	private TBFollowPanel _followPanel;
	private Animator _animator;
	private Canvas _bodyCanvas;
	
	private string actionToConfirm = null;
	
	void Awake() {
		// The first child must hold the Canvas that shows or hides the menu body.
		_bodyCanvas = transform.GetChild(0).GetComponent<Canvas>();
		_animator = GetComponent<Animator>();
		_followPanel = GetComponent<TBFollowPanel>();
		
		_tb = GameObject.Find("TBManagers").GetComponent<TBManagers>();
		fadeCanvasGroup = GetComponent<CanvasGroup>();
		// The default selections are found by object name in the scene.
		defaultButton = GameObject.Find("ResumeButton");
		defaultConfirmButton = GameObject.Find("CancelButton");
		_EventSystem = FindObjectOfType<UnityEngine.EventSystems.EventSystem>();
		
	}
	
	void Start() {
		if(_followPanel != null) {
			// The panel follows the camera only while the menu is shown.
			_followPanel.enabled = false;
		}
		
		_tb.Get<TBGameStateManager>((obj) => {
			_TBGameStateManager = obj as TBGameStateManager;
		});
		
		_tb.Get<TBSceneManager>((obj) => {
			_TBSceneManager = obj as TBSceneManager;
		});
		
		// This assumes the game state manager callback above has already run.
		_TBGameStateManager.SetPauseMenu(this);
		
		fadeCanvasGroup.alpha = 1;
		
		// Hides the menu at startup: canvas off, scale zero, animator off.
		ToggleAnimator();
	}
	
	public void OnResume() {
		// MenuActive true with PausePressed plays the closing animation; ShowPauseMenu sets it
		// false to open.
		_animator.SetBool("MenuActive", true);
		MasterAudio.PlaySound3DAtTransform("Menu_Disappear", transform, 1.0f, null, 0.0f, null, false, false);
		_animator.SetTrigger("PausePressed");
		// Resuming also passes Paused to the game state manager and closes any open confirmation,
		// clearing actionToConfirm.
		_TBGameStateManager.ChangeState(TBGameStateManager.GameState.Paused, false);
		Invoke("ToggleAnimator", 0.5f);
		_animator.SetBool("ConfirmActive", true);
		_animator.SetTrigger("ShowConfirmation");
		actionToConfirm = null;
	}
	
	public void OnRestart() {
		_TBSceneManager.ChangeScene(Application.loadedLevelName, true);
	}
	
	public void OnQuit() {
		_TBSceneManager.ChangeScene("MainMenu", true);
	}
	
	public void Unpause() {
		_animator.SetBool("MenuActive", true);
		_animator.SetTrigger("PausePressed");
		if(_followPanel != null) {
			_followPanel.enabled = false;
		}
		MasterAudio.PlaySound3DAtTransform("Menu_Disappear", transform, 1.0f, null, 0.0f, null, false, false);
		Invoke("ToggleAnimator", 0.5f);
	}
	
	public void CancelAction() {
		_animator.SetBool("ConfirmActive", true);
		_animator.SetTrigger("ShowConfirmation");
		actionToConfirm = null;
		
		// Selection returns to the Resume button.
		_EventSystem.SetSelectedGameObject(defaultButton);
	}
	
	public void ConfirmAction() {
		// A null or unknown action does nothing.
		switch(actionToConfirm) {
			case "Quit":
				OnQuit();
				break;
			case "Restart":
				OnRestart();
				break;
		}
	}
	
	public void RequestConfirmation(string action) {
		actionToConfirm = action;
		
		switch(actionToConfirm) {
			case "Quit":
				confirmationText.text = I2.Loc.ScriptLocalization.Get("PauseMenu_Confirm_Quit");
				break;
			case "Restart":
				confirmationText.text = I2.Loc.ScriptLocalization.Get("PauseMenu_Confirm_Restart");
				break;
		}
		
		// ConfirmActive is set false here to show the prompt, and set true by CancelAction and
		// OnResume. Each change is followed by the ShowConfirmation trigger.
		_animator.SetBool("ConfirmActive", false);
		_animator.SetTrigger("ShowConfirmation");
		
		_EventSystem.SetSelectedGameObject(defaultConfirmButton);
	}
	
	public void ShowPauseMenu(TBGameStateManager.GameState state) {
		_EventSystem.SetSelectedGameObject(defaultButton);
		if(_followPanel != null) {
			_followPanel.enabled = true;
			_followPanel.ResetPosition();
		}
		lastState = state;
		_bodyCanvas.enabled = true;
		_animator.enabled = true;
		_animator.SetBool("MenuActive", false);
		_animator.SetTrigger("PausePressed");
		// Cancels any hide still pending from a recent Unpause, so it cannot hide the menu just
		// shown.
		CancelInvoke("ToggleAnimator");
		MasterAudio.PlaySound3DAtTransform("Menu_Appear", transform, 1.0f, null, 0.0f, null, false, false);
	}
	
	public IEnumerator FadeOut(bool on, float speed) {
		// A fade starts only from a resting alpha of exactly 0 or 1; a call during another fade
		// does nothing.
		if(fadeCanvasGroup.alpha == 0 || fadeCanvasGroup.alpha == 1) {
			_transitioning = true;
			// Real time is used, so the fade still runs while timeScale is 0.
			realTime = Time.realtimeSinceStartup;
			if(on) {
				fadeCanvasGroup.alpha = 0;
				while(fadeCanvasGroup.alpha < 1) {
					// Each frame adds speed times the time since the fade began, so steps grow.
					// With speed 2, a frame 0.1 s in adds 0.2 and one 0.3 s in adds 0.6, then
					// alpha is clamped to 1.
					fadeCanvasGroup.alpha += (speed * (Time.realtimeSinceStartup - realTime));
					if(fadeCanvasGroup.alpha > 1) {
						fadeCanvasGroup.alpha = 1;
					}
					yield return null;
				}
			}
			else {
				fadeCanvasGroup.alpha = 1;
				while(fadeCanvasGroup.alpha > 0) {
					fadeCanvasGroup.alpha -= (speed * (Time.realtimeSinceStartup - realTime));
					if(fadeCanvasGroup.alpha < 0) {
						fadeCanvasGroup.alpha = 0;
					}
					yield return null;
				}
			}
		}
	}
	
	public void PlayPopSound() {
		MasterAudio.PlaySound3DAtTransform("Hit_Pop", transform, 1.0f, null, 0.0f, null, false, false);
	}
	
	
	void ToggleAnimator() {
		_bodyCanvas.enabled = false;
		// The scale is zeroed as well as the canvas switched off.
		transform.localScale = Vector3.zero;
		_animator.enabled = false;
	}
}
}
