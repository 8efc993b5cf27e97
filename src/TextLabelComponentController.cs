/// <summary>
/// GUI controller that writes strings into a generic text label view. The text comes either from a
/// SetData message or from its bound data source at the index set by SetDataIndex. It re-reads on
/// RefreshData, on progress reported for its own index, and on completion, and it passes every
/// message on to the base class afterwards.
/// </summary>
internal sealed class TextLabelComponentController : GuiComponentBase {
    private Robocraft.GUI.GenericTextLabelComponentView _view;
    private int _dataIndex;
    public override ComponentView GetView() {
        return _view;
    }
    public override void HandleMessage(Robocraft.GUI.GenericComponentMessage message) {
        switch (message.Message) {
        case Robocraft.GUI.MessageType.RefreshData:
            if (GetTarget() != null) {
                // Reads from the source when list 0 has items, or when the index is below -1 even
                // if the list is empty. Otherwise the label is cleared.
                if (GetTarget().GetCount(0) != 0 || _dataIndex < -1) {
                    string text = GetTarget().GetData<string>(_dataIndex, 0);
                    SetText(text);
                } else {
                    SetText(string.Empty);
                }
            }
            break;
        case Robocraft.GUI.MessageType.SetData:
            SetText(message.Data.UnpackData<string>());
            break;
        }
        // Runs after the label update, for every message type.
        base.HandleMessage(message);
    }
    private void SetText(string text) {
        _view.SetTextLabel(text);
    }
    public void SetDataIndex(int index) {
        _dataIndex = index;
    }
    public override void SetView(ComponentView view) {
        // A view of any other type leaves _view null.
        _view = (object)view as Robocraft.GUI.GenericTextLabelComponentView;
    }
    protected override void OnProgressChanged(int index, int progress) {
        // Progress for other indices is ignored. This path needs a bound target, because it calls
        // GetTarget() directly.
        if (index == _dataIndex) {
            SetText(GetTarget().GetData<string>(_dataIndex, 0));
        }
    }
    protected override void OnCompleted() {
        // Completion is handled as a progress event for the controller's own index, so the text is
        // re-read.
        OnProgressChanged(_dataIndex, 0);
    }
}
