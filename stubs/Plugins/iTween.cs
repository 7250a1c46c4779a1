// Stand-in for the iTween animation plug-in. Its uses here are visual only: a punch ends where it
// began and a RotateBy of whole turns ends facing the same way, so the object is left still.
using System.Collections;
using UnityEngine;

public static class iTween {
	public static void PunchScale (GameObject target, Vector3 amount, float time) { }
	public static void PunchScale (GameObject target, Hashtable args) { }
	public static void PunchPosition (GameObject target, Vector3 amount, float time) { }
	public static void RotateBy (GameObject target, Vector3 turns, float time) { }
	// Nothing is ever running, so there is nothing to stop.
	public static void Stop (GameObject target) { }

	// Builds a table from key, value pairs.
	public static Hashtable Hash (params object[] pairs) {
		Hashtable table = new Hashtable();
		for (int i = 0; i + 1 < pairs.Length; i += 2)
			table[pairs[i]] = pairs[i + 1];
		return table;
	}
}
