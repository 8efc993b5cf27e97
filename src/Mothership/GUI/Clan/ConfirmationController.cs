using Robocraft.GUI;

namespace Mothership.GUI.Clan
{
	/// <summary>
	/// Controller of a clan confirmation dialog: a click on any of its buttons closes it.
	/// </summary>
	internal sealed class ConfirmationController
	{
		private ConfirmationDialogView _view;

		public void jco(ConfirmationDialogView view)
		{
			_view = view;
		}

		public void HandleMessage(object message)
		{
			GenericComponentMessage componentMessage = message as GenericComponentMessage;
			if (componentMessage != null && componentMessage.Message == MessageType.ButtonClicked)
			{
				_view.gameObject.SetActive(false);
			}
		}
	}
}
