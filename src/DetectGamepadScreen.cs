/*
 * Holds UI input off and keeps this canvas visible until Unity reports at least one joystick name,
 * polling every 0.25 seconds; 1.5 seconds after start it also toggles the player's phone. Once a
 * controller appears, it tweens the panel out, re-enables input and hides the help panel.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections;

public class DetectGamepadScreen : MonoBehaviour {

	HelpMenu _helpMenu;
	PlayerAnimationController _playerAnimationController;
	Canvas _canvas;
	EventSystem _eventSystem;
	
	void Awake()
	{
		_helpMenu = FindObjectOfType<HelpMenu>();
		_eventSystem = FindObjectOfType<EventSystem>();
		_canvas = GetComponent<Canvas>();
		
		_playerAnimationController = FindObjectOfType<PlayerAnimationController>();
	}
	void Start()
	{
		_eventSystem.enabled = false;
		StartCoroutine(ShowPhone());
		StartCoroutine(DetectController());
	}
	IEnumerator DetectController()
	{
		bool connected = false;



		while(!connected)
		{
			

			if (Input.GetJoystickNames().Length > 0)
			{
				connected = true;

               

			}
			else
			{
				yield return new WaitForSeconds(0.25F);
			}
		}

		
		// Cleared before the reverse tween starts, so OnTweenFinished disables the canvas when
		// that tween ends.
		turnedOn = false;
		_tweenPosition.Play(uTools.PlayDirection.Reverse);
		_eventSystem.enabled = true;
		_helpMenu.HideHelpPanel();
		yield return null;
	}
	IEnumerator ShowPhone()
	{
		yield return new WaitForSeconds(1.5F);
		if(_playerAnimationController != null)
		{
			_playerAnimationController.TogglePhone();
		}
	}

	bool turnedOn = true;
	public uTools.uTweenPosition _tweenPosition;
	public void OnTweenFinished()
	{
		if(!turnedOn)
		{
			_canvas.enabled = false;
		}
	}
}
