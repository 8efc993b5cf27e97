/*
 * Records a spawn point: its id, position and rotation are set once in the constructor through
 * private setters and only read after that. Vector3 and Quaternion are value types, so the getters
 * return copies, and callers cannot use them to change the stored values.
 */
using System.Diagnostics;
using UnityEngine;

internal sealed class SpawnData
{
	public SpawnData(int spawnId, Vector3 position, Quaternion rotation)
	{
		this.SetPosition(position);
		this.SetRotation(rotation);
		this.SetSpawnId(spawnId);
	}

	public int GetSpawnId() { return this.m_SpawnLocationIndex; }

	void SetSpawnId(int value) { this.m_SpawnLocationIndex = value; }

	public Vector3 GetPosition() { return this.m_Position; }

	void SetPosition(Vector3 value) { this.m_Position = value; }

	public Quaternion GetRotation() { return this.m_Rotation; }

	void SetRotation(Quaternion value) { this.m_Rotation = value; }

	[DebuggerBrowsable(DebuggerBrowsableState.Never)] int m_SpawnLocationIndex;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] Vector3 m_Position;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] Quaternion m_Rotation;
}
