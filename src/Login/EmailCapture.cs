/*
 * Decides which email prompts a user sees after login and calls the stored onFinished callback
 * when the flow ends. The user's flags drive the choice: friend_reward_ro3 brings up a
 * congratulations dialog, the absence of both email flags opens the capture dialog, and an email
 * that is captured but not validated opens the validation reminder. A per-user PlayerPrefs
 * never-again setting or a "local" login method skips capture. UpdateEmailAddress builds the
 * submit action the dialogs call, and DontAskAgain builds their cancel action.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

namespace Login
{
	public class EmailCapture : MonoBehaviour
	{
		public EmailCaptureDialog									CaptureEmailDialog;
		public EmailReminderDialog									ValidateEmailDialog;
		public EmailRewardDialog									Reward3Dialog;

		private Action												_onFinished;
		
		/// <summary>
		/// Runs the stored callback and then clears it, so each prompt must set it again before
		/// this runs.
		/// </summary>
		private void OnFinished()
		{
			_onFinished();
			_onFinished = null;
		}
		
		public void PromptForEmailCaptureIfRequired(Authentication.User user, Action onFinished)
		{
			_onFinished = onFinished;

			string loginMethod;
			ValueRegistry.TryResolve<string>("login_method", out loginMethod);

			// Opted-out users and "local" logins skip capture and only see the ro3 congratulations
			// if they have that flag.
			if (GetNeverAgain() || loginMethod == "local")
			{
                if (!this.TryDisplayCongratulationsDialog(user, _onFinished))
                {
				    _onFinished();
                }
			}
			else
			{
				// The lambda runs only when DisplayAwards does not open the reminder itself, that
				// is after the congratulations is dismissed, or when the email is not captured, or
				// when it is already validated.
				DisplayAwards(user, () =>
				{
					// ensure we only ever capture once (or never if we already have the email)
					if (user.Flags.All(a => a != UserFlags.email_rewarded) && user.Flags.All(a => a != UserFlags.email)) 
					{
						// A successful submit reruns DisplayAwards(user) ending in OnFinished,
						// Skip finishes, and Cancel stores never-again and finishes.
						CaptureEmailDialog.Show(UpdateEmailAddress(DisplayAwards(user)), OnFinished, DontAskAgain());
					} 
					else
					{
						// if we have the email, remind to validate
                        if (user.Flags.All(a => a != UserFlags.friend_reward_ro3) && user.Flags.All(a => a != UserFlags.email_validated))
                        {
				    	    DisplayValidateEmailDialog(user);
                        }
                        else
                        {
							onFinished();
						}
					}
				}).Invoke();
			}
		}

		private void DisplayValidateEmailDialog(Authentication.User user)
		{
			ValidateEmailDialog.Show(
				UpdateEmailAddress(OnFinished),
				OnFinished,
				DontAskAgain());
		}

        /// <summary>
        /// Returns whether the dialog was shown; when it was, its OK button runs onFinished instead
        /// of this method.
        /// </summary>
        private bool TryDisplayCongratulationsDialog(Authentication.User user, Action onFinished)
        {
            var reward3 = user.Flags.Any((a) => a == UserFlags.friend_reward_ro3);
            if (reward3)
            {
                this.Reward3Dialog.Show(UserFlags.friend_reward_ro3, onFinished);
                return true;
            }

            return false;
        }
		
		private Action DisplayAwards(Authentication.User user)
		{
			return DisplayAwards(user, OnFinished);
		}

		/// <summary>
		/// The returned action reads the flags when it runs. If the congratulations is shown it
		/// leaves onFinished to that dialog, if the email is captured but not validated it opens
		/// the reminder, and otherwise it calls onFinished.
		/// </summary>
		private Action DisplayAwards(Authentication.User user, Action onFinished)
		{
			return () =>
			{
				var captured = user.Flags.Any((a) => a == UserFlags.email_rewarded)
					|| user.Flags.Any((a) => a == UserFlags.email);
				var validated = user.Flags.Any((a) => a == UserFlags.friend_reward_ro3)
					|| user.Flags.Any((a) => a == UserFlags.email_validated);

				if (this.TryDisplayCongratulationsDialog(user, onFinished)) { return; }

				// Captured but not validated
				if (captured && !validated)
				{
					// Incentive to Validate email
					this.DisplayValidateEmailDialog(user);
				}
				else
				{
					onFinished();
				}
			};
		}

		/// <summary>
		/// For username U the key is "U.email_never_again", and only a stored 1 counts as set.
		/// </summary>
		private static bool GetNeverAgain()
		{
			return PlayerPrefs.GetInt(string.Format("{0}.email_never_again", Authentication.User.Instance().Username), 0) == 1;
		}

		/// <summary>
		/// The returned submit action sends the address. On a response it stores the returned email
		/// and, when a UserFlags list is present, replaces the user's flags, then calls the
		/// dialog's callback before onSuccess. Failures go straight to onFailure.
		/// </summary>
		private static Action<string, Action, Action<Exception>> UpdateEmailAddress(Action onSuccess)
		{
			return (emailAddress, onLocalEmailAddressUpdated, onFailure) =>
			{
				UnityEngine.Debug.Log("Sending new email");

				new AccountWebClient().StartAccountRequest(emailAddress,
					a =>
					{
						Authentication.User.Instance().EmailAddress = a["UserEmailAddress"] as string;
						
						var flags = a["UserFlags"] as List<object>;
						if (flags != null)
						{
							Authentication.User.Instance().Flags = flags.Select(c => (string) c).ToList();
						}

						onLocalEmailAddressUpdated();
						onSuccess();
					}, onFailure
				);
			};
		}

		/// <summary>
		/// Stores 1 under the per-user never-again key, saves PlayerPrefs and ends the flow.
		/// </summary>
		private Action DontAskAgain()
		{
			return () =>
			{
				Debug.Log("Dont ask again, but only valid if award has been received");
				PlayerPrefs.SetInt(string.Format("{0}.email_never_again", Authentication.User.Instance().Username),1);
				PlayerPrefs.Save ();
				
				OnFinished();
			};
		}
	}
}
