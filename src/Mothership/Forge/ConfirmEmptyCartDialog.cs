/*
 * Shows or hides the empty-cart confirmation by toggling its own GameObject.
 */
using UnityEngine;

namespace Mothership.Forge {
	internal sealed class ConfirmEmptyCartDialog : MonoBehaviour {
		
		public void Show() {
			gameObject.SetActive(true);
		}

		public void Hide() {
			gameObject.SetActive(false);
		}
	}
}
