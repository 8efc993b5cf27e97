using System.IO;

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

	/// <summary>
	/// The wire form of a friend, registered with the game's client as its custom type 0: the name,
	/// the invite status, the online flag and the clan name.
	/// </summary>
	public static byte[] Serialize(object customObject)
	{
		Friend friend = (Friend)customObject;
		using (MemoryStream stream = new MemoryStream())
		using (BinaryWriter writer = new BinaryWriter(stream))
		{
			writer.Write(friend.Name);
			writer.Write((int)friend.InviteStatus);
			writer.Write(friend.IsOnline);
			writer.Write(friend.ClanName ?? string.Empty);
			writer.Flush();
			return stream.ToArray();
		}
	}

	public static object Deserialize(byte[] data)
	{
		using (BinaryReader reader = new BinaryReader(new MemoryStream(data)))
		{
			Friend friend = new Friend(reader.ReadString(), (FriendInviteStatus)reader.ReadInt32());
			friend.IsOnline = reader.ReadBoolean();
			friend.ClanName = reader.ReadString();
			return friend;
		}
	}
}
