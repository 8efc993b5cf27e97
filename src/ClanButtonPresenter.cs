/*
 * Toggles one ButtonView on Enable and Disable messages whose target equals the button's object
 * name; SetButton must run before any message arrives, and other messages or targets are ignored.
 */
using Mothership.GUI.Clan;
using Robocraft.GUI;

internal sealed class ClanButtonPresenter
{
	private ButtonView button;

	public ClanButtonPresenter()
	{
	}

	public void SetButton(ButtonView view)
	{
		this.button = view;
	}

	public void OnComponentMessage(GenericComponentMessage message)
	{
		if (message.Message == MessageType.Disable && message.Target == ((UnityEngine.Object)this.button).name)
		{
			this.button.SetButtonActive(false);
			return;
		}
		if (message.Message == MessageType.Enable && message.Target == ((UnityEngine.Object)this.button).name)
		{
			this.button.SetButtonActive(true);
		}
	}
}
