// Stand-in for Unity's UnityEvent: a list of listeners called in the order they were added; nothing is serialised.
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction ();
	public delegate void UnityAction<T0> (T0 arg0);

	public class UnityEvent
	{
		List<UnityAction> calls = new List<UnityAction>();

		public void AddListener (UnityAction call) { calls.Add(call); }
		public void RemoveListener (UnityAction call) { calls.RemoveAll(c => c == call); }
		public void RemoveAllListeners () { calls.Clear(); }

		// A copy, so a listener may add or remove listeners while the event runs.
		public void Invoke ()
		{
			foreach (UnityAction call in calls.ToArray())
				call();
		}
	}

	// Abstract as in Unity: used through a subclass such as Slider.SliderEvent.
	public abstract class UnityEvent<T0>
	{
		List<UnityAction<T0>> calls = new List<UnityAction<T0>>();

		public void AddListener (UnityAction<T0> call) { calls.Add(call); }
		public void RemoveListener (UnityAction<T0> call) { calls.RemoveAll(c => c == call); }

		public void Invoke (T0 arg0)
		{
			foreach (UnityAction<T0> call in calls.ToArray())
				call(arg0);
		}
	}
}
