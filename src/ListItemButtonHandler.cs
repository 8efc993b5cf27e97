/*
 * Presents server endpoints in an expandable list with no minimum item count and pages of 100
 * rows, and handles clicks on buttons inside its own rows.
 */
using Robocraft.GUI;

internal sealed class ListItemButtonHandler : ExpandableListPresenter<ServerEndpoint>
{
    public override int GetMinItemCount()
    {
        return 0;
    }

    public override int GetPageSize()
    {
        return 100;
    }

    public override void HandleMessage(GenericComponentMessage message)
    {
        // Other message types go to the base presenter unchanged.
        if (message.Message != MessageType.ButtonWithinListClicked)
        {
            base.HandleMessage(message);
            return;
        }
        GenericComponentData.DataPayload payload = message.Data.UnpackData<GenericComponentData.DataPayload>();
        if (this.listView.IsThisGameObjectOneOfMine(payload.View))
        {
            // Clicks from rows of another list fall through without being consumed.
            message.Consume();
            int indexOfGameObjectInList = this.listView.GetIndexOfGameObjectInList(payload.View);
            // Header detection uses the row index together with the current page and the page
            // size; clicks on other rows are re-sent upward under this component's name.
            if (this.IsHeaderRow(indexOfGameObjectInList, this.pageIndex, this.GetPageSize()))
            {
                this.ToggleHeader(indexOfGameObjectInList);
            }
            else
            {
                (this.GetView() as GenericComponentViewBase).BubbleMessageUp(new GenericComponentMessage(MessageType.ButtonWithinListClicked, string.Empty, this.GetName(), new GenericComponentData(payload.Title, payload.Description, payload.Category, payload.View)));
            }
        }
    }
}
