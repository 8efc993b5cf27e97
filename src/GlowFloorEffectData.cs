using UnityEngine;

/// <summary>
/// Where to play the floor glow of an EMP that went off: the locator's id and the point below
/// it.
/// </summary>
internal sealed class GlowFloorEffectData
{
	public int locatorId;

	public Vector3 position;

	public GlowFloorEffectData(int locatorId, Vector3 position)
	{
		SetValues(locatorId, position);
	}

	public void SetValues(int locatorId, Vector3 position)
	{
		this.locatorId = locatorId;
		this.position = position;
	}
}
