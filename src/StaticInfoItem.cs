/// <summary>
/// Chat message type that passes all its arguments unchanged to ChatMessageBase and always reports
/// itself as not valid.
/// </summary>
internal sealed class StaticInfoItem : ChatMessageBase {
    public StaticInfoItem(string text, bool isLocal, bool isPrivate, bool isSystem, string sender, bool isHighlighted, string channelName, ChannelType channelType) : base(text, isLocal, isPrivate, isSystem, sender, isHighlighted, channelName, channelType) {
    }
    public override bool IsValid() {
        return false;
    }
}
