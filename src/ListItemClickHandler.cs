/*
 * Handles clicks on buttons inside a friends list. A click on one of its own header rows toggles
 * that header, and a click on any other of its rows is sent upward again, carrying the row's
 * index. Messages of other types go to the base presenter.
 */
#region Using Directives

using Robocraft.GUI;

#endregion

sealed class ListItemClickHandler : ExpandableListPresenter<FriendEntry>
{
    public override void HandleMessage(GenericComponentMessage message)
    {
        if (message.Message == MessageType.ButtonWithinListClicked) {
            var payload = message.Data.UnpackData<FriendListEntryData.FriendListEntryPayload>();

            if (listView.IsThisGameObjectOneOfMine(payload.View)) {
                // The message is consumed only when the clicked view belongs to this list, so
                // clicks from other lists pass through.
                message.Consume();

                var itemIndex = listView.GetIndexOfGameObjectInList(payload.View);

                if (IsHeaderRow(itemIndex, pageIndex, GetPageSize())) {
                    ToggleHeader(itemIndex);
                }
                else {
                    (GetView() as GenericComponentViewBase).BubbleMessageUp(
                        new GenericComponentMessage(
                            MessageType.ButtonWithinListClicked,
                            string.Empty,
                            GetName(),
                            new FriendListEntryData(payload.View, itemIndex, payload.FriendInfo, payload.Text)));
                }
            }
        }
        else {
            base.HandleMessage(message);
        }
    }

    public override int GetPageSize()
    {
        return 210;
    }

    public override int GetMinItemCount()
    {
        return 0;
    }
}
