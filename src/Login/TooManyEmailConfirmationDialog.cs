/*
 * Dialog that Show activates with a close callback; both the support link and cancel hide it and
 * then call that callback.
 */
using UnityEngine;

namespace Login
{
	public class TooManyEmailConfirmationDialog : MonoBehaviour
	{
		private System.Action _onClose;

		public void Show(System.Action onClose)
		{
			_onClose = onClose;
			gameObject.SetActive(true);
		}

		public void OnContactSupport()
		{
			Application.OpenURL("https://support.example/contact");
			Hide();
		}

		public void OnCancelClick()
		{
			Hide();
		}

		void Hide()
		{
			gameObject.SetActive(false);
			_onClose();
		}
	}
}
