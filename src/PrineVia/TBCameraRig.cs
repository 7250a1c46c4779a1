using UnityEngine;

namespace PrineVia {
/// <summary>
/// The head-tracked camera rig; its CenterEyeAnchor child is the centre camera.
/// </summary>
public class TBCameraRig : MonoBehaviour {

	private GameObject _centerCamera;

	public GameObject GetCenterCamera() {
		if(_centerCamera == null) {
			foreach(Transform child in transform) {
				if(child.name == "CenterEyeAnchor") {
					_centerCamera = child.gameObject;
				}
			}
		}
		return _centerCamera;
	}
}
}
