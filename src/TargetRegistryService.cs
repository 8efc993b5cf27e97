using System.Collections.Generic;
using Simulation.Hardware.Weapons;

/// <summary>
/// Which targets (machines, bases, crystals) belong to which owner (a player or a team), for
/// each type of target. An owner's main target is the first one registered for it, or the one
/// that RegisterTarget names; a machine id is its player's id doubled, the secondary machine's
/// one more.
/// </summary>
internal sealed class TargetRegistryService
{
	readonly Dictionary<TargetType, Dictionary<int, int>> _mainTargetByOwner = new Dictionary<TargetType, Dictionary<int, int>>();
	readonly Dictionary<TargetType, Dictionary<int, int>> _ownerByTarget = new Dictionary<TargetType, Dictionary<int, int>>();
	readonly Dictionary<TargetType, Dictionary<int, List<int>>> _targetsByOwner = new Dictionary<TargetType, Dictionary<int, List<int>>>();

	static readonly int[] NoTargets = new int[0];

	public static int PrimaryMachineId(int playerId)
	{
		return playerId * 2;
	}

	public static int SecondaryMachineId(int playerId)
	{
		return playerId * 2 + 1;
	}

	/// <summary>
	/// Makes the target the owner's main target.
	/// </summary>
	public void RegisterTarget(TargetType type, int ownerId, int targetId)
	{
		AddTargetId(type, ownerId, targetId);
		Map(_mainTargetByOwner, type)[ownerId] = targetId;
	}

	/// <summary>
	/// Adds a target to the owner's; the first one becomes its main target.
	/// </summary>
	public void AddTargetId(TargetType type, int ownerId, int targetId)
	{
		Map(_ownerByTarget, type)[targetId] = ownerId;
		Dictionary<int, List<int>> targets = Map(_targetsByOwner, type);
		List<int> list;
		if (!targets.TryGetValue(ownerId, out list))
		{
			list = new List<int>();
			targets[ownerId] = list;
		}
		if (!list.Contains(targetId))
			list.Add(targetId);
		Dictionary<int, int> main = Map(_mainTargetByOwner, type);
		if (!main.ContainsKey(ownerId))
			main[ownerId] = targetId;
	}

	public bool IsRegistered(TargetType type, int ownerId)
	{
		return Map(_mainTargetByOwner, type).ContainsKey(ownerId);
	}

	/// <summary>
	/// The owner's main target; throws KeyNotFoundException for an owner never registered.
	/// </summary>
	public int GetTargetId(TargetType type, int ownerId)
	{
		return Map(_mainTargetByOwner, type)[ownerId];
	}

	/// <summary>
	/// Whether the target has an owner, as a machine that its player's spawn registered.
	/// </summary>
	public bool HasOwner(TargetType type, int targetId)
	{
		return Map(_ownerByTarget, type).ContainsKey(targetId);
	}

	/// <summary>
	/// The owner of the target; throws KeyNotFoundException for a target never registered.
	/// </summary>
	public int GetOwnerId(TargetType type, int targetId)
	{
		return Map(_ownerByTarget, type)[targetId];
	}

	/// <summary>
	/// Every target of the owner, in the order registered: the list itself, not a copy.
	/// </summary>
	public IList<int> GetWeaponIds(TargetType type, int ownerId)
	{
		List<int> list;
		return Map(_targetsByOwner, type).TryGetValue(ownerId, out list) ? (IList<int>)list : NoTargets;
	}

	public void UnregisterOwner(TargetType type, int ownerId)
	{
		Dictionary<int, int> owners = Map(_ownerByTarget, type);
		foreach (int targetId in GetWeaponIds(type, ownerId))
			owners.Remove(targetId);
		Map(_targetsByOwner, type).Remove(ownerId);
		Map(_mainTargetByOwner, type).Remove(ownerId);
	}

	public bool HasTarget(int ownerId, int targetId, TargetType type = TargetType.Player)
	{
		return GetWeaponIds(type, ownerId).Contains(targetId);
	}

	/// <summary>
	/// Where the target stands among its owner's targets of the type (a player's by default), or -1.
	/// </summary>
	public int GetTargetIndex(int ownerId, int targetId, TargetType type = TargetType.Player)
	{
		return GetWeaponIds(type, ownerId).IndexOf(targetId);
	}

	static Dictionary<int, T> Map<T>(Dictionary<TargetType, Dictionary<int, T>> maps, TargetType type)
	{
		Dictionary<int, T> map;
		if (!maps.TryGetValue(type, out map))
		{
			map = new Dictionary<int, T>();
			maps[type] = map;
		}
		return map;
	}
}
