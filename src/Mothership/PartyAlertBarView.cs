using UnityEngine;

namespace Mothership
{
	/// <summary>
	/// The bar that tells the party's state: red for what stops it, green for what it is ready
	/// for, each with its text.
	/// </summary>
	internal sealed class PartyAlertBarView : MonoBehaviour
	{
		public UILabel label;

		public GameObject redBar;

		public GameObject greenBar;

		public void SetStateRed(string text)
		{
			Show(text, true);
		}

		public void SetStateGreen(string text)
		{
			Show(text, false);
		}

		public void Hide()
		{
			gameObject.SetActive(false);
		}

		private void Show(string text, bool red)
		{
			label.text = text;
			redBar.SetActive(red);
			greenBar.SetActive(!red);
			gameObject.SetActive(true);
		}
	}
}
