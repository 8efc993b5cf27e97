/*
 * Confirmation dialog for forging that shows and hides by toggling its GameObject and shows the
 * cube count and Robits total with group separators.
 */
using UnityEngine;

namespace Mothership.Forge {
	internal sealed class ConfirmForgeItemsDialog : MonoBehaviour
    {
		public UILabel numCubesLabel;
		public UILabel totalRobitsCostLabel;

		void Start() {}

		public void Show() {
			gameObject.SetActive(true);
		}

		public void Hide() {
			gameObject.SetActive(false);
		}

		/// <summary>
		/// "n0" means group separators and no decimals, so 12345 shows as "12,345" in the current
		/// culture.
		/// </summary>
		public void UpdateLabels(uint _cartTotal, long _robitsTotal) {
			numCubesLabel.text = _cartTotal.ToString("n0");
			totalRobitsCostLabel.text = _robitsTotal.ToString("n0");
		}
	}
}
