// Stands in for Unity's coroutine types: YieldInstruction, Coroutine, WaitForSeconds, WaitForSecondsRealtime,
// WaitForEndOfFrame, CustomYieldInstruction and AsyncOperation.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	/// <summary>A running coroutine: a stack of nested enumerators and what the top one waits for.</summary>
	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour _owner;
		internal readonly IEnumerator _root;
		internal readonly string _methodName;
		readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
		object _wait;
		int _waitFrame;
		float _waitUntil;
		internal bool _done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			_owner = owner;
			_root = routine;
			_methodName = methodName;
			_stack.Push(routine);
		}

		internal void Stop()
		{
			_done = true;
			_stack.Clear();
		}

		/// <summary>Whether what it yielded is over: null and anything else wait one frame, WaitForSeconds scaled
		/// time, WaitForEndOfFrame the end of the frame, Coroutine and AsyncOperation their end.</summary>
		internal bool Ready(bool endOfFrame)
		{
			if (_wait is WaitForEndOfFrame) return endOfFrame;
			if (endOfFrame) return false;
			switch (_wait)
			{
				case WaitForSeconds _: return Time.frameCount > _waitFrame && Time._time >= _waitUntil;
				case Coroutine c: return c._done;
				case AsyncOperation op: return op.isDone;
				default: return Time.frameCount > _waitFrame;
			}
		}

		/// <summary>Runs the coroutine until its next yield.</summary>
		internal void Step()
		{
			while (!_done)
			{
				IEnumerator top = _stack.Peek();
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e, _owner);
					Stop();
					return;
				}
				if (_done) return;
				if (!moved)
				{
					_stack.Pop();
					if (_stack.Count == 0) Stop();
					continue;
				}
				object current = top.Current;
				if (current is IEnumerator nested)
				{
					_stack.Push(nested);
					continue;
				}
				_wait = current;
				_waitFrame = Time.frameCount;
				if (current is WaitForSeconds ws) _waitUntil = Time._time + ws._seconds;
				return;
			}
		}
	}

	/// <summary>Waits the given seconds of scaled time.</summary>
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float _seconds;

		public WaitForSeconds(float seconds) { _seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	/// <summary>A yield that waits while keepWaiting is true (checked each frame).</summary>
	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current => null;
		public bool MoveNext() => keepWaiting;
		public virtual void Reset() { }
	}

	/// <summary>Waits the given seconds of unscaled time (Time.realtimeSinceStartup), from when it is first checked.</summary>
	public class WaitForSecondsRealtime : CustomYieldInstruction
	{
		float _until = -1f;

		public WaitForSecondsRealtime(float time) { waitTime = time; }

		public float waitTime { get; set; }

		public override bool keepWaiting
		{
			get
			{
				if (_until < 0f) _until = Time.realtimeSinceStartup + waitTime;
				if (Time.realtimeSinceStartup < _until) return true;
				_until = -1f;
				return false;
			}
		}
	}

	/// <summary>An operation that ends in a later frame (scene loading, unloading assets).</summary>
	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
		public bool allowSceneActivation { get; set; } = true;
		public int priority { get; set; }
		public event Action<AsyncOperation> completed;

		internal void Complete()
		{
			progress = 1f;
			isDone = true;
			completed?.Invoke(this);
		}
	}
}
