/*
 * Entity node bundling capsule view data, weapon config and ammo data.
 */
using Svelto.ECS;

sealed class PitEntityNode : NodeWithID
{
    public CapsuleInfo ViewData;
    public WeaponConfig LogicData;
    public AmmoData ConfigData;
}
