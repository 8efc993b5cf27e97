namespace Login
{
	partial class Login
	{
		/// <summary>
		/// Runs once the configuration has loaded, before the player signs in. The connection that
		/// answers the maintenance request signs in with the player's account, so the servers are
		/// asked about maintenance after sign-in (OnClientVersionVerified); here the login form is
		/// shown.
		/// </summary>
		private static void TryRequestMaintenance(Login login)
		{
			login.ShowLoadingScreen(false);
		}
	}
}
