/*
 * Maps TBInputType values onto the OVRGamepadController button and axis names and queries Unity's
 * Input with them. Triggers are axes, so their press, hold and release are built from a
 * per-trigger status kept in static fields; every other button uses Input's own button calls.
 * InitializeSpecialButtons must run first, since until then the trigger fields are null and
 * trigger names do not match them. Because the state is static and shared, a press edge is
 * consumed by the first caller that asks for it.
 */
using UnityEngine;

namespace PrineVia{
public static class TBGamepad {

	/// <summary>
	/// Only Inactive and Held are ever stored for triggers; Pressed and Released name the kinds of
	/// query.
	/// </summary>
	private enum TriggerStatus {
		Released = 0,
		Pressed,
		Held,
		Inactive
	}

	public static string deviceName = null;
	private static string leftTrigger = null;		private static TriggerStatus m_leftTriggerStatus = TriggerStatus.Inactive;
	private static string rightTrigger = null;		private static TriggerStatus m_rightTriggerStatus = TriggerStatus.Inactive;
	private static string rightStickX = null;		private static TriggerStatus m_leftStickXStatus = TriggerStatus.Inactive;	
	private static string rightStickY = null;		private static TriggerStatus m_rightStickXStatus = TriggerStatus.Inactive;
	private static string leftStickX = null;		private static TriggerStatus m_leftStickYStatus = TriggerStatus.Inactive;
	private static string leftStickY = null;		private static TriggerStatus m_rightStickYStatus = TriggerStatus.Inactive;
	
	
	
	public static bool ButtonWasPressed(TBInputType type) {
		return EvalTriggers(GetAndroidButtonName(type), TriggerStatus.Pressed);
	}
	
	public static bool ButtonWasReleased(TBInputType type) {
		return EvalTriggers(GetAndroidButtonName(type), TriggerStatus.Released);
	}
	
	public static bool StickWasPressed(TBInputType type) {
		return false;
	}
	
	public static bool ButtonIsHeld(TBInputType type) {
		return EvalTriggers(GetAndroidButtonName(type), TriggerStatus.Held);
	}
	
	public static float GetAxis(TBInputType type) {
		return Input.GetAxis(GetAxisAndroid(type));
	}
	
	/// <summary>
	/// Sticks use the first four OVR axis names in the order left X, left Y, right X, right Y, and
	/// the d-pad uses Unity's "Horizontal" and "Vertical" axes. Any other type logs an error and
	/// yields null.
	/// </summary>
	public static string GetAxisAndroid(TBInputType type) {
		switch(type) {
			case TBInputType.LeftStickX:
				return OVRGamepadController.AxisNames[0];
			case TBInputType.LeftStickY:
				return OVRGamepadController.AxisNames[1];
			case TBInputType.RightStickX:
				return OVRGamepadController.AxisNames[2];
			case TBInputType.RightStickY:
				return OVRGamepadController.AxisNames[3];
			case TBInputType.DPadX:
				return "Horizontal";
			case TBInputType.DPadY:
				return "Vertical";
			default:
				Debug.LogError("Can't handle " + type + " as an axis!");
				return null;
		}
	}
	
	/// <summary>
	/// Triggers resolve to axis names 4 (left) and 5 (right) rather than button names, which is
	/// what sends them down the synthesized path in EvalTriggers.
	/// </summary>
	private static string GetAndroidButtonName(TBInputType type) {
		switch(type) {
			case TBInputType.Action1:
				return OVRGamepadController.ButtonNames[0];
			case TBInputType.Action2:
				return OVRGamepadController.ButtonNames[1];
			case TBInputType.Action3:
				return OVRGamepadController.ButtonNames[2];
			case TBInputType.Action4:
				return OVRGamepadController.ButtonNames[3];
			case TBInputType.DPadLeft:
				return OVRGamepadController.ButtonNames[6];
			case TBInputType.DPadDown:
				return OVRGamepadController.ButtonNames[5];
			case TBInputType.DPadRight:
				return OVRGamepadController.ButtonNames[7];
			case TBInputType.DPadUp:
				return OVRGamepadController.ButtonNames[4];
			case TBInputType.RightBumper:
				return OVRGamepadController.ButtonNames[13];
			case TBInputType.LeftBumper:
				return OVRGamepadController.ButtonNames[12];
			case TBInputType.LeftStickButton:
				return OVRGamepadController.ButtonNames[10];
			case TBInputType.RightStickButton:
				return OVRGamepadController.ButtonNames[11];
			case TBInputType.Start:
				return OVRGamepadController.ButtonNames[8];
			case TBInputType.Select:
				return OVRGamepadController.ButtonNames[9];
			case TBInputType.RightTrigger:
				return OVRGamepadController.AxisNames[5];
			case TBInputType.LeftTrigger:
				return OVRGamepadController.AxisNames[4];
			default:
				Debug.LogError("Can't handle " + type + " as a button!");
				return null;
		}
	}
	
	public static void InitializeSpecialButtons(){
		
		deviceName = "Android";
		rightTrigger 	= OVRGamepadController.AxisNames[5];
		leftTrigger 	= OVRGamepadController.AxisNames[4];
		leftStickX   	= OVRGamepadController.AxisNames[0];
		leftStickY   	= OVRGamepadController.AxisNames[1];
		rightStickX   	= OVRGamepadController.AxisNames[2];
		rightStickY   	= OVRGamepadController.AxisNames[3];
			
		Debug.Log("Input device set as " + deviceName);
	}
	
	/// <summary>
	/// Compares the name with the stored trigger axes first. A trigger query returns from its inner
	/// switch, so only a non-trigger name, or a status with no case, reaches the button calls at
	/// the end.
	/// </summary>
	private static bool EvalTriggers(string trigger, TriggerStatus status){

			if(trigger == leftTrigger){
				switch(status){
					case TriggerStatus.Pressed:
						// A nonzero axis while Inactive reports one press and moves to Held.
						// Further Pressed queries stay false until a Released query sees the axis
						// back at 0 and resets to Inactive, so callers must poll ButtonWasReleased
						// for a second press to register.
						if(Input.GetAxisRaw(leftTrigger) != 0 && m_leftTriggerStatus == TriggerStatus.Inactive){
							m_leftTriggerStatus = TriggerStatus.Held;
							return true;
						}
						return false;
					case TriggerStatus.Released:
						if (Input.GetAxisRaw(leftTrigger) == 0 && m_leftTriggerStatus == TriggerStatus.Held){
							m_leftTriggerStatus = TriggerStatus.Inactive;
							return true;
						}
						return false;
					case TriggerStatus.Held:
						if (Input.GetAxisRaw(leftTrigger) != 0 && m_leftTriggerStatus == TriggerStatus.Held){
							return true;
						}
						return false;
				}
			}else if(trigger == rightTrigger){
				switch(status){
					case TriggerStatus.Pressed:
						if(Input.GetAxisRaw(rightTrigger) != 0 && m_rightTriggerStatus == TriggerStatus.Inactive){
							m_rightTriggerStatus = TriggerStatus.Held;
							return true;
						}
						return false;
					case TriggerStatus.Released:
						if (Input.GetAxisRaw(rightTrigger) == 0 && m_rightTriggerStatus == TriggerStatus.Held){
							m_rightTriggerStatus = TriggerStatus.Inactive;
							return true;
						}
						return false;
					case TriggerStatus.Held:
						if (Input.GetAxisRaw(rightTrigger) != 0 && m_rightTriggerStatus == TriggerStatus.Held){
							return true;
						}
						return false;
				}	
			}
			
				switch(status){
					case TriggerStatus.Pressed:
						return Input.GetButtonDown(trigger);
					case TriggerStatus.Held:
						return Input.GetButton(trigger);
					case TriggerStatus.Released:
						return Input.GetButtonUp(trigger);
					default:
						return false;

				}

	}
}
}
