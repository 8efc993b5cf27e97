/*
 * Abstract presenter base that filters incoming messages for one NotificationsBoxView and passes
 * them to virtual hooks for subclasses. SetNotificationsBox must run before any generic message is
 * handled or Broadcast is called, because both read the view.
 */
using Mothership.GUI.Social;
using RoboCraftCommon.MatchData;
using Robocraft.GUI;
using UnityEngine;

internal abstract class NotificationsBoxPresenter
{
	protected NotificationsBoxPresenter() {}

	public virtual void InitializeView(GameObject view) {}

	public void HandleMessage(object message)
	{
		if (message is GenericComponentMessage)
		{
			GenericComponentMessage genericComponentMessage = message as GenericComponentMessage;
			// A message is accepted when it targets this box by name, or when it has no target and
			// came from another component. This way the box skips its own untargeted broadcasts;
			// rejected messages are dropped silently.
			if (genericComponentMessage.Target == this.notificationsBox.Name || (string.IsNullOrEmpty(genericComponentMessage.Target) && genericComponentMessage.Originator != this.notificationsBox.Name))
			{
				this.HandleGenericMessage(genericComponentMessage);
			}
		}
		else
		{
			this.HandleOtherMessage(message);
		}
	}

	public virtual void HandleGenericMessage(GenericComponentMessage message) {}

	public virtual void HandleOtherMessage(object message) {}

	protected NotificationsBoxView notificationsBox;

	public virtual void SetNotificationsBox(NotificationsBoxView view)
	{
		this.notificationsBox = view;
	}

	protected void Broadcast(GenericComponentMessage message)
	{
		this.notificationsBox.BroadcastGenericMessage(message);
	}
}
