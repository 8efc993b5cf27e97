/*
 * Holds one ClanType for generic GUI components: PackData stores only ClanType values and ignores
 * others, and UnpackData returns it for ClanType, default(T) otherwise.
 */
using Robocraft.GUI;
using SocialServiceLayer;
using System;

internal sealed class ClanTypeDataContainer : IGenericComponentDataContainer
{
	public ClanTypeDataContainer(ClanType clanType)
	{
		this.PackData<ClanType>(clanType);
	}

	public void PackData<T>(T data)
	{
		if (typeof(T) == typeof(ClanType))
		{
			this.clanType = (ClanType)((object)data);
		}
	}

	public T UnpackData<T>()
	{
		if (typeof(T) == typeof(ClanType))
		{
			return (T)((object)Convert.ChangeType(this.clanType, typeof(T)));
		}
		return default(T);
	}

	private ClanType clanType;
}
