using Svelto.ECS;

/// <summary>
/// Node of a machine that can teleport: its teleport settings, its rigidbody, its roster data and
/// whose machine it is.
/// </summary>
internal sealed class PlayerProfileNode : NodeWithID
{
	public ArenaSettings Badge;
	public MovementData2 Rank;
	public PlayerRoster Avatar;
	public WeaponConfig Identity;
}
