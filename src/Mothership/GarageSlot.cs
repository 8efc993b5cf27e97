using Svelto.SignalChain;
using UnityEngine;

namespace Mothership
{
	/// <summary>
	/// A robot slot of the garage: the robot's name, which can be edited, its thumbnail, and
	/// whether it is the selected one. A click on it asks the garage to select its robot; a name
	/// submitted in its field goes to the garage as the robot's new name.
	/// </summary>
	internal sealed class GarageSlot : MonoBehaviour
	{
		public SlotButtonBroadcaster buttonBroadcaster;

		public UIToggleButtonBroadcaster toggleButtonBroadcaster;

		public UIInput robotNameInput;

		public UILabel robotNameLabel;

		public UITexture thumbnail;

		public GameObject selectedHighlight;

		private void Awake()
		{
			EventDelegate.Add(robotNameInput.onSubmit, () => new SignalChain(buttonBroadcaster.listener).Send(robotNameInput.value));
		}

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
