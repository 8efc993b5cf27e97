/// <summary>
/// Friends presenter that rechecks a friend's status when that friend's request is accepted.
/// </summary>
internal sealed class MessageHandler : FriendsPresenterBase
{
	protected override void OnFriendAccepted(string friendName)
	{
		this.CheckFriendStatus(friendName);
	}
}
