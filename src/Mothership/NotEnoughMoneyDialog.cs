/*
 * A dialog that fills its title, body and cost labels and then shows its GameObject; Hide turns
 * the GameObject off again.
 */
using UnityEngine;

namespace Mothership
{
	internal class NotEnoughMoneyDialog : MonoBehaviour
	{
		public UILabel costLabel;
		public GameObject okButton;
		public UILabel bodyLabel;
		public UILabel costTitleLabel;

		public void Show(string WIPcostTitle, string WIPbody, long cost)
		{
			costTitleLabel.text = WIPcostTitle;
			bodyLabel.text = WIPbody;
			// The cost is the only argument to a looked-up format string.
			costLabel.text = string.Format(StringLookup.Lookup(1458720380), cost);
			gameObject.SetActive(true);
		}

		public void Hide()
		{
			gameObject.SetActive(false);
		}
	}
}
