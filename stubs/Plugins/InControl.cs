// Stand-in for the InControl input plug-in: the active device's four action buttons, read from
// the host's Input under the names OVRGamepadController gives them.
using UnityEngine;

namespace InControl {
	public class InputControl {
		readonly string button;
		public InputControl (string button) { this.button = button; }
		// True on the frame the button went down.
		public bool WasPressed { get { return Input.GetButtonDown(button); } }
	}

	public class InputDevice {
		public InputControl Action1 = new InputControl(OVRGamepadController.ButtonNames[0]);
		public InputControl Action2 = new InputControl(OVRGamepadController.ButtonNames[1]);
		public InputControl Action3 = new InputControl(OVRGamepadController.ButtonNames[2]);
		public InputControl Action4 = new InputControl(OVRGamepadController.ButtonNames[3]);
	}

	public static class InputManager {
		public static InputDevice ActiveDevice = new InputDevice();
	}
}
