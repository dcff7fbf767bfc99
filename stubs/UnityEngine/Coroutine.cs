// Stand-in for Unity's coroutines and yield instructions: null, WaitForSeconds (scaled), WaitForSecondsRealtime,
// WaitForEndOfFrame, AsyncOperation, Coroutine and a nested IEnumerator.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForSecondsRealtime : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSecondsRealtime(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
		public bool allowSceneActivation = true;
	}

	public sealed class Coroutine : YieldInstruction
	{
		private readonly MonoBehaviour owner;
		private readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		private object waitingFor;
		private float resumeTime;
		private int yieldFrame;
		private bool yieldedAtEndOfFrame;
		internal bool done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			stack.Push(routine);
		}

		internal void Stop()
		{
			done = true;
			stack.Clear();
		}

		internal bool CanResume()
		{
			if (owner.destroyed || !owner.gameObject.activeInHierarchy) { Stop(); return false; }
			bool laterFrame = Engine.frameCount > yieldFrame;
			switch (waitingFor)
			{
				case null: return laterFrame && !Engine.endOfFramePhase;
				case WaitForEndOfFrame _: return Engine.endOfFramePhase && (laterFrame || !yieldedAtEndOfFrame);
				case WaitForSeconds _: return !Engine.endOfFramePhase && Time.time >= resumeTime && laterFrame;
				case WaitForSecondsRealtime _: return !Engine.endOfFramePhase && Time.unscaledTime >= resumeTime && laterFrame;
				case AsyncOperation op: return op.isDone && !Engine.endOfFramePhase;
				case Coroutine other: return other.done && !Engine.endOfFramePhase;
				default: return laterFrame && !Engine.endOfFramePhase;
			}
		}

		internal void Step()
		{
			while (stack.Count > 0 && !done)
			{
				IEnumerator top = stack.Peek();
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					Stop();
					return;
				}
				if (done) return;
				if (!moved)
				{
					stack.Pop();
					continue;
				}
				object current = top.Current;
				if (current is Coroutine finished && finished.done)
				{
					continue;
				}
				if (current is IEnumerator nested)
				{
					stack.Push(nested);
					continue;
				}
				waitingFor = current;
				yieldFrame = Engine.frameCount;
				yieldedAtEndOfFrame = Engine.endOfFramePhase;
				if (current is WaitForSeconds wait) resumeTime = Time.time + wait.seconds;
				if (current is WaitForSecondsRealtime realtime) resumeTime = Time.unscaledTime + realtime.seconds;
				return;
			}
			done = true;
		}
	}
}
