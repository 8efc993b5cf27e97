/*
 * ECS node that gathers fourteen component references for one entity, covering turret mount and
 * limits, aim, weapon, camera, aerofoil, ammo and movement data.
 */
using Svelto.ECS;

internal sealed class EntityNodeSet : NodeWithID
{
	public EntityNodeSet()
	{
	}

	public PositionComponent Slot01;

	public ITurretMountHolder Slot02;

	public TurretLimits Slot03;

	public MountTransforms Slot04;

	public ITurretMotorSpeed Slot05;

	public IAimController Slot06;

	public IWeaponSlot Slot07;

	public CameraDataNode Slot08;

	public IRangeSetting Slot09;

	public IItemHolder Slot10;

	public WeaponConfig Slot11;

	public AerofoilComponent Slot12;

	public AmmoData Slot13;

	public MovementData2 Slot14;
}
