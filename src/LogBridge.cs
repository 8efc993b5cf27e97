/*
 * Routes logged exceptions and asserts to the main thread. There, connection and anti-cheat errors
 * raise a quit dialog, and other errors go to Logger. InstallLogHandlers registers OnLog with
 * UnityLoggerCallback, replaces Utility.Console.onException, and sets the static hooked flag that
 * OnException checks.
 */
using System;
using System.Threading;
using UnityEngine;

internal sealed class LogBridge
{
	/// <summary>
	/// Static and shared by all callers; stays false until InstallLogHandlers or SetHooked sets it.
	/// </summary>
	static bool _isHooked;

	public static bool IsHooked()
	{
		return _isHooked;
	}

	public static void SetHooked(bool hooked)
	{
		_isHooked = hooked;
	}

	public static void InstallLogHandlers()
	{
		Utility.Console.onException = OnException;
		UnityLoggerCallback.AddLogger(OnLog);
		SetHooked(true);
	}

	static void OnLog(string message, string stackTrace, LogType type, Thread thread)
	{
		// Other log types, including warnings and plain errors, are dropped here.
		if (type == LogType.Exception || type == LogType.Assert)
		{
			if (MainThreadCaller.isCurrentThreadMain)
			{
				HandleLog(message, stackTrace, type);
			}
			else
			{
				// Off the main thread, HandleLog is queued with the captured values and runs later
				// on the main thread through MainThreadCaller.
				MainThreadCaller.Instance.PushAction(() => HandleLog(message, stackTrace, type));
			}
		}
	}

	static void HandleLog(string message, string stackTrace, LogType type)
	{
		if (message.Contains(WebServices.QuitDueToMaintenanceException.CODE_ERROR)
			|| message.Contains(UnmanagedPhotonErrorException.CODE_ERROR)
			|| message.Contains(DuplicateLoginException.CODE_ERROR)
			|| message.Contains(PhotonConnectionException.CODE_ERROR))
		{
			// These errors still fall through to the check below, so they are also passed to
			// Logger.LogError after the dialog is shown.
			ErrorReporter.pdg(new DialogOptions(Localization.Get(StringLookup.Lookup(1458756960), true), message,
				Localization.Get(StringLookup.Lookup(1458736218), true), Application.Quit), stackTrace, true);
		}

		bool isAntiCheatError = message.Contains(EACException.CODE_ERROR);
		if (isAntiCheatError)
		{
			// Passes null instead of the stack trace and skips Logger.LogError for this case.
			ErrorReporter.pdg(new DialogOptions(StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458756945)), message,
				StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458736218)), Application.Quit), null, true);
		}
		else
		{
			Logger.LogError(message, string.Empty, stackTrace, null);
		}
	}

	static void OnException(Exception exception, string message, string stackTrace)
	{
		if (!IsHooked())
		{
			// Until handlers are installed, exceptions go straight to Unity's console instead of
			// through OnLog.
			Debug.LogException(exception);
		}
		else
		{
			OnLog(message, stackTrace, LogType.Exception, null);
		}
	}
}
