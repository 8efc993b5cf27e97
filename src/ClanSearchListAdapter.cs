/*
 * Presents clan search results as one large page in a paged list, keeping the load-more button
 * after the last entry whenever the item count changes. It also turns button clicks inside its own
 * entries into messages that carry the entry's list index and sends them further up.
 */
using BackendCommon.Avatar;
using Robocraft.GUI;

internal sealed class ClanSearchListAdapter : PagedListPresenter<ClanInfo2>
{
	public override int GetMinItemCount()
	{
		return 0;
	}

	public override int GetPageSize()
	{
		return 1000;
	}

	/// <summary>
	/// The button is detached before the base resizes the list and is then put back at the bottom,
	/// so it stays after the newest entry.
	/// </summary>
	protected override void AdjustItemCount()
	{
		((this.listView as ClanSearchListComponentView)).DeParentLoadMoreButton();
		base.AdjustItemCount();
		((this.listView as ClanSearchListComponentView)).MoveButtonToBottomOfList();
	}

	/// <summary>
	/// A click is claimed only when it comes from one of this list's views; any other message goes
	/// to the base handler.
	/// </summary>
	public override void HandleMessage(GenericComponentMessage message)
	{
		MessageType messageType = message.Message;
		if (messageType == MessageType.ButtonWithinListClicked)
		{
			ListEntryData.ListEntryPayload payload = message.Data.UnpackData<ListEntryData.ListEntryPayload>();
			if (this.listView.IsThisGameObjectOneOfMine(payload.view))
			{
				int indexOfGameObjectInList = this.listView.GetIndexOfGameObjectInList(payload.view);
				message.Consume();
				((this.GetView() as GenericComponentViewBase)).BubbleMessageUp(new GenericComponentMessage(MessageType.ButtonWithinListClicked, string.Empty, this.GetName(), new ListEntryData(payload.view, indexOfGameObjectInList, payload.label)));
				return;
			}
		}
		base.HandleMessage(message);
	}
}
