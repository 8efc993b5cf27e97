using UnityEngine;

namespace Mothership
{
	/// <summary>
	/// A robot slot of the garage: the robot's name, which can be edited, its thumbnail, and
	/// whether it is the selected one. A click on it asks the garage to select its robot.
	/// </summary>
	internal sealed class GarageSlot : MonoBehaviour
	{
		public SlotButtonBroadcaster buttonBroadcaster;

		public UIToggleButtonBroadcaster toggleButtonBroadcaster;

		public UIInput robotNameInput;

		public UILabel robotNameLabel;

		public UITexture thumbnail;

		public GameObject selectedHighlight;

		public void SetData(ItemData2 loadout, bool selected, int index)
		{
			gameObject.SetActive(true);
			robotNameLabel.text = loadout.Name;
			selectedHighlight.SetActive(selected);
			buttonBroadcaster.loadoutId = loadout.Id;
		}

		public void ShowThumbnail(Texture2D texture)
		{
			thumbnail.mainTexture = texture;
		}
	}
}
