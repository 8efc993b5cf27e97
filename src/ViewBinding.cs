/// <summary>
/// Resource entry that also stores a message and channel type, passing key and value to the base.
/// It reports itself as neither enabled nor valid, and its description is the channel type's name
/// from ToString.
/// </summary>
sealed class ViewBinding : ResourceEntry, ChatFilterableMessage
{
    private ChannelType channelType;

    public readonly string message;

    public ViewBinding(string key, string message, string value, ChannelType channelType) : base(key, value)
    {
        this.message = message;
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
    /// The name of the channel that the entry belongs to.
    /// </summary>
    public string GetDescription()
    {
        return channelType.ToString();
    }

    public ChannelType GetChannelType()
    {
        return channelType;
    }
}
