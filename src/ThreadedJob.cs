using System.Collections;
using System.Threading;

/// <summary>
/// Runs ThreadFunction on a worker thread. WaitFor is a coroutine that ends when the job is done
/// and then calls OnFinished on the main thread.
/// </summary>
public class ThreadedJob
{
	private Thread _thread;
	private volatile bool _isRunning;
	private volatile bool _isAborted;

	public void Start()
	{
		_isAborted = false;
		_isRunning = true;
		_thread = new Thread(Run);
		_thread.IsBackground = true;
		_thread.Start();
	}

	/// <summary>
	/// A running thread cannot be stopped on .NET, so this waits for it to end and drops its
	/// OnFinished.
	/// </summary>
	public void Abort()
	{
		_isAborted = true;
		if (_thread != null)
		{
			_thread.Join();
		}
	}

	public bool IsRunning()
	{
		return _isRunning;
	}

	public IEnumerator WaitFor()
	{
		while (_isRunning)
		{
			yield return null;
		}
		if (!_isAborted)
		{
			OnFinished();
		}
	}

	protected virtual void ThreadFunction()
	{
	}

	protected virtual void OnFinished()
	{
	}

	private void Run()
	{
		try
		{
			ThreadFunction();
		}
		finally
		{
			_isRunning = false;
		}
	}
}
