/*
 * Awards an achievement when the local player lands a hit with an active tesla ram within 2
 * seconds of a cloak event. Add subscribes to the local owner's cloak event and records the local
 * tesla ram nodes and their owner id. The HitRegistrar damage callback sets a flag, and a
 * countdown started on the cloak event reads that flag when the 2 seconds are up.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Achievements;
using Svelto.Context;
using Svelto.ECS;
using Svelto.ECS.Internal;
using Svelto.IoC;
using Svelto.Tasks.Enumerators;
using Svelto.Utilities;

internal sealed class TeslaRamAchievementEngine : INodesEngine, IInitialize, IWaitForFrameworkDestruction
{
	[Inject]
	HitRegistrar HitRegistrar
	{
		get
		{
			return this.hitRegistrar;
		}
		set
		{
			this.hitRegistrar = value;
		}
	}

	[Inject]
	IAchievementManager AchievementManager
	{
		get
		{
			return this.achievementManager;
		}
		set
		{
			this.achievementManager = value;
		}
	}

	/// <summary>
	/// Subscribes to damage reports once dependencies arrive, and unsubscribes on framework
	/// destruction.
	/// </summary>
	void IInitialize.OnDependenciesInjected()
	{
		this.HitRegistrar.AddTargetDamaged(new Action<int, int>(this.OnTargetDamaged));
	}

	void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
	{
		this.HitRegistrar.RemoveTargetDamaged(new Action<int, int>(this.OnTargetDamaged));
	}

	private IEngineNodeDB GetNodesDB()
	{
		return this.nodesDB;
	}

	public void SetNodesDB(IEngineNodeDB nodesDB)
	{
		this.nodesDB = nodesDB;
	}

	public Type[] AcceptedNodes()
	{
		return new Type[]
		{
			typeof(PlayerNode16),
			typeof(OwnerNode)
		};
	}

	public void Add(INode node)
	{
		if (node is OwnerNode)
		{
			OwnerNode ownerNode = node as OwnerNode;
			// Only the local player's cloak events are watched; other owners' nodes are ignored.
			if (ownerNode.Body.IsLocalPlayer())
			{
				ownerNode.Link.EnabledChanged().subscribers += new System.Action<CloakEquipEvent, int>(this.OnCloakEvent);
			}
		}
		else if (node is PlayerNode16)
		{
			PlayerNode16 playerNode = node as PlayerNode16;
			WeaponConfig weaponConfig = playerNode.MovementData;
			// Keeps only the local player's weapons whose item category is TeslaRam, and records
			// that player's id as the shooter to match.
			if (weaponConfig.IsLocalPlayer() && playerNode.WeaponData.itemDescriptor.itemCategory == ItemCategory.TeslaRam)
			{
				this.teslaRamOwnerId = weaponConfig.GetPlayerId();
				this.teslaRamNodes.Add(playerNode);
			}
		}
	}

	public void Remove(INode node)
	{
		if (node is OwnerNode)
		{
			OwnerNode ownerNode = node as OwnerNode;
			if (ownerNode.Body.IsLocalPlayer())
			{
				ownerNode.Link.EnabledChanged().subscribers -= new System.Action<CloakEquipEvent, int>(this.OnCloakEvent);
			}
		}
		else if (node is PlayerNode16)
		{
			PlayerNode16 playerNode = node as PlayerNode16;
			if (this.teslaRamNodes.Contains(playerNode))
			{
				this.teslaRamNodes.Remove(playerNode);
			}
		}
	}

	private void OnCloakEvent(CloakEquipEvent cloakEvent, int playerId)
	{
		// Only one countdown runs at a time. Cloak events that arrive while it is pending do not
		// restart it.
		if (this.countdownTask == null)
		{
			this.countdownTask = TaskRunner.Instance.Run(new Func<IEnumerator>(this.RunCountdown));
		}
	}

	private IEnumerator RunCountdown()
	{
		// The flag is cleared when the countdown starts, so hits landed before the cloak event do
		// not count.
		this.hitDuringCountdown = false;
		yield return new WaitForSecondsEnumerator(2f);
		if (this.hitDuringCountdown)
		{
			this.AchievementManager.CompletedKillWithTeslaAfterDecloaked();
		}
		// Clearing the task lets the next cloak event start a new countdown.
		this.countdownTask = null;
	}

	private void OnTargetDamaged(int targetId, int shooterId)
	{
		// A hit counts only when the shooter is the recorded owner and at least one tracked tesla
		// ram node has active CameraData.
		if (this.teslaRamOwnerId == shooterId && this.teslaRamNodes.Count > 0)
		{
			for (int i = 0; i < this.teslaRamNodes.Count; i++)
			{
				if (this.teslaRamNodes[i].CameraData.IsActive())
				{
					this.hitDuringCountdown = true;
					break;
				}
			}
		}
	}

	private HitRegistrar hitRegistrar;

	private IAchievementManager achievementManager;

	private IEngineNodeDB nodesDB;

	/// <summary>
	/// Stays -1 until a local tesla ram node is added.
	/// </summary>
	private int teslaRamOwnerId = -1;

	private bool hitDuringCountdown;

	private List<PlayerNode16> teslaRamNodes = new List<PlayerNode16>();

	private IEnumerator countdownTask;
}
