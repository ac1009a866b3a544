using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Steps a coroutine itself, one step per keepWaiting read, into any IEnumerator it yields, and
/// stops waiting when it ends or when the given seconds (real time) run out, then setting Timeout.
/// </summary>
public class TimedYieldIntruction : CustomYieldInstruction
{
	private Stack<IEnumerator> _iterators = new Stack<IEnumerator>();
	private float _endTime;
	private bool _timeout;

	public TimedYieldIntruction(IEnumerator iterator, float seconds)
	{
		_iterators.Push(iterator);
		_endTime = Time.realtimeSinceStartup + seconds;
	}

	public bool Timeout
	{
		get { return _timeout; }
	}

	public override bool keepWaiting
	{
		get
		{
			if (_iterators.Count == 0)
			{
				return false;
			}
			if (Time.realtimeSinceStartup >= _endTime)
			{
				_timeout = true;
				_iterators.Clear();
				return false;
			}
			while (_iterators.Count > 0)
			{
				IEnumerator top = _iterators.Peek();
				if (!top.MoveNext())
				{
					_iterators.Pop();
					continue;
				}
				IEnumerator nested = top.Current as IEnumerator;
				if (nested != null)
				{
					_iterators.Push(nested);
				}
				return true;
			}
			return false;
		}
	}
}
