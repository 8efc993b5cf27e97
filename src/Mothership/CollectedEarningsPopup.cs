using UnityEngine;

namespace Mothership
{
	/// <summary>
	/// A popup that is shown when a user has decided to manually
	/// collect their passive earnings for the crates.
	/// </summary>
	class CollectedEarningsPopup : MonoBehaviour
	{
		/// <summary>
		/// The label displaying the number of crates purchased.
		/// </summary>
		public UILabel buyCountLabel;

		/// <summary>
		/// The label displaying the total earnings.
		/// </summary>
		public UILabel earningsLabel;

		/// <summary>
		/// Show our collected earnings popup dialog with the given paramaters.
		/// </summary>
		/// <param name="buyCount">The total number of items purchased.</param>
		/// <param name="earnings">The total earnings.</param>
		public void Show(int buyCount, int earnings)
		{
			// N0 groups digits with no decimals in the current culture, e.g. 12345 shows as
			// "12,345" in en-US.
			buyCountLabel.text = buyCount.ToString("N0");
			earningsLabel.text = earnings.ToString("N0");
			// Labels are filled before activation, so the popup never appears with stale values.
			gameObject.SetActive(true);
		}

		/// <summary>
		/// Hide our popup.
		/// </summary>
		public void Hide()
		{
			gameObject.SetActive(false);
		}
	}
}
