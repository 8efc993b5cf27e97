/*
 * Init subscribes once to Unity's logMessageReceived, and the initialised flag makes repeat calls
 * do nothing. Loggers can be added or removed at any time from any thread, since the list is
 * locked on add, on remove and while it is copied for each message.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;

/// <summary>
/// Hands every message that the engine logs to the loggers added here, with the thread that logged
/// it.
/// </summary>
internal static class UnityLoggerCallback
{
	private static readonly List<Action<string, string, LogType, Thread>> loggers = new List<Action<string, string, LogType, Thread>>();
	private static bool initialised;

	public static void Init()
	{
		if (initialised)
			return;
		initialised = true;
		Application.logMessageReceived += OnLogMessageReceived;
	}

	public static void AddLogger(Action<string, string, LogType, Thread> logger)
	{
		lock (loggers)
			loggers.Add(logger);
	}

	public static void RemoveLogger(Action<string, string, LogType, Thread> logger)
	{
		lock (loggers)
			loggers.Remove(logger);
	}

	private static void OnLogMessageReceived(string message, string stackTrace, LogType type)
	{
		Action<string, string, LogType, Thread>[] current;
		lock (loggers)
			current = loggers.ToArray();
		for (int i = 0; i < current.Length; i++)
			current[i](message, stackTrace, type, Thread.CurrentThread);
	}
}
