/*
 * Keeps, for each player, a set of cubes eligible for healing, and splits a heal budget over them.
 * Player load events create the set and item-selected events clear it. OnPlayerLoaded must come
 * first for an id, because reset, UpdateTargets and BuildTargetReport index the dictionary
 * directly. UpdateTargetsOnEnter and UpdateTargetsOnExit maintain the set from damaged, restored
 * and destroyed cubes. FillHealAmounts fills a cube-to-amount map within the budget,
 * AppendTargetReport turns that map into segments, and ApplyDamageTick applies an amount to one
 * cube.
 */
using System;
using System.Collections.Generic;
using Simulation.Hardware.Weapons;
using Svelto.Context;
using Svelto.DataStructures;
using Svelto.IoC;
using UnityEngine;

internal sealed class TargetDamageTracker : IInitialize, IWaitForFrameworkDestruction
{
	[Inject]
	internal RigidbodyRegistry rigidbodyRegistry { private get; set; }

	[Inject]
	internal CubeCatalog cubeCatalog { private get; set; }

	[Inject]
	internal PlayerEventHub playerEventHub { private get; set; }

	[Inject]
	internal TargetRegistryService targetRegistry { private get; set; }

	[Inject]
	internal IVoxelGrid voxelGrid { private get; set; }

	readonly GraphSliceBuilder _sliceBuilder = new GraphSliceBuilder();
	/// <summary>
	/// Maps a player id to its heal-target cubes; GetTargets hands these sets out live.
	/// </summary>
	readonly Dictionary<int, HashSet<CubeEntity>> _targetsByPlayer = new Dictionary<int, HashSet<CubeEntity>>();

	void IInitialize.OnDependenciesInjected()
	{
		playerEventHub.AddRefreshed(new Action<LoadRequest>(OnPlayerLoaded));
		playerEventHub.AddItemSelected(new Action<ChannelInfo>(OnPlayerReset));
	}

	void OnPlayerReset(ChannelInfo channel)
	{
		int playerId = targetRegistry.GetTargetId(TargetType.Player, channel.Index);
		_targetsByPlayer[playerId].Clear();
	}

	void OnPlayerLoaded(LoadRequest request)
	{
		int playerId = request.Descriptor.ShotIndex;
		_targetsByPlayer[playerId] = new HashSet<CubeEntity>();
	}

	/// <summary>
	/// A cube at 0 health banks the amount as respawn progress: with max 100, progress 80 and
	/// amount 30, progress reaches 110, so the cube returns to 100 health, progress resets and the
	/// call returns true. A living cube gains at most its missing health: at 70 of 100, amount 50
	/// heals 30, and at full health it heals 0 and returns false.
	/// </summary>
	public bool ApplyDamageTick(int playerId, CubeEntity cube, int amount)
	{
		int maxHealth = cube.GetMaxHealth();
		if (cube.currentHealth == 0)
		{
			cube.respawnProgress += amount;
			if (cube.respawnProgress >= maxHealth)
			{
				cube.lastHealAmount = maxHealth;
				cube.currentHealth = maxHealth;
				cube.respawnProgress = 0;
				return true;
			}
			cube.lastHealAmount = 0;
			return false;
		}
		cube.lastHealAmount = Mathf.Min(amount, maxHealth - cube.currentHealth);
		cube.currentHealth += cube.lastHealAmount;
		cube.respawnProgress = 0;
		return cube.lastHealAmount > 0;
	}

	internal void FillHealAmounts(int playerId, CubeEntity cube, int budget, ref Dictionary<CubeEntity, int> healAmounts)
	{
		int used = 0;
		AccumulateHeal(cube, playerId, budget, true, ref used, ref healAmounts);
	}

	internal void FillHealAmounts(TargetType targetType, int playerId, int budget, ref Dictionary<CubeEntity, int> healAmounts)
	{
		int used = 0;
		AccumulateHeal(targetType, playerId, budget, ref used, ref healAmounts);
	}

	/// <summary>
	/// Spends the budget in order: the cube itself if hurt, then its neighbours, then the player's
	/// tracked targets. Running out during the neighbour pass returns at once, so tracked targets
	/// get nothing.
	/// </summary>
	void AccumulateHeal(CubeEntity cube, int playerId, int budget, bool includeNeighbours, ref int used, ref Dictionary<CubeEntity, int> healAmounts)
	{
		if (cube.currentHealth != cube.GetMaxHealth())
		{
			AllocateHeal(cube, budget, ref used, ref healAmounts);
		}

		FasterList<CubeGroup> neighbours = cube.GetGroup().neighbours();
		for (int i = 0; i < neighbours.Count; i++)
		{
			if (used < budget)
			{
				CubeEntity neighbour = neighbours[i].iow();
				int health = neighbour.currentHealth;
				int maxHealth = neighbour.GetMaxHealth();
				// Neighbours whose queued heal already reaches max health are skipped, so a heal
				// is not allocated twice.
				if (health != maxHealth && health + neighbour.queuedHeal < maxHealth)
				{
					AllocateHeal(neighbour, budget, ref used, ref healAmounts);
				}
			}
			else
			{
				return;
			}
		}

		HashSet<CubeEntity> targets;
		if (_targetsByPlayer.TryGetValue(playerId, out targets))
		{
			foreach (CubeEntity target in targets)
			{
				int health = target.currentHealth;
				int maxHealth = target.GetMaxHealth();
				// Skips targets this call has already topped up exactly and targets whose queued
				// heal already reaches max.
				if ((healAmounts.ContainsKey(target) && healAmounts[target] + health == maxHealth) || health + target.queuedHeal >= maxHealth)
				{
					continue;
				}
				if (used < budget)
				{
					AllocateHeal(target, budget, ref used, ref healAmounts);
				}
				else
				{
					break;
				}
			}
		}
	}

	void AccumulateHeal(TargetType targetType, int playerId, int budget, ref int used, ref Dictionary<CubeEntity, int> healAmounts)
	{
		HashSet<CubeEntity> targets;
		if (_targetsByPlayer.TryGetValue(playerId, out targets))
		{
			foreach (CubeEntity target in targets)
			{
				// Only the exact top-up check applies here; queued heal is left to the clamp in
				// AllocateHeal.
				if (healAmounts.ContainsKey(target) && healAmounts[target] + target.currentHealth == target.GetMaxHealth())
				{
					continue;
				}
				if (used < budget)
				{
					AllocateHeal(target, budget, ref used, ref healAmounts);
				}
				else
				{
					break;
				}
			}
		}
	}

	internal void BuildTargetReport(int playerId, int sliceCount, ref List<CubeSegment> segments)
	{
		// Throws for a player id that was never loaded, because the set is read by indexer.
		_sliceBuilder.FillFlowSlices(playerId, sliceCount, segments, _targetsByPlayer[playerId]);
	}

	internal void AppendTargetReport(int playerId, Dictionary<CubeEntity, int> healAmounts, List<CubeSegment> segments)
	{
		// One segment per cube, carrying its allocated amount, its grid position and the player id
		// as machine id.
		foreach (KeyValuePair<CubeEntity, int> entry in healAmounts)
		{
			CubeSegment segment = new CubeSegment();
			segment.value = entry.Value;
			segment.gridPosition = entry.Key.gridPosition;
			segment.machineId = playerId;
			segments.Add(segment);
		}
	}

	/// <summary>
	/// A destroyed cube counts its respawn progress as health. The amount is capped by what is
	/// still missing and by the unspent budget: max 100, health 60, queued 10, nothing allocated,
	/// budget 50 with 40 used gives 30 missing but allocates only 10, leaving used at 50. Repeat
	/// calls add to the cube's existing allocation.
	/// </summary>
	void AllocateHeal(CubeEntity cube, int budget, ref int used, ref Dictionary<CubeEntity, int> healAmounts)
	{
		int health = cube.currentHealth == 0 ? cube.respawnProgress : cube.currentHealth;
		int allocated = healAmounts.ContainsKey(cube) ? healAmounts[cube] : 0;
		int missing = cube.GetMaxHealth() - allocated - cube.queuedHeal - health;
		if (missing < 0)
		{
			missing = 0;
		}
		int amount = Mathf.Min(missing, budget - used);
		if (amount > 0)
		{
			used = used + amount;
			healAmounts[cube] = allocated + amount;
		}
	}

	public void UpdateTargetsOnEnter(FasterList<CubeEntity> restoredCubes, FasterList<CubeEntity> damagedCubes, TargetType targetType, int playerId)
	{
		// Only player targets are tracked; other types leave every set unchanged.
		if (targetType == TargetType.Player)
		{
			HashSet<CubeEntity> targets = _targetsByPlayer[playerId];
			if (damagedCubes != null)
			{
				for (int i = 0; i < damagedCubes.Count; i++)
				{
					CubeEntity damaged = damagedCubes[i];
					// Damaged cubes join only while they carry leftover damage; damagedCubes may
					// be null here.
					if (!targets.Contains(damaged) && damaged.leftOverDmg > 0)
					{
						targets.Add(damaged);
					}
				}
			}
			for (int i = 0; i < restoredCubes.Count; i++)
			{
				CubeEntity restored = restoredCubes[i];
				// A restored cube stays a target only while it borders a destroyed cube, and its
				// neighbours drop out once they no longer do.
				if (HasBrokenNeighbour(restored))
				{
					targets.Add(restored);
				}
				else
				{
					targets.Remove(restored);
				}
				FasterList<CubeGroup> neighbours = restored.GetGroup().neighbours();
				for (int j = 0; j < neighbours.Count; j++)
				{
					CubeEntity neighbour = neighbours[j].iow();
					if (!HasBrokenNeighbour(neighbour))
					{
						targets.Remove(neighbour);
					}
				}
			}
		}
	}

	public void UpdateTargetsOnExit(FasterList<CubeEntity> destroyedCubes, FasterList<CubeEntity> damagedCubes, TargetType targetType, int playerId)
	{
		if (targetType == TargetType.Player)
		{
			HashSet<CubeEntity> targets = _targetsByPlayer[playerId];
			for (int i = 0; i < damagedCubes.Count; i++)
			{
				CubeEntity damaged = damagedCubes[i];
				// Damaged cubes that are back at full health leave the set.
				if (damaged.currentHealth == damaged.GetMaxHealth())
				{
					targets.Remove(damaged);
				}
			}
			for (int i = 0; i < destroyedCubes.Count; i++)
			{
				CubeEntity destroyed = destroyedCubes[i];
				// Destroyed cubes leave the set and their surviving neighbours join it, the same
				// border rule applied when cubes are restored.
				targets.Remove(destroyed);
				FasterList<CubeGroup> neighbours = destroyed.GetGroup().neighbours();
				for (int j = 0; j < neighbours.Count; j++)
				{
					CubeEntity neighbour = neighbours[j].iow();
					if (!targets.Contains(neighbour) && !neighbour.IsDestroyed())
					{
						targets.Add(neighbour);
					}
				}
			}
		}
	}

	public bool HasTargets(TargetType targetType, int playerId)
	{
		HashSet<CubeEntity> targets;
		// Returns false for non-player types and for players never loaded.
		if (targetType == TargetType.Player && _targetsByPlayer.TryGetValue(playerId, out targets))
		{
			return targets.Count > 0;
		}
		return false;
	}

	public HashSet<CubeEntity> GetTargets(TargetType targetType, int playerId)
	{
		HashSet<CubeEntity> targets;
		// Returns the live set, or null for an unknown player.
		if (_targetsByPlayer.TryGetValue(playerId, out targets))
		{
			return targets;
		}
		return null;
	}

	bool HasBrokenNeighbour(CubeEntity cube)
	{
		FasterList<CubeGroup> neighbours = cube.GetGroup().neighbours();
		for (int i = 0; i < neighbours.Count; i++)
		{
			if (neighbours[i].iow().IsDestroyed())
			{
				return true;
			}
		}
		return false;
	}

	void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
	{
		// New delegates to the same methods compare equal, so these undo the subscriptions made
		// after injection.
		playerEventHub.RemoveRefreshed(new Action<LoadRequest>(OnPlayerLoaded));
		playerEventHub.RemoveItemSelected(new Action<ChannelInfo>(OnPlayerReset));
	}
}
