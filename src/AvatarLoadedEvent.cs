using UnityEngine;

/// <summary>
/// An avatar texture that has finished loading: whose avatar it is, by kind and name.
/// </summary>
internal struct AvatarLoadedEvent
{
	public readonly ClanAction avatarType;
	public readonly string avatarName;
	public readonly Texture2D texture;

	public AvatarLoadedEvent(ClanAction avatarType, string avatarName, Texture2D texture)
	{
		this.avatarType = avatarType;
		this.avatarName = avatarName;
		this.texture = texture;
	}
}
