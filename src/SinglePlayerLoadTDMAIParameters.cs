/// <summary>
/// What the single-player team deathmatch against the AI needs of the local player: the avatar
/// (a custom one or a preset by id) and the clan.
/// </summary>
internal struct SinglePlayerLoadTDMAIParameters
{
	public int avatarID;
	public bool useCustomAvatar;
	public string localUserClan;
}
