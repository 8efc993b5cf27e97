using UnityEngine;

/// <summary>
/// Where a machine's weapons aim: the aim point that its controller, the network or the aim assist
/// feeds in, and the reach of the weapon that aims at it.
/// </summary>
public class WeaponRaycast : MonoBehaviour
{
	public Vector3 aimPoint;

	private float maxRange = float.MaxValue;

	/// <summary>
	/// The aim point, brought within the weapon's range of the machine.
	/// </summary>
	public Vector3 targetPoint
	{
		get { return transform.position + Vector3.ClampMagnitude(aimPoint - transform.position, maxRange); }
	}

	public void SetMaxRange(float range)
	{
		maxRange = range;
	}

	/// <summary>
	/// The direction from the machine to the aim point.
	/// </summary>
	public Vector3 GetHitFreeForward()
	{
		return (aimPoint - transform.position).normalized;
	}
}
