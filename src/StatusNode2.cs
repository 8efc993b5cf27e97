/*
 * Groups three components under one entity ID as a node.
 */
using Svelto.ECS;

internal sealed class StatusNode2 : NodeWithID {
    public BodyData localData;
    public MovementData2 roomData;
    public SyncedStateBase statusData;
}
