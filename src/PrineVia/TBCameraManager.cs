/*
 * Finds the scene object named "TBCameraRig" and reads its TBCameraRig in Awake, again in Start,
 * and again whenever a getter finds the reference null, such as after the rig was destroyed.
 * Camera tracking is switched by enabling the third-person follow camera found once in Awake, and
 * does nothing when none was found.
 */
using UnityEngine;

namespace PrineVia{
	public class TBCameraManager : MonoBehaviour {
		
		private TBCameraRig _TBCameraRig;
		private TB3rdPersonFollowCam thirdPersonCam;
		
		private void Awake () {
			ResetCameraReferences();
			
			// only happens if there is a TB3rdPersonFollowCam in the current scene
			thirdPersonCam = FindObjectOfType(typeof(TB3rdPersonFollowCam)) as TB3rdPersonFollowCam;
		}
		
		private void Start () {
			ResetCameraReferences();
		}
		
		private void ResetCameraReferences () {
			_TBCameraRig = GameObject.Find("TBCameraRig").GetComponent<TBCameraRig>();
		}
		
		public GameObject GetCenterCamera () {
			if (_TBCameraRig == null) {
				ResetCameraReferences();
			}
			return _TBCameraRig.GetCenterCamera();
		}
		
		public GameObject GetCameraRigObject () {
			if (_TBCameraRig == null) {
				ResetCameraReferences();
			}
			return _TBCameraRig.gameObject;
		}
		
		public void ToggleCameraTracking (bool on) {
			if (thirdPersonCam != null) {
				thirdPersonCam.enabled = on;
			}
		}
	}
}
