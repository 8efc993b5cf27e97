using UnityEngine;

/// <summary>
/// Where an actor spots from, and how far it spots: targets beyond spotRange are not spotted,
/// and inside innerSpotRange they are spotted even when occluded.
/// </summary>
internal interface ActorBase
{
	Vector3 spotPositionWorld { get; }
	float spotRange { get; }
	float innerSpotRange { get; }
}
