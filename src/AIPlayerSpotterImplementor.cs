using UnityEngine;

/// <summary>
/// Spotting of an AI bot: it spots from its machine's position, with the same ranges as a player.
/// </summary>
internal sealed class AIPlayerSpotterImplementor : MonoBehaviour, ActorBase
{
	public float range = 216f;
	public float innerRange = 0f;

	public Vector3 spotPositionWorld
	{
		get { return transform.position; }
	}

	public float spotRange
	{
		get { return range; }
	}

	public float innerSpotRange
	{
		get { return innerRange; }
	}
}
