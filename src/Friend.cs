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

	/// <summary>
	/// The friend as the game's servers send it: name, invite status, online flag and clan name.
	/// </summary>
	public static byte[] Serialize(object customObject)
	{
		Friend friend = (Friend)customObject;
		using (System.IO.MemoryStream stream = new System.IO.MemoryStream())
		{
			using (System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream))
			{
				writer.Write(friend.Name ?? string.Empty);
				writer.Write((byte)friend.InviteStatus);
				writer.Write(friend.IsOnline);
				writer.Write(friend.ClanName ?? string.Empty);
				return stream.ToArray();
			}
		}
	}

	public static object Deserialize(byte[] data)
	{
		using (System.IO.BinaryReader reader = new System.IO.BinaryReader(new System.IO.MemoryStream(data)))
		{
			Friend friend = new Friend(reader.ReadString(), (FriendInviteStatus)reader.ReadByte());
			friend.IsOnline = reader.ReadBoolean();
			friend.ClanName = reader.ReadString();
			return friend;
		}
	}
}
