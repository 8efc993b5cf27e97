/*
 * Debug aid that records an expected centre-of-mass offset per rigidbody. On each tick and late
 * tick it compares each body's reported centre of mass with its position plus that offset rotated
 * by its rotation. When they differ it draws a line and logs the gap, and the two passes pass
 * different phase labels so each warning shows which pass produced it.
 */
using System.Collections.Generic;
using Svelto.Ticker.Legacy;
using UnityEngine;

internal sealed class CenterOfMassDebugger : ITickable, ILateTickable
{
	/// <summary>
	/// Incremented on every Tick and never reset here; it is static, so all instances share it.
	/// </summary>
	internal static int tickCounter;

	readonly Dictionary<Rigidbody, Vector3> _centerOffsets = new Dictionary<Rigidbody, Vector3>();

	public void SetCenterOffset(Rigidbody body, Vector3 offset)
	{
		_centerOffsets[body] = offset;
	}

	public Vector3 GetCenterOffset(Rigidbody body)
	{
		if (_centerOffsets.ContainsKey(body))
		{
			return _centerOffsets[body];
		}
		return Vector3.zero;
	}

	public void Tick(float deltaSec)
	{
		tickCounter++;
		foreach (KeyValuePair<Rigidbody, Vector3> entry in _centerOffsets)
		{
			DrawCenterOfMassDebug(entry.Key, StringLookup.Lookup(1458825360));
		}
	}

	public void LateTick(float deltaSec)
	{
		foreach (KeyValuePair<Rigidbody, Vector3> entry in _centerOffsets)
		{
			DrawCenterOfMassDebug(entry.Key, StringLookup.Lookup(1458825357));
		}
	}

	/// <summary>
	/// The body must have been registered through SetCenterOffset, because the offset is read by
	/// indexer. For a body at (0,0,0) with identity rotation and offset (0,1,0), the expected point
	/// is (0,1,0).
	/// </summary>
	public void DrawCenterOfMassDebug(Rigidbody body, string phase)
	{
		// Unity's null comparison also skips bodies whose objects have been destroyed.
		if (body != null)
		{
			Vector3 offset = _centerOffsets[body];
			if (body.centerOfMass != offset)
			{
				Vector3 rotatedOffset = body.transform.rotation * offset;
				Vector3 expectedCenter = body.position + rotatedOffset;
				Debug.DrawLine(body.centerOfMass, expectedCenter, Color.blue);
				Utility.Console.LogWarning(string.Format(StringLookup.Lookup(1458825466), phase, Vector3.Distance(body.centerOfMass, expectedCenter)));
			}
		}
	}
}
