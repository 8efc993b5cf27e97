// Stand-in for the client of the sign-in service: no sign-in service can be had here, so it lets
// in the account that it is given, with a new session.
using System;
using System.Collections.Generic;

/// <summary>
/// Signs the player in with a name and password, and answers with the account's session.
/// </summary>
internal static class RoboAuthService
{
	public static void Authenticate(string username, string password, Action<Dictionary<string, object>> onSuccess, Action<Exception> onError)
	{
		Utility.Console.Log("Sign-in request for user " + username);

		Dictionary<string, object> session = new Dictionary<string, object>();
		session["username"] = username;
		session["sessionId"] = Guid.NewGuid().ToString("N");
		session["chatAuthenticated"] = false;
		session["botIds"] = new List<object>();
		session["betaUser"] = string.Empty;
		onSuccess(session);
	}
}
