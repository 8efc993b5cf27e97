/*
 * Dialog for resubmitting an email address from the reminder flow. Show activates it with the
 * user's stored address filled in and keeps the submit and skip callbacks. Submit checks the
 * address against a pattern, shows the loading screen and passes the address to the submit
 * callback. Success hides everything, a duplicate address shows a localized message, too many
 * confirmation codes defers to TooManyEmailConfirmationDialog, and any other failure hides the
 * dialog and runs skip.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;
using Assets.Scripts.Services.Users;

namespace Login
{
	public class EmailResendDialog : MonoBehaviour
	{
		public UIPanel					Panel;
		public UIInput					EmailAddress;
		public UILabel					EmailAddressMessage;
		public UIButton					Submit;
		public GenericLoadingScreen		loadingScreen;
		public TooManyEmailConfirmationDialog		tooManyEmailConfirmationDialog;

		private readonly Regex EmailAddressRFC5322 = new Regex(@"^(?:[-A-Z0-9!#-'*+/=?^-~]+(?:\.[-A-Z0-9!#-'*+/=?^-~]+)*|""(?:[\x01-\x08\x0B\x0C\x0E-!#-\[\]-\x7F]|\\[\x00-\x7F])*"")@(?:[-A-Z0-9!#-'*+/=?^-~]+(?:\.[-A-Z0-9!#-'*+/=?^-~]+)*|\[(?:[!-Z^-~]|\\[\x00-\x7F])*\])$", RegexOptions.IgnoreCase);

		private Action<string, Action, Action<Exception>> _onSubmitAction;
		private Action _onSkipAction;

		public void Show(Action<string, Action, Action<Exception>> onSubmitAction, Action onSkipAction)
		{
			Show();

			EmailAddressMessage.enabled = false;

			EmailAddress.onChange.Add(new EventDelegate());

			EmailAddress.value = Authentication.User.Instance().EmailAddress;

			_onSubmitAction = onSubmitAction;
			_onSkipAction = onSkipAction;
		}

		public void OnClickSubmitButton()
		{
			// Submit stays off through the check and the request, and is switched back on when
			// validation fails or the request reports any failure.
			Submit.enabled = false;

			if (!EmailAddressRFC5322.IsMatch(EmailAddress.value))
			{
				EmailAddressMessage.text = StringTable.Instance.GetString("login_emaildialog_validation");
				EmailAddressMessage.enabled = true;
				Submit.enabled = true;

				return;
			}

			EmailAddressMessage.enabled = false;
			UpdateEmail();
		}

        private void UpdateEmail()
        {
            // The loading screen is turned off again in both the success and the failure callback.
            this.loadingScreen.gameObject.SetActive(true);
            _onSubmitAction(EmailAddress.value, () => { this.loadingScreen.gameObject.SetActive(false); Hide(); }, (a) =>
			{
                this.loadingScreen.gameObject.SetActive(false);
                Submit.enabled = true;

                if (a is DuplicateEmailAddressException)
				{
					EmailAddressMessage.text = StringTable.Instance.GetString("login_emaildialog_alreadyused");
					EmailAddressMessage.enabled = true;
                    return;
				}
                else if (a is TooManyConfirmationCodesException) {
                    // Only this GameObject is deactivated and the Panel stays on; when the
                    // too-many dialog calls back, Hide turns everything off and skip runs.
                    this.gameObject.SetActive(false);
                    this.tooManyEmailConfirmationDialog.Show(() => {
                        Hide();
                        _onSkipAction();
                    });
					return;
				}
                else
                {
                    Hide();
                    _onSkipAction();
				}
			});
        }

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
