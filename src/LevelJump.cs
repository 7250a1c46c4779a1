/*
 * Loads the scene named levelName when any collider enters this object's trigger.
 */
using UnityEngine;

public class LevelJump : MonoBehaviour {

	public string levelName;

	void OnTriggerEnter(){
			Application.LoadLevel (levelName);
	}
}
