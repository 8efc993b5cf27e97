/*
 * Groups fourteen public component references under one Svelto ECS node with an ID; it has no
 * methods, so its fields are set only from outside.
 */
using UnityEngine;

internal sealed class PlayerNode4 : Svelto.ECS.NodeWithID
{
	public IGameObjectSource identity;

	public CameraDataNode movement;

	public HitEvents physics;

	public MachineEvents weapons;

	public WeaponConfig input;

	public PositionComponent network;

	public VisibilityData render;

	public OwnershipData audio;

	public InventoryData3 inventory;

	public MovementData stats;

	public IExtendedLoopAudioHolder damage;

	public IRetractedLoopAudio targeting;

	public IItemHolder effects;

	public ITeslaBladesHost timer;
}
