// Stand-in for the Oculus (OVR) plug-in parts the game uses: the gamepad's button and axis names
// (as TBGamepad maps them), the quit prompt (no headset menu here: it quits), and the post-render
// event (no renderer: nothing raises it).
using UnityEngine;

public class OVRGamepadController : MonoBehaviour {
	public static string[] ButtonNames = {
		"Action1", "Action2", "Action3", "Action4", "DPadUp", "DPadDown", "DPadLeft", "DPadRight",
		"Start", "Select", "LeftStickButton", "RightStickButton", "LeftBumper", "RightBumper" };
	public static string[] AxisNames = {
		"LeftStickX", "LeftStickY", "RightStickX", "RightStickY", "LeftTrigger", "RightTrigger" };
}

public class OVRManager : MonoBehaviour {
	public static void PlatformUIConfirmQuit () { Application.Quit(); }
}

public class OVRPostRender : MonoBehaviour {
#pragma warning disable 0067
	public static event System.Action OnCustomPostRender;
#pragma warning restore 0067
}
