namespace Login
{
	/// <summary>
	/// The flags that the account server lists for a user, as it names them.
	/// </summary>
	internal static class UserFlags
	{
		public const string email = "email";
		public const string email_rewarded = "email_rewarded";
		public const string email_validated = "email_validated";
		public const string friend_reward_ro3 = "friend_reward_ro3";
	}
}
