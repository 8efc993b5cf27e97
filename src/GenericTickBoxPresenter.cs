/*
 * Presents a tick box. Messages from the component tree enable, disable or refresh the view; a
 * refresh reads a bool from the target at the key set by SetIndex. Tick changes travel back up as
 * set or cleared messages carrying this component's name.
 */
using Robocraft.GUI;

internal sealed class GenericTickBoxPresenter : GuiComponentBase
{
    GenericTickBoxComponentView _tickBoxView;

    int _brawlMapKey;

    public override ComponentView GetView()
    {
        return this._tickBoxView;
    }

    public override void HandleMessage(GenericComponentMessage message)
    {
        if (message.Message == MessageType.Disable)
            this._tickBoxView.DisableSelf();

        if (message.Message == MessageType.Enable)
            this._tickBoxView.EnableSelf();

        if (message.Message == MessageType.RefreshData && this.GetTarget() != null)
        {
            // With no entries at index 0, the box shows unticked instead of reading data.
            if (this.GetTarget().GetCount(0) != 0)
            {
                var previousState = this.GetTarget().GetData<bool>(this._brawlMapKey, 0);
                this._tickBoxView.SetTickBoxState(previousState);
            }
            else
                this._tickBoxView.SetTickBoxState(false);
        }

        // Every message, whether handled here or not, is still passed to the base class.
        base.HandleMessage(message);
    }

    internal void SetIndex(int key)
    {
        this._brawlMapKey = key;
    }

    public void BubbleTickState(bool state)
    {
        if (state)
            this._tickBoxView.BubbleMessageUp(new GenericComponentMessage(MessageType.TickBoxSet, string.Empty, this.GetName()));
        else
            this._tickBoxView.BubbleMessageUp(new GenericComponentMessage(MessageType.TickBoxCleared, string.Empty, this.GetName()));
    }

    public override void SetView(ComponentView view)
    {
        this._tickBoxView = view as GenericTickBoxComponentView;
    }
}
