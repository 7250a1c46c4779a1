using UnityEngine;

public class RotateObject : MonoBehaviour {

	public Vector3 axisSpeed;

	// Update is called once per frame
	void Update () {
		// Degrees per second on each axis, scaled by frame time.
		transform.Rotate(axisSpeed * Time.deltaTime);
	}
}
