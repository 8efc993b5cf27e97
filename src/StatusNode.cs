/*
 * Node pairing an IItemHolder and a DamageProfile component with an entity id.
 */
using Svelto.ECS;

sealed class StatusNode : NodeWithID
{
    public IItemHolder Pivot;
    public DamageProfile Pose;
}
