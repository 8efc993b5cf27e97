/*
 * Plain holder for a clan's name, tag, type and emblem bytes, filled by the constructor but with
 * public writable fields.
 */
using SocialServiceLayer;

internal sealed class ClanData
{
	public string Name;
	public string Tag;
	public ClanType Type;
	public byte[] Emblem;

	public ClanData (string name, string tag, ClanType type, byte[] emblem)
	{
		this.Name = name;
		this.Tag = tag;
		this.Type = type;
		this.Emblem = emblem;
	}
}
