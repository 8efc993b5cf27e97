/*
 * Email entry dialog. Show activates it with the user's stored address filled in and keeps the
 * submit, skip and cancel callbacks. Submit checks the text against a pattern and then hands the
 * address to the submit callback with a hide-on-success action and a failure handler. A duplicate
 * or invalid address keeps the dialog open with a localized message, and any other failure hides
 * it and runs the skip callback.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;
using Assets.Scripts.Services.Users;

namespace Login
{
	public class EmailCaptureDialog : MonoBehaviour
	{
		public UIPanel		Panel;
		public UIInput		EmailAddress;
		public UILabel		EmailAddressMessage;

		public UIButton		Submit;
		public UIButton		Skip;
		public UIButton		Cancel;

		/// <summary>
		/// Case-insensitive pattern that must match the whole input before anything is submitted.
		/// </summary>
		private readonly Regex EmailAddressRFC5322 = new Regex(@"^(?:[-A-Z0-9!#-'*+/=?^-~]+(?:\.[-A-Z0-9!#-'*+/=?^-~]+)*|""(?:[\x01-\x08\x0B\x0C\x0E-!#-\[\]-\x7F]|\\[\x00-\x7F])*"")@(?:[-A-Z0-9!#-'*+/=?^-~]+(?:\.[-A-Z0-9!#-'*+/=?^-~]+)*|\[(?:[!-Z^-~]|\\[\x00-\x7F])*\])$", RegexOptions.IgnoreCase);
		
		private Action<string, Action, Action<Exception>> _onSubmitAction;
		private Action _onSkipAction;
        private Action _onCancelAction;
		
		public void Show(Action<string, Action, Action<Exception>> onSubmitAction, Action onSkipAction, Action onCancelAction)
		{
			Show();
			
			EmailAddressMessage.enabled = false;
			
			EmailAddress.onChange.Add(new EventDelegate());
			
			EmailAddress.value = Authentication.User.Instance().EmailAddress;
			
			_onSubmitAction = onSubmitAction;
			_onSkipAction = onSkipAction;
			_onCancelAction = onCancelAction;
		}
		
		public void OnSubmitClicked()
		{
			if (!EmailAddressRFC5322.IsMatch(EmailAddress.value))
			{
				EmailAddressMessage.text = StringTable.Instance.GetString("login_emaildialog_validation");
				EmailAddressMessage.enabled = true;
				return;
			}
			
			EmailAddressMessage.enabled = false;

			_onSubmitAction(EmailAddress.value, () => { Hide(); }, (a) =>
			{
				if (a is DuplicateEmailAddressException)
				{
					// Show is called again so the dialog is active while it displays the error
					// message.
					Show();
					
					EmailAddressMessage.text = StringTable.Instance.GetString("login_emaildialog_alreadyused");
					EmailAddressMessage.enabled = true;
					return;
				}
				
				if (a is EmailAddressNotValidException)
				{
					Show();
					
					EmailAddressMessage.text = StringTable.Instance.GetString("login_emaildialog_validation");
					EmailAddressMessage.enabled = true;
					return;
				}
				
				// Failures other than the two known types are handled like a skip.
				Hide();
				_onSkipAction();
			});
		}

		public void OnSkipClicked()
		{
			Hide();
			_onSkipAction();
		}
		
		public void OnCancelClicked()
		{
			Hide();
			_onCancelAction();
		}

		/// <summary>
		/// Enables and activates both the panel and this component, and Hide reverses all four.
		/// </summary>
		private void Show()
		{
			Panel.enabled = true;
			Panel.gameObject.SetActive(true);

			enabled = true;
			this.gameObject.SetActive(true);
		}
		
		private void Hide()
		{
			Panel.enabled = false;
			Panel.gameObject.SetActive(false);
			
			enabled = false;
			this.gameObject.SetActive(false);
		}
	}
}
