/*
 * Bundles chunk mesh, arena, movement, weapon and roster data into one entity node.
 */
using Svelto.ECS;

internal sealed class EntityNode6 : NodeWithID
{
    public ChunkMesh machineData;
    public ArenaSettings viewData;
    public MovementData2 movementData;
    public WeaponConfig stateData;
    public PlayerRoster configData;
}
