/*
 * Node grouping one weapon entity's configuration, animation, aim, ammo, aerofoil, audio, effects
 * and recoil parts.
 */
using Svelto.ECS;

internal sealed class WeaponNode4 : NodeWithID
{
	public WeaponConfig Config;

	public AnimationData Animation;

	public IMaxSpeedSettings Aim;

	public AmmoData Ammo;

	public AerofoilComponent Aerofoil;

	public AudioComponent3 Audio;

	public EffectsComponent Effects;

	public RecoilComponent Recoil;
}
