/*
 * Dialog for an unverified account. Show stores the username and close callback and activates the
 * panel and this object. Either button hides both and runs the callback, and the resend button
 * first opens the API's resend-email URL for that username.
 */
using System;
using UnityEngine;

namespace Login
{
	internal class AccountUnverifiedDialog : MonoBehaviour
	{
		public UIPanel panel;

		private Action _onClose;
		private string _username;
		
		public void Show(string username, Action onClose)
		{
			_username = username;
			_onClose = onClose;
			panel.gameObject.SetActive(value: true);
			gameObject.SetActive(value: true);
		}
		
		public void OnResendEmailClick()
		{
			Application.OpenURL(string.Format(Settings.APIUrl + "/1/resend-email/{0}", _username));

			Hide();
		}

		public void OnCancelClick()
		{
			Hide();
		}
		
		private void Hide()
		{
			panel.gameObject.SetActive(value: false);
			gameObject.SetActive(value: false);
			
			_onClose();
		}
	}
}
