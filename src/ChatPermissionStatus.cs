/// <summary>
/// The chat server's answer to whether a private message may be sent to a player.
/// </summary>
public enum ChatPermissionStatus
{
	Success,
	NotFound,
	Blocked
}
