// Stand-in for the uTools tween plug-in: tweens a local position, local scale or alpha from its
// start (factor 0) to its end (factor 1) over `duration` seconds of game time once played, and
// raises onFinished when a play reaches its end.
using UnityEngine;
using UnityEngine.Events;

namespace uTools {
	public enum PlayDirection { Reverse = -1, Toggle = 0, Forward = 1 }

	public abstract class uTweener : MonoBehaviour {
		public float duration = 1;
		public UnityEvent onFinished = new UnityEvent();
		public float factor;
		PlayDirection direction = PlayDirection.Reverse;
		bool playing;

		public void Play (PlayDirection dir) {
			if (dir == PlayDirection.Toggle)
				dir = direction == PlayDirection.Forward ? PlayDirection.Reverse : PlayDirection.Forward;
			direction = dir;
			playing = true;
			enabled = true;
		}

		public void SetCurrentValueToStart () {
			factor = 0;
			Apply(factor);
		}

		void Update () {
			if (!playing) return;
			// A zero duration jumps straight to the end.
			float step = duration > 0 ? Time.deltaTime / duration : 1;
			float target = direction == PlayDirection.Forward ? 1 : 0;
			factor = Mathf.MoveTowards(factor, target, step);
			Apply(factor);
			if (factor == target) {
				playing = false;
				onFinished.Invoke();
			}
		}

		protected abstract void Apply (float f);
	}

	public class uTweenPosition : uTweener {
		public Vector3 from, to;
		protected override void Apply (float f) { transform.localPosition = Vector3.Lerp(from, to, f); }
	}

	public class uTweenScale : uTweener {
		public Vector3 from = Vector3.one, to = Vector3.one;
		protected override void Apply (float f) { transform.localScale = Vector3.Lerp(from, to, f); }
	}

	// Fades the object's CanvasGroup, or else its UI Graphic's colour alpha.
	public class uTweenAlpha : uTweener {
		public float from = 0, to = 1;
		public float value;
		protected override void Apply (float f) {
			value = Mathf.Lerp(from, to, f);
			CanvasGroup group = GetComponent<CanvasGroup>();
			if (group != null) { group.alpha = value; return; }
			UnityEngine.UI.Graphic graphic = GetComponent<UnityEngine.UI.Graphic>();
			if (graphic != null) {
				Color c = graphic.color;
				c.a = value;
				graphic.color = c;
			}
		}
	}
}
