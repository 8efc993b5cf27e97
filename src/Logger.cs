using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// The game's log: each entry is a message, its details, an optional stack trace and optional
/// custom values, written to the engine's log. Errors go to the error log, warnings to the warning
/// log.
/// </summary>
public static class Logger
{
	public static void Log(string message, string details, string stackTrace, Dictionary<string, string> data)
	{
		Debug.Log(Format(message, details, stackTrace, data));
	}

	public static void Log(LogSystem system, string message, string stackTrace, Dictionary<string, string> data)
	{
		Log(string.Concat("[", system.ToString(), "] ", message), null, stackTrace, data);
	}

	public static void srx(string message, string details, string stackTrace, Dictionary<string, string> data)
	{
		Debug.LogWarning(Format(message, details, stackTrace, data));
	}

	public static void LogError(string message, string details, string stackTrace, Dictionary<string, string> data)
	{
		Debug.LogError(Format(message, details, stackTrace, data));
	}

	public static void LogError(Exception exception)
	{
		LogError(exception.Message, exception.GetType().Name, exception.StackTrace, null);
	}

	/// <summary>
	/// The remote error log: its server can't be had, so the entry is written to the error log.
	/// </summary>
	public static void SendLuaLog(string message, string callStack, string exception, Dictionary<string, string> customValues)
	{
		LogError(message, exception, callStack, customValues);
	}

	static string Format(string message, string details, string stackTrace, Dictionary<string, string> data)
	{
		StringBuilder text = new StringBuilder(message);
		if (!string.IsNullOrEmpty(details))
			text.Append(" - ").Append(details);
		if (data != null)
			foreach (KeyValuePair<string, string> pair in data)
				text.Append(' ').Append(pair.Key).Append('=').Append(pair.Value);
		if (!string.IsNullOrEmpty(stackTrace))
			text.Append('\n').Append(stackTrace);
		return text.ToString();
	}
}
