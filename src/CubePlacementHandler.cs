/*
 * Placement rule that receives an injected validator. Its placement check returns the base rule's
 * answer for the given position, rotation and cube type.
 */
using Svelto.IoC;
using UnityEngine;

internal sealed class CubePlacementHandler : CubePlacementRule
{
	public CubePlacementHandler()
	{
	}

	[Inject]
	internal IPlacementValidator Rules
	{
		private get
		{
			return this.rules;
		}
		set
		{
			this.rules = value;
		}
	}

	public override bool IsValidPlacement(Vector3 position, Quaternion rotation, CubeTypeID cubeType)
	{
		return base.IsValidPlacement(position, rotation, cubeType);
	}

	private IPlacementValidator rules;
}
