/*
 * Exposes the three tag prefabs and the minimum HUD distance set on this component through the
 * RailStateData getters, which return the serialized fields unchanged.
 */
using UnityEngine;

/// <summary>
/// The marker settings, set on their prefab.
/// </summary>
internal sealed class RailStateGraphicsData : MonoBehaviour, RailStateData
{
	public GameObject localPlayerTag;
	public GameObject teammateTag;
	public GameObject opponentTag;
	public float minHudDistance;

	public GameObject GetLocalPlayerTag()
	{
		return localPlayerTag;
	}

	public GameObject GetTeammateTag()
	{
		return teammateTag;
	}

	public GameObject GetOpponentTag()
	{
		return opponentTag;
	}

	public float GetMinHudDistance()
	{
		return minHudDistance;
	}
}
