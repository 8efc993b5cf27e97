/*
 * Supplies a spot origin at the main camera's current position, with a fixed range of 216 and an
 * inner range of 0.
 */
using UnityEngine;

internal sealed class SpotInfo : ActorBase, ISpotProvider
{
	public Vector3 spotPositionWorld
	{
		get
		{
			return this.GetCamera().transform.position;
		}
	}

	public float spotRange
	{
		get
		{
			return 216f;
		}
	}

	[System.Runtime.CompilerServices.SpecialName]
	public Camera GetCamera()
	{
		return Camera.main;
	}

	public float innerSpotRange
	{
		get
		{
			return 0f;
		}
	}
}
