// Stand-in for the text-to-speech plug-in: the words are printed as "[speech] ...", and the
// device counts as speaking for an estimated 0.06 s of real time per character.
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public static class TTSManager {
	public class Locale {
		public string Name;
	}

	const float SecondsPerCharacter = 0.06f;
	static float speakingUntil;

	// Reports "0" (ready) to that method of the named object.
	public static void Initialize (string gameObjectName, string method) {
		GameObject.Find(gameObjectName).SendMessage(method, "0");
	}

	// A queued line starts after the current one; otherwise it cuts the current one off.
	public static void Speak (string text, bool queue = false) {
		Host.Print("[speech] " + text);
		float now = Time.realtimeSinceStartup;
		float start = queue ? Mathf.Max(now, speakingUntil) : now;
		speakingUntil = start + text.Length * SecondsPerCharacter;
	}

	public static bool IsSpeaking () { return Time.realtimeSinceStartup < speakingUntil; }

	// The one language of this machine's culture.
	public static List<Locale> GetAvailableLanguages () {
		CultureInfo culture = CultureInfo.CurrentCulture;
		string name = culture.Name == "" ? "English" : culture.EnglishName;
		return new List<Locale> { new Locale { Name = name } };
	}
}
