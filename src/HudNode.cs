/*
 * Svelto ECS node grouping an entity's crosshair, god-ray holder, tracking and sensor components.
 */
using Svelto.ECS;
using UnityEngine;
internal sealed class HudNode : NodeWithID
{
    public CrosshairComponent WeaponSwitcher;
    public IGodRayHolder Vehicle;
    public TrackingComponent CharacterControl;
    public SensorComponent Tools;
}
