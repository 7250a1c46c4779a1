// Stand-in for the I2 Localization plug-in: looks terms up in the English column of the term
// table Resources/I2Languages (CSV "Key,English", header first, one term a line).
using System.Collections.Generic;
using UnityEngine;

namespace I2.Loc {
	public static class ScriptLocalization {
		static Dictionary<string, string> terms;

		// The English text of the term; an unknown term gives "".
		public static string Get (string term) {
			if (terms == null) {
				terms = new Dictionary<string, string>();
				string[] lines = Resources.Load<TextAsset>("I2Languages").text.Split('\n');
				for (int i = 1; i < lines.Length; i++) {
					string line = lines[i].TrimEnd('\r');
					int comma = line.IndexOf(',');
					if (comma > 0) terms[line.Substring(0, comma)] = line.Substring(comma + 1);
				}
			}
			string text;
			return terms.TryGetValue(term, out text) ? text : "";
		}
	}
}
