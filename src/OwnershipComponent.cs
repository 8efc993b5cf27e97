/// <summary>
/// Component of a block's owner as the nodes read it: whose block it is (the weapon config's
/// owner queries) and its force point.
/// </summary>
internal interface OwnershipComponent : WeaponConfig, IForcePointComponent
{
}
