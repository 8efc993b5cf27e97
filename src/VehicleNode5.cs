/*
 * An entity node that groups holder, body and effect handles under an ID.
 */
using Svelto.ECS;

internal sealed class VehicleNode5 : NodeWithID
{
    public IItemHolder renderer;

    public IBodyHandle body;

    public IEffectHandle effects;
}
