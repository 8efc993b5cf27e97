using System.Collections.Generic;
using Simulation.Hardware.Weapons;
using UnityEngine;

/// <summary>
/// The game object of each target (machines, team bases, capture points, crystals) by its type and
/// id, and the id of each such object.
/// </summary>
internal sealed class AiTeamService
{
	readonly Dictionary<TargetType, Dictionary<int, GameObject>> _objectById = new Dictionary<TargetType, Dictionary<int, GameObject>>();
	readonly Dictionary<TargetType, Dictionary<GameObject, int>> _idByObject = new Dictionary<TargetType, Dictionary<GameObject, int>>();

	/// <summary>
	/// Registering an id again replaces its object.
	/// </summary>
	public void RegisterGameObject(TargetType type, int targetId, GameObject root)
	{
		RemoveTarget(type, targetId);
		Map(_objectById, type)[targetId] = root;
		Map(_idByObject, type)[root] = targetId;
	}

	public void RemoveTarget(TargetType type, int targetId)
	{
		GameObject root;
		if (Map(_objectById, type).TryGetValue(targetId, out root))
		{
			Map(_objectById, type).Remove(targetId);
			Map(_idByObject, type).Remove(root);
		}
	}

	public bool IsRegistered(TargetType type, int targetId)
	{
		return Map(_objectById, type).ContainsKey(targetId);
	}

	public bool IsRegistered(TargetType type, GameObject root)
	{
		return Map(_idByObject, type).ContainsKey(root);
	}

	/// <summary>
	/// Throws KeyNotFoundException for an id never registered.
	/// </summary>
	public GameObject GetGameObject(TargetType type, int targetId)
	{
		return Map(_objectById, type)[targetId];
	}

	/// <summary>
	/// Throws KeyNotFoundException for an object never registered.
	/// </summary>
	public int GetTargetId(TargetType type, GameObject root)
	{
		return Map(_idByObject, type)[root];
	}

	static Dictionary<TKey, TValue> Map<TKey, TValue>(Dictionary<TargetType, Dictionary<TKey, TValue>> maps, TargetType type)
	{
		Dictionary<TKey, TValue> map;
		if (!maps.TryGetValue(type, out map))
		{
			map = new Dictionary<TKey, TValue>();
			maps[type] = map;
		}
		return map;
	}
}
