/*
 * Bundles nine component references for one module on top of NodeWithID. It has only public fields
 * and an empty constructor, so it carries no logic.
 */
using UnityEngine;
using Svelto.ECS;
using Simulation;
using Simulation.Hardware.Movement;
using Simulation.Hardware.Weapons;


internal sealed class ModuleNode : NodeWithID
{
    public HitEvents Movement;

    public WeaponConfig Shooting;

    public IItemHolder Renderer;

    public OwnershipData Collider;

    public VisualComponent Health;

    public VisibilityData Owner;

    public InventoryData3 Inventory;

    public InventoryComponent Timer;

    public MovementData Stats;

    public ModuleNode()
    {

    }
}
