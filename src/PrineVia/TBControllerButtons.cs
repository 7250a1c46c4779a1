/*
 * Shows the icon for one of four gamepad action buttons on this object's Image, and gives it a
 * short scale punch each time that button is pressed on the active InControl device. Start picks
 * the icon and the control once.
 */
using UnityEngine;
using UnityEngine.UI;
using InControl;
using PrineVia;

namespace PrineVia {
public class TBControllerButtons : MonoBehaviour {
	
	public enum actionButton { Action1, Action2, Action3, Action4 };
	public actionButton button;
	public bool bounceOnPress = true;
	
	private TBManagers _tb;
	private TBInputManager _TBInputManager;
	private InControl.InputControl control;
	
	// Use this for initialization
	void Awake () {
		_tb = GameObject.Find("TBManagers").GetComponent<TBManagers>();
		
	}
	
	void Start () {
		// The callback runs at once if TBInputManager is already registered. Otherwise it is
		// queued, and the null check below logs the error.
		_tb.Get<TBInputManager>((obj) => {
			_TBInputManager = obj as TBInputManager;
		});
		if(_TBInputManager == null) {
			Debug.LogError("TBInputManager can't be found!");
		}
		
		// Without an Image, no icon is set and control stays null, so no bounce ever plays.
		if(gameObject.GetComponent<Image>() != null) {
			switch(button) {
				case actionButton.Action1:
					gameObject.GetComponent<Image>().sprite = _TBInputManager.GetButtonIcon(1);
					control = InputManager.ActiveDevice.Action1;
					break;
				case actionButton.Action2:
					gameObject.GetComponent<Image>().sprite = _TBInputManager.GetButtonIcon(2);
					control = InputManager.ActiveDevice.Action2;
					break;
				case actionButton.Action3:
					gameObject.GetComponent<Image>().sprite = _TBInputManager.GetButtonIcon(3);
					control = InputManager.ActiveDevice.Action3;
					break;
				case actionButton.Action4:
					gameObject.GetComponent<Image>().sprite = _TBInputManager.GetButtonIcon(4);
					control = InputManager.ActiveDevice.Action4;
					break;
				default:
					break;
			}
		}
	}
	
	// Update is called once per frame
	void LateUpdate () {
		if(bounceOnPress) {
			if(control != null && control.WasPressed) {
				PunchScale();
			}
		}
		else {
			// With bounce off, this removes only the component; the object and its icon stay.
			Destroy(this);
		}
	
	}
	
	void PunchScale() {
		// Stopping running tweens first keeps rapid presses from stacking punches.
		iTween.Stop(gameObject);
		iTween.PunchScale(gameObject, iTween.Hash("x", 0.25f, "y", 0.25f, "time", 0.25f));
	}
	
}
}
