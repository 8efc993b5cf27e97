/*
 * List presenter for clan members with no minimum row count and pages of 100. After each
 * item-count adjustment it counts Accepted members and toggles the view's under-ten notice. It
 * also re-bubbles button clicks from its own rows with the row index attached.
 */
using Robocraft.GUI;

internal sealed class ClanPlayersListController : ExpandableListPresenter<ClanMemberSortingData>
{
	public override int GetMinItemCount()
	{
		return 0;
	}

	public override int GetPageSize()
	{
		return 100;
	}

	protected override void AdjustItemCount()
	{
		base.AdjustItemCount();
		// Only Accepted members count: 9 accepted passes true to ShowLessThanTenMembers and 10
		// passes false, whatever pending entries exist.
		int memberCount = 0;
		for (int i = 0; i < GetTarget().GetCount(0); i++)
		{
			ClanMemberEntry member = GetTarget().GetData<ClanMemberSortingData>(i, 0).Member;
			if (member.GetStatus() == ItemState2.Accepted)
			{
				memberCount++;
			}
		}
		if (memberCount < 10)
		{
			(listView as ClanPlayersListComponentView).ShowLessThanTenMembers(true);
		}
		else
		{
			(listView as ClanPlayersListComponentView).ShowLessThanTenMembers(false);
		}
	}

	public override void HandleMessage(GenericComponentMessage message)
	{
		if (message.Message == MessageType.ButtonWithinListClicked && message.Originator != StringLookup.Lookup(1458706205))
		{
			GenericListEntryData.GenericListEntryPayload payload = message.Data.UnpackData<GenericListEntryData.GenericListEntryPayload>();
			// Clicks from other lists' rows fall through to the base handler. For this list's own
			// rows the message is consumed so it is not handled twice, and a new message carrying
			// the row index, name and original originator is sent upward.
			if (listView.IsThisGameObjectOneOfMine(payload.view))
			{
				int index = listView.GetIndexOfGameObjectInList(payload.view);
				message.Consume();
				(GetView() as GenericComponentViewBase).BubbleMessageUp(new GenericComponentMessage(MessageType.ButtonWithinListClicked, string.Empty, GetName(),
					new GenericListEntryData(payload.view, index, payload.name, message.Originator)));
				return;
			}
		}
		base.HandleMessage(message);
	}
}
