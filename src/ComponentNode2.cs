/*
 * Node holding seven public component fields for one entity, identified by the id inherited from
 * NodeWithID.
 */
using Svelto.ECS;

sealed class ComponentNode2 : NodeWithID
{
    public WeaponConfig Body;
    public EngineData Engine;
    public CapsuleInfo Wheel;
    public IAimController Input;
    public IRangeSetting Controller;
    public AmmoData Sensor;
    public CameraDataNode Renderer;
}
