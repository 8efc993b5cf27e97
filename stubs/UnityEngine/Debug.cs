// The engine's stand-in: Debug, writing to the console and to Application's log callbacks.
using System;
using System.Diagnostics;

namespace UnityEngine
{
	public static class Debug
	{
		public static bool isDebugBuild { get { return true; } }

		public static void Log(object message) { Write(LogType.Log, message); }
		/// <summary>
		/// The context is ignored here, while Unity uses it to highlight that object in the Editor.
		/// </summary>
		public static void Log(object message, Object context) { Write(LogType.Log, message); }
		public static void LogFormat(string format, params object[] args) { Write(LogType.Log, string.Format(format, args)); }
		public static void LogWarning(object message) { Write(LogType.Warning, message); }
		public static void LogWarning(object message, Object context) { Write(LogType.Warning, message); }
		public static void LogWarningFormat(string format, params object[] args) { Write(LogType.Warning, string.Format(format, args)); }
		public static void LogError(object message) { Write(LogType.Error, message); }
		public static void LogError(object message, Object context) { Write(LogType.Error, message); }
		public static void LogErrorFormat(string format, params object[] args) { Write(LogType.Error, string.Format(format, args)); }
		public static void LogException(Exception exception) { LogException(exception, null); }
		public static void LogException(Exception exception, Object context)
		{
			Application.Emit(exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? string.Empty, LogType.Exception);
		}
		public static void LogAssertion(object message) { Write(LogType.Assert, message); }
		public static void Assert(bool condition) { if (!condition) Write(LogType.Assert, "Assertion failed"); }
		public static void Assert(bool condition, object message) { if (!condition) Write(LogType.Assert, message); }

		/// <summary>
		/// These calls draw and pause nothing here, while in Unity they draw in the Scene view and
		/// Break pauses the Editor.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
		public static void DrawRay(Vector3 start, Vector3 dir) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
		public static void Break() { }

		static void Write(LogType type, object message)
		{
			Application.Emit(message == null ? "Null" : message.ToString(), new StackTrace(2, false).ToString(), type);
		}
	}

	public enum LogType
	{
		Error,
		Assert,
		Warning,
		Log,
		Exception
	}
}
