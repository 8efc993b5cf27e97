using System;
using UnityEngine;

namespace Login
{
	internal class AccountUnverifiedDialog : MonoBehaviour
	{
		public UIPanel panel;

		private Action _onClose;
		
		public void Show(Action onClose)
		{
			_onClose = onClose;
			panel.gameObject.SetActive(value: true);
			gameObject.SetActive(value: true);
		}
		
		public void OnResendEmailClick()
		{
			Application.OpenURL(string.Format(Settings.APIUrl + "/1/resend-email/{0}", StringTable.Instance.GetString("login_username")));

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
