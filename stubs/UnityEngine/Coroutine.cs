// The engine's stand-in: coroutines and the yield instructions they wait on.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public sealed class WaitForFixedUpdate : YieldInstruction
	{
	}

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public virtual void Reset() { }
	}

	/// <summary>
	/// Unlike Unity's AsyncOperation, this one has no allowSceneActivation, priority or completed
	/// event, and offers only isDone and progress.
	/// </summary>
	public class AsyncOperation : YieldInstruction
	{
		internal bool done;
		internal float progressValue;

		public bool isDone { get { return Poll(); } }
		public float progress { get { return Poll() ? 1f : progressValue; } }

		internal virtual bool Poll() { return done; }

		internal void Finish() { done = true; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal enum Phase { Update, Fixed, EndOfFrame }

		readonly MonoBehaviour _owner;
		readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
		internal readonly IEnumerator root;
		object _waitFor;
		int _yieldFrame;
		int _yieldFixedStep;
		float _waitUntil;
		internal bool finished;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			_owner = owner;
			root = routine;
			_stack.Push(routine);
		}

		internal void Stop()
		{
			finished = true;
			_owner.coroutines.Remove(this);
		}

		internal bool Ready(Phase phase)
		{
			if (finished)
				return false;
			object w = _waitFor;
			if (w is WaitForFixedUpdate)
				return phase == Phase.Fixed && EngineHost.fixedStep > _yieldFixedStep;
			if (w is WaitForEndOfFrame)
				return phase == Phase.EndOfFrame;
			if (phase != Phase.Update)
				return false;
			if (w is WaitForSeconds)
				return Time.time >= _waitUntil;
			if (w is Coroutine c)
				return c.finished;
			if (w is AsyncOperation op)
				return op.isDone;
			return Time.frameCount > _yieldFrame;
		}

		internal void Step(Phase? phase)
		{
			while (!finished)
			{
				if (_owner.destroyed || !_owner.gameObject.activeInHierarchy)
				{
					Stop();
					return;
				}
				IEnumerator top = _stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					Stop();
					return;
				}
				if (!more)
				{
					_stack.Pop();
					if (_stack.Count == 0)
					{
						Stop();
						return;
					}
					continue;
				}
				object current = top.Current;
				if (current is IEnumerator nested)
				{
					_stack.Push(nested);
					continue;
				}
				_waitFor = current;
				_yieldFrame = Time.frameCount;
				_yieldFixedStep = EngineHost.fixedStep;
				if (current is WaitForSeconds wait)
					_waitUntil = Time.time + wait.seconds;
				return;
			}
		}
	}
}
