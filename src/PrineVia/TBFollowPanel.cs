/*
 * Keeps this panel floating half a unit in front of the center camera, easing its position and
 * rotation toward that point every frame. ResetPosition snaps it there at once.
 */
using UnityEngine;
using PrineVia;

namespace PrineVia {
public class TBFollowPanel : MonoBehaviour {
	
	public float rotationSpeed = 0.005f;
	public float movementSpeed = 0.005f;
	
	private TBManagers _tb;
	private TBCameraManager _TBCameraManager;
	private Transform target;
	private Transform _transform;
	private float realTime;
	
	// Use this for initialization
	void Awake () {
		_tb = GameObject.Find("TBManagers").GetComponent<TBManagers>();
		
		_transform = transform;
		realTime = Time.realtimeSinceStartup;
	}
	
	void Start() {
		_tb.Get<TBCameraManager>((obj) => {
			_TBCameraManager = obj as TBCameraManager;
		});
		target = _TBCameraManager.GetCenterCamera().transform;
	}
	
	// Update is called once per frame
	void Update () {
		realTime = Time.realtimeSinceStartup - realTime;
		Quaternion targetRotation = target.rotation;
		
		Vector3 targetPosition = target.position + (target.forward * 0.5f);
		
		// The blend factor is time since startup times speed, so it keeps growing. At 0.005 it
		// reaches 1 after 200 seconds, and from then on the panel lands on the target each frame.
		_transform.rotation = Quaternion.Lerp(_transform.rotation, targetRotation, Time.time * rotationSpeed);
		_transform.position = Vector3.Lerp(_transform.position, targetPosition, Time.time * movementSpeed);
	}
	
	public void ResetPosition() {
		// Does nothing until Start has found the camera.
		if(target != null) {
			Vector3 targetPosition = target.position + (target.forward * 0.5f);
			_transform.position = targetPosition;
		}
	}
}
}
