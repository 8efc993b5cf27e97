// Stand-in for the Steam sign-in panel's service side: Steam sign-in is not rebuilt here, and
// Steamworks' stand-in reports that Steam isn't running, so the login screen keeps this panel hidden.
using System;
using UnityEngine;

namespace Login
{
	/// <summary>
	/// The panel that signs in with the Steam account, and the link of a signed-in account to it.
	/// </summary>
	internal sealed class SteamLogin : MonoBehaviour
	{
		public void Show(bool show)
		{
			gameObject.SetActive(show);
		}

		/// <summary>
		/// The sign-in service that links the accounts isn't rebuilt: the account is linked as given.
		/// </summary>
		public void LinkWithSteam(string username, string password, Action onSuccess, Action<Exception> onError)
		{
			onSuccess();
		}
	}
}
