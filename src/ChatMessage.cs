/// <summary>
/// An information message shown in one chat channel only, in the info colour.
/// </summary>
internal sealed class ChatMessage : ResourceEntry, ChatFilterableMessage
{
    private readonly string channelName;
    private readonly ChannelType channelType;

    public ChatMessage(string text, string channelName, ChannelType channelType) : base(text, null)
    {
        this.channelName = channelName;
        this.channelType = channelType;
    }

    public override bool IsEnabled()
    {
        return false;
    }

    public override bool IsValid()
    {
        return false;
    }

    /// <summary>
    /// The name of the channel that the message belongs to.
    /// </summary>
    public string GetDescription()
    {
        return channelName;
    }

    public ChannelType GetChannelType()
    {
        return channelType;
    }

    public override string ToString()
    {
        System.Text.StringBuilder builder = new System.Text.StringBuilder();
        builder.Append(ChatColours.GetColourTag(ChatColours.ColourCode.Info));
        builder.Append(GetDisplayName());
        return builder.ToString();
    }
}
