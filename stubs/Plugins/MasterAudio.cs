// Stand-in for the Master Audio plug-in: no sound device here, so each call prints what would
// play or change, and the playlist, pause and volume state is kept for readers.
using UnityEngine;

public static class MasterAudio {
	public static string CurrentPlaylist { get; private set; }
	public static bool IsPaused { get; private set; }
	public static float PlaylistMasterVolume { get; set; } = 1;
	public static float MasterVolumeLevel { get; set; } = 1;

	public static void PlaySound (string sound) { Host.Print("[sound] " + sound); }

	// The short form (sound, transform) and the long form TBPauseMenu uses (volume, pitch, delay,
	// variation, and two flags); with no device, all but the name are ignored.
	public static void PlaySound3DAtTransform (string sound, Transform at, float volume = 1, float? pitch = null,
		float delay = 0, string variation = null, bool attach = false, bool chained = false) {
		Host.Print("[sound] " + sound);
	}

	public static void PlaySound3DFollowTransformAndForget (string sound, Transform follow) {
		Host.Print("[sound] " + sound);
	}

	public static void StopAllSoundsOfTransform (Transform at) { Host.Print("[sound] stopped at " + at.name); }

	public static void ChangePlaylistByName (string playlist, bool playFirstClip = true) {
		CurrentPlaylist = playlist;
		Host.Print("[playlist] " + playlist);
	}

	public static void StopPlaylist () {
		CurrentPlaylist = null;
		Host.Print("[playlist] stopped");
	}

	public static void PauseEverything () {
		IsPaused = true;
		Host.Print("[audio] paused");
	}

	public static void ResumePlaylist () {
		IsPaused = false;
		Host.Print("[playlist] resumed");
	}
}
