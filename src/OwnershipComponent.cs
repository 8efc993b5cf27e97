/// <summary>
/// Component of a movement part as the thruster nodes read it: its force point and the kind of
/// movement part it is (whose part it is stands in the node's own owner field).
/// </summary>
internal interface OwnershipComponent : IForcePointComponent
{
	ControlKind type { get; }
}
