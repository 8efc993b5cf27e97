/// <summary>
/// Component of a player's robot that gives the weapon raycast, synchronised over the network,
/// whose aim point the robot's weapons aim at.
/// </summary>
internal interface NetworkSyncComponent
{
	WeaponRaycast GetAimData();
}
