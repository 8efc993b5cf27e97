/*
 * Placement rule that accepts a ghost cube only where the injected validator expects that cube
 * type, position and rotation. On rejection it asks the validator for the error and dispatches it.
 */
using Svelto.IoC;
using Mothership;
using UnityEngine;

internal sealed class PlacementValidationRule : PlacementRuleBase
{
	[Inject]
	internal IPlacementValidator Validator { private get; set; }

	public PlacementValidationRule(InvalidPlacementObservable observable) : base(observable)
	{
	}

	public override bool IsValidPlacement(GhostCube ghostCube)
	{
		CubeTypeID currentCube = ghostCube.currentCube;
		Vector3 finalGridPos = ghostCube.finalGridPos.ToVector3();
		// The grid position is converted to Vector3 and passed with the final rotation. This check
		// dispatches nothing.
		if (Validator.IsExpectedPlacement(finalGridPos, ghostCube.GetFinalCubeRotation(), currentCube))
		{
			return true;
		}
		return false;
	}

	public override bool TryExecutePlacement(GhostCube ghostCube)
	{
		CubeTypeID currentCube = ghostCube.currentCube;
		Vector3 finalGridPos = ghostCube.finalGridPos.ToVector3();
		if (Validator.IsExpectedPlacement(finalGridPos, ghostCube.GetFinalCubeRotation(), currentCube))
		{
			// Accepted placements still go through the base rule, which decides the result.
			return base.TryExecutePlacement(ghostCube);
		}
		// The validator is queried again for the reason, which is passed by ref to observers
		// before false is returned.
		InvalidPlacementType invalidPlacementType = Validator.GetPlacementError(finalGridPos, ghostCube.GetFinalCubeRotation(), currentCube);
		invalidPlacementObservable.Dispatch(ref invalidPlacementType);
		return false;
	}
}
