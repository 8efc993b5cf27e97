/// <summary>
/// Savable chat message that passes every argument to ChatMessageBase, is stored under the chat
/// preferences file name, and always reports itself valid.
/// </summary>
internal sealed class PersistentRecord : ChatMessageBase, ISaveable
{
    public PersistentRecord(string name, bool optionA, bool optionB, bool optionC, string label, bool optionD, string details, ChannelType channel)
        : base(name, optionA, optionB, optionC, label, optionD, details, channel)
    {
    }

    public string GetKey()
    {
        return SaveFileNames.ChatPreferences;
    }

    public override bool IsValid()
    {
        return true;
    }
}
