/// <summary>
/// Updates a chat channel tag label, but only for payloads of kind ChannelPlayerCountUpdate. When
/// the payload carries a channel, the label shows its name wrapped between two looked-up strings
/// and takes the colour of its channel type; otherwise the text is emptied and the None colour is
/// used. SetView must be called before UpdateLabel.
/// </summary>
internal sealed class ChatChannelTagPresenter
{
    private ChatChannelTagView view;

    public ChatChannelTagPresenter()
    {
    }

    internal void SetView(ChatChannelTagView tagView)
    {
        this.view = tagView;
    }

    private ChatChannelTagView GetView()
    {
        return this.view;
    }

    public void UpdateLabel(Payload payload)
    {
        bool flag = payload.GetKind() == Payload.ChatEventType.ChannelPlayerCountUpdate;
        if (flag)
        {
            ChatChannel channel = payload.AsBks();
            bool flag2 = channel != null;
            if (flag2)
            {
                this.GetView().label.text = this.FormatLabel(channel.Name());
                this.GetView().label.color = ChatColours.GetColour(channel.GetChannelType());
            }
            else
            {
                this.GetView().label.text = string.Empty;
                this.GetView().label.color = ChatColours.GetColour(ChannelType.None);
            }
        }
    }

    private string FormatLabel(string text)
    {
        return StringLookup.Lookup(1458746035) + text + StringLookup.Lookup(1458746027);
    }
}
