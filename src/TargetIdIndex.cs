/*
 * Indexes target ids by target type and creates each type's set on the first add. Queries for a
 * type that was never added report no targets. Removing an id leaves its type's set in place, even
 * when the set is empty.
 */
using System;
using System.Collections.Generic;
using Simulation.Hardware.Weapons;

internal sealed class TargetIdIndex
{
	public TargetIdIndex()
	{
	}

	public void AddTarget(TargetType targetType, int targetSimId)
	{
		if (!this.targetsByType.ContainsKey(targetType))
		{
			this.targetsByType[targetType] = new HashSet<int>();
		}
		this.targetsByType[targetType].Add(targetSimId);
	}

	public void RemoveTarget(TargetType targetType, int targetSimId)
	{
		if (this.targetsByType.ContainsKey(targetType))
		{
			this.targetsByType[targetType].Remove(targetSimId);
		}
	}

	public bool HasTarget(TargetType targetType, int targetSimId)
	{
		bool flag = true;
		if (!this.targetsByType.ContainsKey(targetType))
		{
			return false;
		}
		return this.targetsByType[targetType].Contains(targetSimId) == flag;
	}

	public int CountTargets(TargetType targetType)
	{
		if (this.targetsByType.ContainsKey(targetType))
		{
			return this.targetsByType[targetType].Count;
		}
		return 0;
	}

	public List<int> GetTargetIds(TargetType targetType)
	{
		// The same list is cleared and refilled on every call, so a caller keeping the result must
		// copy it before calling again.
		this.idBuffer.Clear();
		if (this.targetsByType.ContainsKey(targetType))
		{
			this.idBuffer.AddRange(this.targetsByType[targetType]);
			return this.idBuffer;
		}
		return this.idBuffer;
	}

	private List<int> idBuffer = new List<int>();

	/// <summary>
	/// Keys are compared through TargetTypeComparer instead of the default comparer.
	/// </summary>
	private Dictionary<TargetType, HashSet<int>> targetsByType = new Dictionary<TargetType, HashSet<int>>(default(TargetTypeComparer));
}
