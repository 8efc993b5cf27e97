using Mothership;

/// <summary>
/// A rule on where the ghost cube may be placed. The base accepts every placement; a rule that
/// refuses one tells the invalid-placement observable why.
/// </summary>
internal abstract class csa
{
	protected readonly InvalidPlacementObservable invalidPlacementObservable;

	protected csa(InvalidPlacementObservable observable)
	{
		invalidPlacementObservable = observable;
	}

	public virtual bool IsValidPlacement(GhostCube ghostCube)
	{
		return true;
	}

	public virtual bool TryExecutePlacement(GhostCube ghostCube)
	{
		return IsValidPlacement(ghostCube);
	}
}
