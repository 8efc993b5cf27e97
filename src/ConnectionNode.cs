/*
 * Entity node pairing an item holder with a weapon configuration, identified by ID.
 */
using Svelto.ECS;

internal sealed class ConnectionNode : NodeWithID
{
    public IItemHolder ItemHolder;

    public WeaponConfig WeaponConfig;
}
