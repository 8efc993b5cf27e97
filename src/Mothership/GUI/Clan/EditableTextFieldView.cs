using Svelto.SignalChain;
using UnityEngine;

namespace Mothership.GUI.Clan
{
	/// <summary>
	/// A text field of the clan screens. While it has focus, keyboard shortcuts and chat are off;
	/// when the clan screen closes, it lets go of the focus.
	/// </summary>
	internal sealed class EditableTextFieldView : MonoBehaviour, IChainListener
	{
		public UIInput textField;

		private ChatInputLock controller;

		public void InjectController(ChatInputLock inputLock)
		{
			controller = inputLock;
		}

		public void UnfocusTextField()
		{
			textField.isSelected = false;
		}

		public void Listen(object message)
		{
			controller.OnSocialMessage(message);
		}

		private void OnSelect(bool selected)
		{
			if (selected)
			{
				controller.DisableInput();
			}
			else
			{
				controller.RestoreInput();
			}
		}
	}
}
