/*
 * Entity node holding one IHeatSource component for engines to read.
 */
using Svelto.ECS;

internal sealed class EngineNode2 : NodeWithID
{
    public IHeatSource HeatSource;
}
