/// <summary>
/// Game-wide enums for camera volume shapes, debug-draw categories, directional inputs, game modes,
/// phone notifications, phone screen states, phone types, race states, target scenes and transition
/// types, each numbered from 0.
/// </summary>
public enum CameraVolumeShapes {
	Cube = 0,
	Sphere = 1,
}

public enum DebugDrawObjects {
	CameraVolumes = 0,
	/// <summary>
	/// Length equals the count of entries before it, CameraVolumes being the only one.
	/// </summary>
	Length = 1,
}

public enum DirectionalInputType {
	Up = 0,
	Down = 1,
	Left = 2,
	Right = 3,
}

public enum GameMode {
	Race = 0,
	TimeTrial = 1,
	Tutorial = 2,
}

public enum PhoneNotificationType {
	NewMessage = 0,
	MessageSent = 1,
	FriendLost = 2,
	Checkpoint = 3,
	LapTime = 4,
	LapsRemaining = 5,
}

public enum PhoneState {
	Idle = 0,
	Notification = 1,
	Texting = 2,
	MainMenu = 3,
	Start = 4,
	Options = 5,
	Credits = 6,
	Quit = 7,
	Failure = 8,
	Paused = 9,
	Results = 10,
}

public enum PhoneType {
	Race = 0,
	TimeTrial = 1,
	MainMenu = 2,
}

public enum RaceStates {
	None = 0,
	NotStarted = 1,
	Countdown = 2,
	Started = 3,
	PlayerComplete = 4,
	GameOver = 5,
}

public enum TargetScene {
	MainMenu = 0,
	Track01 = 1,
	Track02 = 2,
}

public enum TransitionType {
	Move = 0,
	Fade = 1,
}
