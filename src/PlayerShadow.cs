/*
 * Caches the Transform, then each frame gives the shadow material this object's position with y
 * set to 0, and a point 10 units above it.
 */
using UnityEngine;
using PrineVia;

public class PlayerShadow : MonoBehaviour {
	Transform _transform;
	public Material shadowMaterial;

	void Awake(){
		_transform = transform;
	}
	
	// Update is called once per frame
	void Update () {
		shadowMaterial.SetVector("_BallPos", new Vector3(_transform.position.x, 0f, transform.position.z));
		shadowMaterial.SetVector("_LightPos", new Vector3(_transform.position.x, _transform.position.y + 10, transform.position.z));
	}
}
