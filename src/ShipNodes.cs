/*
 * Node that groups four component references under one node ID.
 */
using Svelto.ECS;

internal sealed class ShipNodes : NodeWithID
{
    public IEffectHandle Movement;

    public WeaponConfig Targeting;

    public IRangeSetting Ammunition;

    public IItemHolder Presentation;
}
