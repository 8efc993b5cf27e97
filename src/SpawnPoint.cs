/*
 * Read-only spawn location that pairs an id with a position and a forward direction, all set in
 * the constructor.
 */
using UnityEngine;

internal struct SpawnPoint
{
	public readonly int SpawnId;

	public readonly Vector3 Position;

	public readonly Vector3 Forward;

	public SpawnPoint(int spawnId, Vector3 position, Vector3 forward)
	{
		SpawnId = spawnId;
		Position = position;
		Forward = forward;
	}
}
