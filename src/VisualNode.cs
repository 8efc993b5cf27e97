/*
 * Entity node grouping weapon ammo, timing, item, config, health and float-setting components.
 */
using Svelto.ECS;

internal sealed class VisualNode : NodeWithID
{
	public AmmoData Ammo;

	public IWeaponTiming Timing;

	public IItemHolder ItemHolder;

	public WeaponConfig Controller;

	public HealthData2 Health;

	public IFloatSetting Setting;
}
