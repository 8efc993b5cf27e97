/*
 * Fills the header and info labels, then activates the dialog; Hide deactivates it again.
 */
using UnityEngine;

namespace Mothership
{
	class RecyclerInfoDialog : MonoBehaviour
	{
		public UILabel headerLabel;
		public UILabel infoLabel;
		public GameObject okButton;

		public void Show(string headerText, string infoText)
		{
			headerLabel.text = headerText;
			infoLabel.text = infoText;
			
			gameObject.SetActive(true);
		}

		public void Hide()
		{
			gameObject.SetActive(false);
		}
	}
}
