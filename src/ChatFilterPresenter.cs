/// <summary>
/// Drives a popup list that filters chat by tournament channel. HandleCommand reacts to chat events
/// by relabelling, enabling, disabling or rebuilding the popup, and RefreshSelection turns the
/// current popup entry back into an event dispatched through the view. SetView must be called
/// before any handler runs, since every one reads the view, and RebuildList does nothing until
/// SetSource has supplied data. Each entry carries its ChatChannel as item data, and a leading
/// entry with null data stands for no filter.
/// </summary>
internal sealed class ChatFilterPresenter {
    private ChatFilterView view;
    private BrawlInfo source;
    public ChatFilterPresenter() {
    }
    internal void SetView(ChatFilterView view) {
        this.view = view;
    }
    private ChatFilterView GetView() {
        return view;
    }
    public void SetSource(BrawlInfo info) {
        source = info;
    }

    public void HandleCommand(Payload payload) {
        switch (payload.GetKind()) {
        case Payload.ChatEventType.FILTERED_TOURNAMENT_EVENTS_CHANGE:
            // The payload's channel is shown with the same formatting the list entries use, so
            // private channels get the wrapped form.
            GetView().popupList.value = FormatChannelName(payload.AsBks());
            break;
        case Payload.ChatEventType.FILTERED_TOURNAMENT_EVENTS_SELECTED:
            GetView().popupList.value = Localization.Get(StringLookup.Lookup(1458745923), true);
            break;
        case Payload.ChatEventType.FILTERED_TOURNAMENT_EVENTS_REFRESH:
            RebuildList();
            break;
        case Payload.ChatEventType.FILTERED_TOURNAMENT_EVENTS_DISABLE:
            GetView().popupList.enabled = false;
            break;
        case Payload.ChatEventType.FILTERED_TOURNAMENT_EVENTS_ENABLE:
            GetView().popupList.enabled = true;
            break;
        }
    }

    internal void RefreshSelection() {
        object selected = GetView().popupList.data;
        // Null data means the leading unfiltered entry is chosen, so SELECTED is dispatched
        // instead of CHANGE.
        if (selected == null) {
            GetView().Dispatch(Payload.ChatEventType.FILTERED_TOURNAMENT_EVENTS_SELECTED, null);
        } else {
            ChatChannel channel = (ChatChannel)selected;
            GetView().Dispatch(Payload.ChatEventType.FILTERED_TOURNAMENT_EVENTS_CHANGE, channel);
        }
    }

    private void RebuildList() {
        // Without a source there is nothing to list, and the popup is left unchanged.
        if (source == null) {
            return;
        }
        // The selection is read before Clear so the label can be restored once the items are
        // rebuilt.
        object selected = GetView().popupList.data;
        GetView().popupList.Clear();
        // This first item has null data, which RefreshSelection relies on to recognise the
        // unfiltered choice.
        GetView().popupList.AddItem(StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458745923)), null);
        for (int i = 0; i < source.GetCount(0); i++) {
            ChatChannel channel = source.GetData<ChatChannel>(i, 0);
            GetView().popupList.AddItem(FormatChannelName(channel), channel);
        }
        // With no prior selection the label shows the first item's text; otherwise it shows the
        // raw channel key, without the private-channel formatting the items use.
        GetView().popupListLabel.text = selected == null ? GetView().popupList.items[0] : ((ChatChannel)selected).Key();
    }

    private static string FormatChannelName(ChatChannel channel) {
        string name;
        // Only private channels are passed through a format string, with the key as its one
        // argument.
        if (channel.GetChannelType() == ChannelType.Private) {
            name = string.Format(StringLookup.Lookup(1458746806), channel.Key());
        } else {
            name = channel.Key();
        }

        return name;
    }
}
