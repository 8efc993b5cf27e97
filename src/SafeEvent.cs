using System;

/// <summary>
/// Raises an event or calls back only when something listens, so that callers need no null check.
/// </summary>
internal static class SafeEvent
{
	public static void SafeRaise(Action handler)
	{
		if (handler != null)
			handler();
	}

	public static void SafeRaise<T>(Action<T> handler, T value)
	{
		if (handler != null)
			handler(value);
	}
}
