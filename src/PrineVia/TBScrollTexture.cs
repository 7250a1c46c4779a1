/*
 * Each LateUpdate adds uvAnimationRate times frame time to an offset and applies it to the first
 * material's main texture.
 */
using UnityEngine;

namespace PrineVia{
	public class TBScrollTexture : MonoBehaviour {

		public Vector2 uvAnimationRate;
		private Vector2 uvOffset = Vector2.zero;
	
		void LateUpdate () {
			uvOffset += (uvAnimationRate * Time.deltaTime);
			if (renderer.enabled) {
				renderer.materials[0].SetTextureOffset ("_MainTex", uvOffset);
			}
		}
	}
}
