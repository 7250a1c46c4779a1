namespace PrineVia {
/// <summary>
/// The gamepad's buttons and axes as TBGamepad maps them.
/// </summary>
public enum TBInputType {
	Action1,
	Action2,
	Action3,
	Action4,
	DPadUp,
	DPadDown,
	DPadLeft,
	DPadRight,
	LeftBumper,
	RightBumper,
	LeftStickButton,
	RightStickButton,
	Start,
	Select,
	LeftTrigger,
	RightTrigger,
	LeftStickX,
	LeftStickY,
	RightStickX,
	RightStickY,
	DPadX,
	DPadY,
}
}
