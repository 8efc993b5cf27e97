/// <summary>
/// Told of each chat message that a message history records, with the history as sender.
/// </summary>
internal interface IChatListener
{
    void OnMessageReceived(ResourceEntry message, object sender);
}
