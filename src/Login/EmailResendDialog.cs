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

		private readonly Regex EmailAddressRFC5322 = new Regex(@"^(?((?>(?>(?>((?>(?>(?>\x0D\x0A)?[\t ])+|(?>[\t ]*\x0D\x0A)?[\t ]+)?)(\((?>(?2)(?>[\x01-\x08\x0B\x0C\x0E-'*-\[\]-\x7F]|\\[\x00-\x7F]|(?3)))*(?2)\)))+(?>(?>(?>((?>(?>(?>\x0D\x0A)?[\t ])+|(?>[\t ]*\x0D\x0A)?[\t ]+)?)(\((?>(?2)(?>[\x01-\x08\x0B\x0C\x0E-'*-\[\]-\x7F]|\\[\x00-\x7F]|(?3)))*(?2)\)))|(?<!\\)""(?>[!#-\[\]-\x7F]|\\[\x00-\x7F])*(?<!\\)""))?(?>(?2)\cM\cJ)?[\t ])*)"")(?>(?1)\.(?1)))*|(?!(?>(?1)""|(?>([*-+A-Z^-~-]|(?<!\\)(?>[[-\]-`]|\.)))+(?>(?1).(?1))*(?1)@)(?>(?1)\[(?>(?>(?2)(?>[!-Z^-\x7F]|\\[\x00-\x7F]))*(?2)\])))(?>(?>(?>((?>(?>(?>\x0D\x0A)?[\t ])+|(?>[\t ]*\x0D\x0A)?[\t ]+)?)(\((?>(?2)(?>[\x01-\x08\x0B\x0C\x0E-'*-\[\]-\x7F]|\\[\x00-\x7F]|(?3)))*(?2)\)))+(?>(?>(?>((?>(?>(?>\x0D\x0A)?[\t ])+|(?>[\t ]*\x0D\x0A)?[\t ]+)?)(\((?>(?2)(?>[\x01-\x08\x0B\x0C\x0E-'*-\[\]-\x7F]|\\[\x00-\x7F]|(?3)))*(?2)\)))|(?<!\\)""(?>[!#-\[\]-\x7F]|\\[\x00-\x7F])*(?<!\\)""))?(?>(?2)\cM\cJ)?[\t ])*)@(?>(?1)((?>(?![$-'+A-Z^-~-]))(([*-+A-Z^-~-]|(?<!\\)(?>\[|\]|\.))+|\[([]-Z^-~-]|\\[\x00-\x7F])*\])(?>(?1).(?1))*)(?2)))$", RegexOptions.IgnoreCase);

		private Action<string, Action, Action<Exception>> _onSubmitAction;

		public void Show(Action<string, Action, Action<Exception>> onSubmitAction)
		{
			Show();

			EmailAddressMessage.enabled = false;

			EmailAddress.onChange.Add(new EventDelegate());

			EmailAddress.value = Authentication.User.Instance().EmailAddress;

			_onSubmitAction = onSubmitAction;
		}

		public void OnClickSubmitButton()
		{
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
            this.loadingScreen.gameObject.SetActive(true);
            _onSubmitAction(EmailAddress.value, () => { Hide(); }, (a) =>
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
                    this.gameObject.SetActive(false);
                    this.tooManyEmailConfirmationDialog.Show(() => {
                        Hide();
                    });
					return;
				}
                else
                {
                    Hide();
                    throw a;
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
