/*
 * Reward dialog. Show switches on the 1-day label for email_rewarded or the 3-day label for
 * friend_reward_ro3, activates the panel, and adds an OK handler that hides the dialog and runs
 * okayAction. Hide removes that handler so repeated Shows do not stack callbacks.
 */
using System;

using UnityEngine;

namespace Login
{
	public class EmailRewardDialog : MonoBehaviour
	{
		public UILabel Reward1Day;
		public UILabel Reward3Day;
		public UIPanel Panel;
		public UIButton Submit;

		public void Show(string reward, Action okayAction)
		{
            // A null or unmatched reward still shows the dialog, with neither label switched on by
            // this call.
            if (reward != null)
            {
                if (reward == UserFlags.email_rewarded)
                {
                    this.Reward1Day.enabled = true;
                    this.Reward1Day.gameObject.SetActive(true);
                }
                else if (reward == UserFlags.friend_reward_ro3)
                {
                    this.Reward3Day.enabled = true;
                    this.Reward3Day.gameObject.SetActive(true);
                }
            }
            this.Show();

			this.Submit.onClick.Add(new EventDelegate(() =>
			{
				this.Hide();
				okayAction();

			}));
		}

		private void Show()
		{
			this.Panel.enabled = true;
			this.Panel.gameObject.SetActive (true);

			this.enabled = true;
			this.gameObject.SetActive (true);
		}

		private void Hide()
		{
			this.Panel.enabled = false;
			this.Panel.gameObject.SetActive (false);

			this.enabled = false;
			this.gameObject.SetActive (false);

			this.Submit.onClick.Clear ();
		}
	}
}
