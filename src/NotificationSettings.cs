/// <summary>
/// Every notification type is on unless the six-argument constructor sets otherwise.
/// </summary>
internal sealed class NotificationSettings
{
	public bool chatNotifications = true;
	public bool friendNotifications = true;
	public bool clanNotifications = true;
	public bool inviteNotifications = true;
	public bool matchNotifications = true;
	public bool soundNotifications = true;
	public NotificationSettings()
	{
	}
	public NotificationSettings(bool chat, bool friend, bool clan, bool invite, bool match, bool sound)
	{
		this.chatNotifications = chat;
		this.friendNotifications = friend;
		this.clanNotifications = clan;
		this.inviteNotifications = invite;
		this.matchNotifications = match;
		this.soundNotifications = sound;
	}
}
