using UnityEngine;

/// <summary>
/// An EMP locator that another player placed: its level and where it stands.
/// </summary>
public struct RemoteLocatorData
{
	public int level;

	public Vector3 position;

	public RemoteLocatorData(int level, Vector3 position)
	{
		this.level = level;
		this.position = position;
	}

	/// <summary>
	/// Overwrites both fields in place so an existing instance can be reused.
	/// </summary>
	public void SetValues(int level, Vector3 position)
	{
		this.level = level;
		this.position = position;
	}
}
