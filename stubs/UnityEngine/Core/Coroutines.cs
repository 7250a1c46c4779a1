// Stand-ins for Unity's yield instructions and coroutines, run by the Host's frame loop.
using System.Collections;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	// A scene load; its progress stops at 0.9 while allowSceneActivation is false.
	public class AsyncOperation : YieldInstruction
	{
		internal int sceneIndex;
		public float progress { get; internal set; }
		public bool isDone { get; internal set; }
		/// <summary>
		/// Its own default is false, where Unity's scene loads start with it true.
		/// </summary>
		public bool allowSceneActivation { get; set; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal bool done;
		internal object waitFor;
		internal float resumeAt;
		internal int yieldedFrame;

		internal void Stop()
		{
			done = true;
			Host.coroutines.Remove(this);
		}

		// Runs the routine up to its next yield.
		internal void Advance()
		{
			bool more;
			try
			{
				more = routine.MoveNext();
			}
			catch (System.Exception e)
			{
				Debug.LogException(e);
				more = false;
			}
			if (!more)
			{
				Stop();
				return;
			}
			waitFor = routine.Current;
			yieldedFrame = Host.frame;
			if (waitFor is WaitForSeconds) resumeAt = Time.time + ((WaitForSeconds)waitFor).seconds;
		}

		internal bool ReadyInFrame()
		{
			if (waitFor is WaitForEndOfFrame || yieldedFrame >= Host.frame) return false;
			if (waitFor is WaitForSeconds) return Time.time >= resumeAt;
			if (waitFor is Coroutine) return ((Coroutine)waitFor).done;
			if (waitFor is AsyncOperation) return ((AsyncOperation)waitFor).isDone;
			return true;
		}
	}
}
