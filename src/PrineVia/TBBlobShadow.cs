/*
 * Gives the object two blob-shadow quads, loaded from the "BlobQuad" resource in Awake and
 * parented to it. Every physics step casts a ray straight down, up to 8 units, from each of two
 * points set diagonally apart by the offset. On a hit, that shadow is tilted to the surface normal
 * and set 0.05 above the hit height, while its x and z always follow the object's own position.
 */
using UnityEngine;

namespace PrineVia{
	public class TBBlobShadow : MonoBehaviour {
		
		private Material 	material;
		private Transform 	_transform;
		private Transform	blobShadow1;
		private Transform	blobShadow2;
		private Vector3		offset = new Vector3(0.5f, 0, 0.5f);
		
		private void Awake () {
			_transform = transform;
			blobShadow1 = ((GameObject)Instantiate(Resources.Load("BlobQuad"))).transform;
			blobShadow2 = ((GameObject)Instantiate(Resources.Load("BlobQuad"))).transform;
			
			blobShadow1.parent = transform;
			blobShadow2.parent = transform;
			blobShadow1.localPosition = Vector3.zero;
			blobShadow2.localPosition = Vector3.zero;
		}
		
		private void FixedUpdate () {
			float _offsetShadowPosition = 0f;
			
			RaycastHit hitInfo;
			if (Physics.Raycast(transform.position + offset, Vector3.down, out hitInfo, 8f)) {
				_offsetShadowPosition = hitInfo.point.y + 0.05f;
				blobShadow1.rotation = Quaternion.FromToRotation(Vector3.up, hitInfo.normal);
				Debug.Log("Realigned Blob Shadow");
			}
			blobShadow1.position = new Vector3(_transform.position.x, _offsetShadowPosition, _transform.position.z);
			
			
			RaycastHit hitInfo2;
			// A miss here leaves the height from the first ray, or 0 if that ray missed too.
			if (Physics.Raycast(transform.position - offset, Vector3.down, out hitInfo2, 8f)) {
				_offsetShadowPosition = hitInfo2.point.y + 0.05f;
				blobShadow2.rotation = Quaternion.FromToRotation(Vector3.up, hitInfo2.normal);
				Debug.Log("Realigned Blob Shadow");
			}
			blobShadow2.position = new Vector3(_transform.position.x, _offsetShadowPosition, _transform.position.z);
		}
	}
}
