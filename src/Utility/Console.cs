using System;
using System.Text;
using UnityEngine;

namespace Utility
{
	/// <summary>
	/// The game's log. Messages go to the engine's log; an exception goes to the handler that the
	/// log bridge installs, or to the engine's log until there is one. With BatchLog on, plain
	/// messages are gathered and written together, fifty at a time or before any warning or error,
	/// so the order of the log is kept.
	/// </summary>
	public static class Console
	{
		private const int BatchSize = 50;

		private static readonly StringBuilder batch = new StringBuilder();
		private static int batchCount;

		public static bool BatchLog { get; set; }

		/// <summary>
		/// Takes the exception, its message and its stack trace.
		/// </summary>
		public static Action<Exception, string, string> onException;

		public static void Log(string message)
		{
			if (!BatchLog)
			{
				Debug.Log(message);
				return;
			}
			batch.AppendLine(message);
			batchCount++;
			if (batchCount >= BatchSize)
			{
				FlushBatch();
			}
		}

		public static void LogWarning(string message)
		{
			FlushBatch();
			Debug.LogWarning(message);
		}

		public static void LogError(string message)
		{
			FlushBatch();
			Debug.LogError(message);
		}

		public static void LogException(Exception exception)
		{
			FlushBatch();
			if (onException != null)
			{
				onException(exception, exception.Message, exception.StackTrace);
			}
			else
			{
				Debug.LogException(exception);
			}
		}

		private static void FlushBatch()
		{
			if (batchCount == 0)
			{
				return;
			}
			Debug.Log(batch.ToString());
			batch.Length = 0;
			batchCount = 0;
		}
	}
}
