/*
 * Groups a fire source and a clan model under one entity id.
 */
using Svelto.ECS;

internal sealed class ActivatorNode : NodeWithID
{
    public FireSource activatorData;

    public ClanModel activatorState;
}
