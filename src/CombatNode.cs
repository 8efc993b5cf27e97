/*
 * Groups a WeaponConfig, an AmmoData, a VisualComponent2 and an AerofoilComponent under one entity
 * ID.
 */
using Svelto.ECS;

internal sealed class CombatNode : NodeWithID
{
    public WeaponConfig Team;
    public AmmoData Physics;
    public VisualComponent2 Visual;
    public AerofoilComponent Network;
}
