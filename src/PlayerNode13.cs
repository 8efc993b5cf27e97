using Svelto.ECS;

/// <summary>
/// The AI paths of a player's team: the player they belong to and the nodes a bot starts from.
/// </summary>
internal sealed class PlayerNode13 : NodeWithID
{
	public PlayerInfo2 aiPathData;
}
