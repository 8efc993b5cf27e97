/*
 * Enforces a session time limit on a background thread. A coroutine polls once a second until 3300
 * seconds have passed, then queues the exit callbacks onto the main thread. It waits a further 300
 * seconds and exits the process unless Dispose was called first. ResetSession restarts the
 * 3300-second window and drops all callbacks; callbacks are added and removed without locks.
 */
using System;
using System.Collections;
using System.Threading;
using Svelto.Tasks;
using Svelto.Tasks.Enumerators;
using Console = Utility.Console;

internal sealed class SessionWatchdog : IDisposable
{
	private bool isDisposed;

	private DateTime exitTime;

	private Action exitCallback;

	private WaitForSecondsEnumerator waitEnumerator;

	private ITaskRoutine taskRoutine;

	public SessionWatchdog()
	{
		// 3300 seconds is 55 minutes; the 300-second grace period adds 5 more, so exit comes about
		// an hour after the last reset.
		this.exitTime = DateTime.Now.AddSeconds(3300.0);
		this.waitEnumerator = new WaitForSecondsEnumerator(300f);
		MultiThreadRunner multiThreadRunner = new MultiThreadRunner(StringLookup.Lookup(1458732894), true);
		this.taskRoutine = TaskRunner.Instance.AllocateNewTaskRoutine();
		this.taskRoutine.SetScheduler(multiThreadRunner).SetEnumerator(this.WatchSession()).ThreadSafeStart(null, null);
	}

	public void AddExitCallback(Action callback)
	{
		Action observed = this.exitCallback;
		Action expected;
		do
		{
			expected = observed;
			Action value = (Action)Delegate.Combine(expected, callback);
			// CompareExchange stores the combined delegate only if no other thread changed the
			// field since it was read; otherwise the loop retries with the newer value, so
			// concurrent adds are not lost.
			observed = Interlocked.CompareExchange<Action>(ref this.exitCallback, value, expected);
		}
		while (observed != expected);
	}

	public void RemoveExitCallback(Action callback)
	{
		Action observed = this.exitCallback;
		Action expected;
		do
		{
			expected = observed;
			Action value = (Action)Delegate.Remove(expected, callback);
			observed = Interlocked.CompareExchange<Action>(ref this.exitCallback, value, expected);
		}
		while (observed != expected);
	}

	public void ResetSession()
	{
		this.exitTime = DateTime.Now.AddSeconds(3300.0);
		this.exitCallback = null;
	}

	public void Dispose()
	{
		Console.Log(StringLookup.Lookup(1458732731));
		this.isDisposed = true;
		// The barrier makes the flag visible to the watcher thread, which checks it about once a
		// second between sleeps.
		MultiThreadRunner.MemoryBarrier();
	}

	private IEnumerator WatchSession()
	{
		while (!this.isDisposed && DateTime.Now < this.exitTime)
		{
			Thread.Sleep(1000);
			yield return null;
		}
		if (!this.isDisposed && this.exitCallback != null)
		{
			// The callback runs on the main thread, not on this worker thread.
			MainThreadCaller.Instance.PushAction(new Action(this.InvokeExitCallback));
		}
		DateTime graceEnd = DateTime.Now.AddSeconds(300.0);
		while (!this.isDisposed && DateTime.Now < graceEnd)
		{
			Thread.Sleep(1000);
			yield return null;
		}
		if (!this.isDisposed)
		{
			Console.Log(StringLookup.Lookup(1458732849));
			this.ExitApplication();
		}
	}

	private void InvokeExitCallback()
	{
		// Checked again because a reset or removal can clear the callback between queuing and
		// running.
		if (this.exitCallback != null)
		{
			this.exitCallback();
		}
		else
		{
			Console.LogWarning(StringLookup.Lookup(1458732823));
		}
	}

	private void ExitApplication()
	{
		this.taskRoutine.Stop();
		Console.Log(StringLookup.Lookup(1458732698));
		Environment.Exit(0);
	}
}
