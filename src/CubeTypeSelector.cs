/*
 * Stores the chosen cube type in the base class's selectedCubeType field, with no further checks.
 */
using UnityEngine;

internal sealed class CubeTypeSelector : CubeTypeSelectorBase
{
	protected override void SetCubeType(CubeTypeID cubeTypeId)
	{
		selectedCubeType = cubeTypeId;
	}
}
