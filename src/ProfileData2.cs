using System;
using ExitGames.Client.Photon;

/// <summary>
/// Charge settings that the server sends as a hashtable: hoe is the fraction of the maximum charge
/// refilled each second, and hog gives the maximum charge for a robot's rating.
/// </summary>
internal sealed class ProfileData2
{
	public readonly float hoe;

	private readonly float chargePerRating;

	public ProfileData2(Hashtable data)
	{
		hoe = Convert.ToSingle(data["rechargeRate"]);
		chargePerRating = Convert.ToSingle(data["chargePerRating"]);
	}

	public float hog(uint rating)
	{
		return chargePerRating * rating;
	}
}
