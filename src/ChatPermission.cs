/// <summary>
/// The chat server's answer to whether a private message may be sent to a player, with the player's
/// name as the server knows it when it may.
/// </summary>
internal sealed class ChatPermission
{
    private readonly string userName;
    private readonly ChatPermissionStatus status;

    public ChatPermission(string userName, ChatPermissionStatus status)
    {
        this.userName = userName;
        this.status = status;
    }

    public string GetUserName()
    {
        return userName;
    }

    public ChatPermissionStatus GetStatus()
    {
        return status;
    }
}
