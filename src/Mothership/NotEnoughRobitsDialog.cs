using UnityEngine;

namespace Mothership
{
	internal class NotEnoughRobitsDialog : MonoBehaviour
	{
		public UILabel costLabel; // shows the number of robits needed to fulfil the costs
		public GameObject okButton;

		/// <summary>
		/// The cost uses the same looked-up format as the money dialog. Showing the dialog
		/// activates this object.
		/// </summary>
		public void Show(long cost)
		{
			costLabel.text = string.Format(StringLookup.Lookup(1458720380), cost);
			gameObject.SetActive(true);
		}

		public void Hide()
		{
			gameObject.SetActive(false);
		}
	}
}
