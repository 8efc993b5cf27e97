using System;
using System.Diagnostics;

/// <summary>
/// Runs an action and logs how long it took, under the name of its method.
/// </summary>
internal static class ExecutionTime
{
	public static void Log(Action action)
	{
		Stopwatch stopwatch = Stopwatch.StartNew();
		action();
		stopwatch.Stop();
		Utility.Console.Log(action.Method.Name + " " + stopwatch.ElapsedMilliseconds + " ms");
	}
}
