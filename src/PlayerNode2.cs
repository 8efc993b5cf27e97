/*
 * Groups six components under one entity ID so engines can fetch them together as a node.
 */
using Svelto.ECS;

internal sealed class PlayerNode2 : NodeWithID {
    public PositionComponent primaryView;
    public WeaponConfig secondaryView;
    public CapsuleInfo dataComponent;
    public IRangeSetting inputComponent;
    public WheelData2 stateComponent;
    public NetworkSyncComponent networkComponent;
}
