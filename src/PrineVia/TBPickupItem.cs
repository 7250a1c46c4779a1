/*
 * Makes an item the player can collect. It stays kinematic until the named player enters its
 * trigger; then, if moveTowardsPlayer is set, it becomes a drag-damped, gravity-free body pulled
 * each physics step toward a point 0.5 above the player. Touching the player sends
 * CollectTBPickupItem to this GameObject and makes the item kinematic again.
 */
using UnityEngine;

namespace PrineVia{
	[RequireComponent(typeof(Rigidbody))]
	[RequireComponent(typeof(SphereCollider))]
	
	public class TBPickupItem : MonoBehaviour {
		public bool moveTowardsPlayer = false;
		public string playerTransformName = "Player";
		public string collectFX = null;
		public string collectAudio = null;
		
		
		private Transform playerObject;
		private bool attract = false;
		private Vector3 offsetVector = new Vector3 (0, 0.5f, 0);
		private float attractRate = 0.0f;
	
		void Awake () {
			GameObject playerGameObject = GameObject.Find(playerTransformName);
			playerObject = playerGameObject != null ? playerGameObject.transform : null;
			
			if (playerObject == null) {
				Debug.LogWarning("Player object of name "+ playerTransformName + " not found in scene. TBPickUpItem won't work! Deleting...");
				// Destroy takes effect at the end of the frame, so the rigidbody setup below still
				// runs.
				Destroy(this);
			}
			
			rigidbody.isKinematic = true;
			rigidbody.freezeRotation = true;
			rigidbody.mass = 0.000000001f;
			// Force scales with mass, so acceleration stays 20: a force of 0.000000001 × 20 on a
			// mass of 0.000000001.
			attractRate = (rigidbody.mass * 20.0f);
		}
		
		void Reset () {
			rigidbody.isKinematic = true;
		}
		
		void OnTriggerEnter (Collider collider) {
			if (collider.gameObject == playerObject.gameObject && moveTowardsPlayer == true) {
				attract = true;
				rigidbody.isKinematic = false;
				rigidbody.drag = 4.0f;
				rigidbody.useGravity = false;
			}
		}
		
		void OnCollisionEnter (Collision collision) {
			//Destroy object only when collissions of the player
			if(collision.gameObject == playerObject.gameObject){
				//Call the on collect function of the object
				gameObject.SendMessage("CollectTBPickupItem");
				attract = false;
				rigidbody.isKinematic = true;
				rigidbody.freezeRotation = true;
				rigidbody.mass = 0.000000001f;
				attractRate = (rigidbody.mass * 20.0f);
			}
		}
		
		private void FixedUpdate () {
			if (attract == true) {
				Vector3 offsetToPlayer = ((playerObject.position + offsetVector) - transform.position).normalized;
				rigidbody.AddForce(offsetToPlayer * attractRate);
			}
		}
	}
}
