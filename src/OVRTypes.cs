/*
 * Declares eye indices, a position-and-orientation pose, and render event codes.
 */
using UnityEngine;

public enum OVREye {
	Center = -1,
	Left = 0,
	Right = 1,
	Count = 2,
}

public struct OVRPose {
	public Vector3 position;
	public Quaternion orientation;
}

public enum RenderEventType {
	BeginFrame = 0,
	EndFrame = 1,
	Initialize = 2,
	Destroy = 3,
	/// <summary>
	/// Numbering restarts here, so InitRenderThread equals BeginFrame, Pause EndFrame, Resume
	/// Initialize and LeftEyeEndFrame Destroy.
	/// </summary>
	InitRenderThread = 0,
	Pause = 1,
	Resume = 2,
	LeftEyeEndFrame = 3,
	RightEyeEndFrame = 4,
	TimeWarp = 5,
	PlatformUI = 6,
	PlatformUIConfirmQuit = 7,
	ResetVrModeParms = 8,
	PlatformUITutorial = 9,
	ShutdownRenderThread = 10,
}
