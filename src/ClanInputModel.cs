using SocialServiceLayer;

/// <summary>
/// What the player typed in to create or change a clan: the clan's current name, its new name,
/// its description, its avatar and its type. A value left unset (null) is not changed. A clan's
/// creation data passes as the model of a clan that is given all of its values.
/// </summary>
internal sealed class ClanInputModel
{
	public string clanName;
	public string newClanName;
	public string description;
	public byte[] avatar;
	public ClanType? clanType;

	public void ien(string name) { clanName = name; }
	public void iep(string newName) { newClanName = newName; }
	public void iet(byte[] newAvatar) { avatar = newAvatar; }
	public void ier(ClanType? newType) { clanType = newType; }

	public static implicit operator ClanInputModel(ClanData data)
	{
		ClanInputModel model = new ClanInputModel();
		model.clanName = data.Name;
		model.newClanName = data.Name;
		model.description = data.Tag;
		model.avatar = data.Emblem;
		model.clanType = data.Type;
		return model;
	}
}
