/*
 * Keeps this object turned to face directly away from the camera rig every frame, after all Update
 * calls have run.
 */
using UnityEngine;
using PrineVia;

namespace PrineVia {
public class TBBillboardButton : MonoBehaviour {
	
	private TBManagers _tb;
	private TBCameraManager _TBCameraManager;
	private Transform target;
	
	void Awake() {
		_tb = GameObject.Find("TBManagers").GetComponent<TBManagers>();
		_tb.Get<TBCameraManager>((obj) => {
			_TBCameraManager = obj as TBCameraManager;
		});
	}

	void Start() {
		// This depends on the camera manager request in Awake having already been answered. If
		// TBCameraManager was not registered yet, _TBCameraManager is still null at this point.
		target = _TBCameraManager.GetCameraRigObject().transform;
	}
	
	// Update is called once per frame
	void LateUpdate () {
		transform.rotation = Quaternion.LookRotation(transform.position - target.position);
	}
}
}
