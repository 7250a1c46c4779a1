using UnityEngine;

public class Spawner : MonoBehaviour {

	public Vector3 startPosition;
	public float underY;

	void Start () {
		transform.position = startPosition;
	}
	
	//Update is called once per frame
	void Update () {
		// Falling below underY moves the object back to startPosition; its velocity is not
		// touched.
		if (transform.position.y < underY) {
			transform.position = startPosition;
		}
	}
}
