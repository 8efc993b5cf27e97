/*
 * Holds a level label and slider and shows or hides its whole GameObject; the injected controller
 * is ignored.
 */
using UnityEngine;

namespace Mothership.GUI
{
	public class PlayerLevelView : MonoBehaviour
	{
		public UILabel playerLevelLabel;
		public UISlider playerLevelSlider;

		internal void InjectController(MothershipStartup controller)
		{
		}

		public void Show()
		{
			gameObject.SetActive(true);
		}

		public void Hide()
		{
			gameObject.SetActive(false);
		}
	}
}
