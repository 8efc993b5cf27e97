using Svelto.ECS;

/// <summary>
/// Node of a player's reload, which the chaingun's fire block reads by the player's id.
/// </summary>
internal sealed class PlayerReloadNode : NodeWithID
{
    public IReloadComponent Reload;
}
