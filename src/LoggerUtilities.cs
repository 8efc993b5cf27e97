/*
 * Writes the current username, or "Not Logged in", into customValues in place, then splits message
 * at its first newline into a headline and a call stack and passes everything to
 * Logger.SendLuaLog.
 */
using System.Collections.Generic;

public static class LoggerUtilities
{
	public static void LogErrorRemotely(string message, string exception, Dictionary<string, string> customValues)
	{
		var user = Authentication.User.Instance();

		if (user != null && user.Username != null)
		{
			customValues["username"] = user.Username;
		}
		else
        {
			customValues["username"] = "Not Logged in";
		}

		var call_stack = string.Empty;
		if (message.Contains("\n"))
		{
			// With count 2, "a\nb\nc" gives message "a" and call stack "b\nc".
			var split = message.Split(new string[] { "\n" }, 2, System.StringSplitOptions.None);
			message = split[0];
			call_stack =split[1];
		}
		Logger.SendLuaLog(message, call_stack, exception, customValues);
	}
}
