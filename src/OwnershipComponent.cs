/// <summary>
/// Component of a block's owner as the nodes read it: whose block it is (the weapon config's
/// owner queries), its force point, and the kind of movement part it is.
/// </summary>
internal interface OwnershipComponent : WeaponConfig, IForcePointComponent
{
	ControlKind type { get; }
}
