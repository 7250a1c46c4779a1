/*
 * Full-screen fade overlay: while enabled, it draws a viewport-sized quad in fadeMaterial's colour
 * after each render through OVRPostRender, and the FadeIn and FadeOut coroutines animate that
 * colour's alpha. A fade-in runs at Start and after each level load, and the A and S keys start
 * fades by hand. FadeIn ends by disabling the component, which removes the draw, while FadeOut
 * leaves the opaque quad showing.
 */
using UnityEngine;
using System.Collections;

namespace PrineVia{
	public class TBScreenFade : MonoBehaviour {
		private Material fadeMaterial = null;
		public Color fadeColor = new Color(.01f, .01f, .01f, 1f);
		public float fadeTime = 2.0f;
		public Shader fadeShader = null;
		private bool isFading = false;

		void Awake () {
			fadeMaterial = Resources.Load("FadeMaterial") as Material;
		}

		void Start () {
			StartCoroutine(FadeIn());
		}

		void OnLevelWasLoaded (int level) {
			StartCoroutine(FadeIn());
		}

		void OnEnable () {
			OVRPostRender.OnCustomPostRender += OnCustomPostRender;
		}
		void OnDisable () {
		OVRPostRender.OnCustomPostRender -= OnCustomPostRender;
		}

		// Update is called once per frame
		void Update () {
			if (Input.GetKeyDown(KeyCode.A)) {
				StartCoroutine(FadeIn());
			}
			if (Input.GetKeyDown(KeyCode.S)) {
				StartCoroutine(FadeOut());
			}
		}

		public IEnumerator FadeIn(Color? c = null, float t = 100){
			Color c2 = c ?? fadeColor;
			// 100 is the default that means "use fadeTime", so passing exactly 100 also falls back
			// to fadeTime.
			if(t == 100) {t = fadeTime;}

			float elapsedTime = 0f;
			fadeMaterial.color = c2;
			Color color = c2;

			isFading = true;
			while(elapsedTime < t) {
				yield return new WaitForEndOfFrame();
				elapsedTime += Time.deltaTime;
				// Alpha falls linearly from 1 to 0; with t = 2, after 0.5 s it is 1 - 0.25 = 0.75.
				color.a = (1.0f - Mathf.Clamp01(elapsedTime / t));
				fadeMaterial.color = color;
			}
			isFading = false;
			// Coroutines keep running on a disabled behaviour; disabling here runs OnDisable and
			// stops the overlay being drawn.
			this.enabled = false;
		}

		public IEnumerator FadeOut(Color? c = null, float t = 100){
			Color c2 = c ?? fadeColor;
			if(t == 100) {t = fadeTime;}
			
			float elapsedTime = 0f;
			fadeMaterial.color = c2;
			Color color = c2;
			color.a = 0f;
			fadeMaterial.color = color;
			isFading = true;

			while(elapsedTime < t) {
				yield return new WaitForEndOfFrame();
				elapsedTime += Time.deltaTime;
				color.a = (0.0f + Mathf.Clamp01(elapsedTime / t));
				fadeMaterial.color = color;
			}
			isFading = false;
		}

		private void OnCustomPostRender()
		{
			// Activates the material's first pass so the GL quad below is drawn with it; LoadOrtho
			// maps 0 to 1 onto the whole viewport.
			fadeMaterial.SetPass(0);
			GL.PushMatrix();
			GL.LoadOrtho(); // Matrix setup for ortho
			
			GL.Color(fadeMaterial.color);
			GL.Begin (GL.QUADS);
			GL.Vertex3(0,0, -12.0f);
			GL.Vertex3(0,1, -12.0f);
			GL.Vertex3(1,1, -12.0f);
			GL.Vertex3(1,0, -12.0f);
			GL.End();
			
			GL.PopMatrix();
		}

		public bool IsFading(){
			return this.isFading;
		}
	}
}
