using System;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;

/// <summary>
/// Runs actions that other threads push on the main thread, in their order, at the next frame.
/// Init, called on the main thread at the start, makes the one instance.
/// </summary>
internal sealed class MainThreadCaller : MonoBehaviour
{
	private static int mainThreadId;

	private readonly Queue<Action> actions = new Queue<Action>();

	public static MainThreadCaller Instance { get; private set; }

	public static bool isCurrentThreadMain
	{
		get { return Thread.CurrentThread.ManagedThreadId == mainThreadId; }
	}

	public static void Init()
	{
		if (Instance != null)
		{
			return;
		}
		mainThreadId = Thread.CurrentThread.ManagedThreadId;
		GameObject gameObject = new GameObject("MainThreadCaller");
		DontDestroyOnLoad(gameObject);
		Instance = gameObject.AddComponent<MainThreadCaller>();
	}

	public void PushAction(Action action)
	{
		lock (actions)
		{
			actions.Enqueue(action);
		}
	}

	private void Update()
	{
		while (true)
		{
			Action action;
			lock (actions)
			{
				if (actions.Count == 0)
				{
					return;
				}
				action = actions.Dequeue();
			}
			action();
		}
	}
}
