using System;
using Mothership;

/// <summary>
/// A rule on where the ghost cube may be placed. The base accepts every placement; a rule that
/// refuses one tells the invalid-placement observable why. It keeps the enter and exit listeners
/// of its observers; nothing raises them yet.
/// </summary>
internal abstract class PlacementRuleBase : PlacementObserverBinding
{
	protected readonly InvalidPlacementObservable invalidPlacementObservable;
	private Action enterListeners = delegate { };
	private Action exitListeners = delegate { };

	protected PlacementRuleBase(InvalidPlacementObservable observable)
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

	public void SubscribeEnter(Action listener) { enterListeners += listener; }

	public void UnsubscribeEnter(Action listener) { enterListeners -= listener; }

	public void SubscribeExit(Action listener) { exitListeners += listener; }

	public void UnsubscribeExit(Action listener) { exitListeners -= listener; }

	public bool IsGhost(GhostCube cube) { return IsValidPlacement(cube); }

	/// <summary>
	/// The rule holds for every cube type.
	/// </summary>
	public bool IsCubeType(CubeTypeID cubeType) { return true; }

	public bool CanAttach(GhostCube cube) { return TryExecutePlacement(cube); }
}
