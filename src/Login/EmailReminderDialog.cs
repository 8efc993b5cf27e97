/*
 * Reminder dialog whose button handlers are added on each Show. Submit hides it and opens
 * EmailResendDialog with the given submit and skip callbacks, while Skip and Cancel hide it and
 * run their own callbacks. Hide deactivates everything and removes the handlers.
 */
using System;
using UnityEngine;
using Assets.Scripts.Services.Users;

namespace Login
{
	public class EmailReminderDialog : UnityEngine.MonoBehaviour
	{
		public UIPanel		Panel;
		public UIButton		Submit;
		public UIButton		Skip;
		public UIButton		Cancel;

		public EmailResendDialog	EmailResendDialog;

		public void Show(Action<string, Action, Action<Exception>> onSubmitAction, Action onSkipAction, Action onCancelAction)
		{
			Show();

            this.Submit.onClick.Add(new EventDelegate(() =>
			{
				Hide();
				EmailResendDialog.Show(onSubmitAction, onSkipAction);

			}));

            this.Skip.onClick.Add(new EventDelegate(() =>
			{
				Hide();
				onSkipAction();

			}));

            this.Cancel.onClick.Add(new EventDelegate(() =>
			{
				Hide();
				onCancelAction();

			}));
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

            // Show adds new handlers on each call, so without clearing, a later Show would also
            // fire the earlier callbacks.
            this.Submit.onClick.Clear();
            this.Skip.onClick.Clear();
            this.Cancel.onClick.Clear();
		}
	}
}
