using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Wraps a typed coroutine so it can be stepped as a plain IEnumerator.
/// </summary>
public class CoroutineWrapper<T>
{
	private IEnumerator<T> _enumerator;

	public CoroutineWrapper(IEnumerator<T> enumerator)
	{
		_enumerator = enumerator;
	}

	public IEnumerator Iterator
	{
		get { return _enumerator; }
	}
}
