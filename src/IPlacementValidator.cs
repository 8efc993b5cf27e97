using UnityEngine;

/// <summary>
/// Checks a cube placement against the placements that are expected, and says why one is not.
/// </summary>
internal interface IPlacementValidator
{
	bool IsExpectedPlacement(Vector3 position, Quaternion rotation, CubeTypeID cubeType);
	InvalidPlacementType GetPlacementError(Vector3 position, Quaternion rotation, CubeTypeID cubeType);
}
