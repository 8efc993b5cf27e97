/// <summary>
/// Component of a block's owner as the nodes read it: its force point, and the kind of movement
/// part it is (whose block it is is the weapon config's, which the same nodes hold beside it).
/// </summary>
internal interface OwnershipComponent : IForcePointComponent
{
	ControlKind type { get; }
}
