using UnityEngine;

/// <summary>
/// The look of the markers shown over robots: the tag prefabs for the local player, teammates and
/// opponents, and the distance under which the markers shrink.
/// </summary>
internal interface RailStateData
{
	GameObject GetLocalPlayerTag();
	GameObject GetTeammateTag();
	GameObject GetOpponentTag();
	float GetMinHudDistance();
}
