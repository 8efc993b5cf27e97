using Svelto.ServiceLayer;

namespace Login
{
	partial class Login
	{
		/// <summary>
		/// Asks the servers whether they are down for maintenance before the player signs in. In
		/// maintenance the login screen shows the servers' message; otherwise it lets the player in.
		/// </summary>
		private static void TryRequestMaintenance(Login login)
		{
			VersionCheckRequest request = new LoginWebservicesRequestFactory().Create<VersionCheckRequest>();
			request.SetAnswer(new ServiceAnswer<FlaggedMessage>(login.OnMaintenanceChecked, login.OnServiceError));
			request.Execute();
		}

		private void OnMaintenanceChecked(FlaggedMessage response)
		{
			if (response.GetEnabled())
				_errorMessage = response.GetLabel();
			else
				ShowLoadingScreen(false);
		}
	}
}
