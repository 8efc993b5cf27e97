/// <summary>
/// A chat message sent to the player alone; its key is its sender, whose private channel it
/// belongs to.
/// </summary>
internal sealed class DirectMessage : ChatMessageBase
{
    public DirectMessage(string text, bool isLocal, bool isPrivate, bool isSystem, string sender, bool isHighlighted, string channelName, ChannelType channelType)
        : base(text, isLocal, isPrivate, isSystem, sender, isHighlighted, channelName, channelType)
    {
    }

    public override bool IsValid()
    {
        return true;
    }
}
