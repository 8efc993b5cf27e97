using System.Collections.Generic;
using Login;

namespace Authentication
{
	/// <summary>
	/// The signed-in player: who they are, the token of their session and the flags that the account
	/// server keeps for them. There is none before the login succeeds and after the login screen
	/// clears it.
	/// </summary>
	public sealed class User
	{
		private static User _instance;
		private static string _userBuildNo;

		public string Username { get; private set; }
		public string AuthToken { get; private set; }
		/// <summary>
		/// The session's token at first; the anti-cheat server hands out the one that the game's
		/// servers take afterwards.
		/// </summary>
		public string SessionId { get; set; }
		public string EmailAddress { get; set; }
		public List<string> Flags { get; set; }

		public string UserBuildNo
		{
			get { return _userBuildNo; }
		}

		public bool EmailValidated
		{
			get { return Flags.Contains(UserFlags.email_validated); }
		}

		private User(string username, string sessionId)
		{
			Username = username;
			AuthToken = sessionId;
			SessionId = sessionId;
			Flags = new List<string>();
		}

		public static User Instance()
		{
			return _instance;
		}

		public static void Initialize(string username, string betaUser, string sessionId, bool chatAuthenticated, List<object> botIds)
		{
			_instance = new User(username, sessionId);
		}

		public static void SetUserBuildNo(string userBuildNo)
		{
			_userBuildNo = userBuildNo;
		}

		public static void ClearAuthenticationStatus()
		{
			_instance = null;
		}
	}
}
