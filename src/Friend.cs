/// <summary>
/// A player on the friend list, as the social server last reported them: the state of the
/// friend invite between the two, whether they are online, their clan and their flag count.
/// </summary>
internal sealed class Friend
{
	private FlagCountMessage flagCount;

	public Friend(string name, FriendInviteStatus inviteStatus)
	{
		Name = name;
		InviteStatus = inviteStatus;
	}

	public string Name { get; private set; }

	public FriendInviteStatus InviteStatus { get; set; }

	public bool IsOnline { get; set; }

	public string ClanName { get; set; }

	public void SetFlagCount(FlagCountMessage count)
	{
		flagCount = count;
	}

	public void aslh(FlagCountMessage count)
	{
		SetFlagCount(count);
	}
}
