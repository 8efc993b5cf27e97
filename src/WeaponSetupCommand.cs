/*
 * Removes a player and their weapons from the simulation's registries. Inject stores the player ID
 * and returns the command for chaining, and Execute runs the removal. First, the player's name is
 * read and announced through the event hub. Next, the player is dropped from the label, slot, aim,
 * target and name maps. Finally, each weapon registered to the player gets six removals across
 * five per-weapon registries, and then the player is unregistered as owner.
 */
using System.Collections.Generic;
using Simulation.Hardware.Weapons;
using Svelto.Command;
using Svelto.IoC;

internal sealed class WeaponSetupCommand : IInjectableCommand<int>, Svelto.Command.ICommand
{
	[Inject]
	public TargetRegistryService TargetRegistry
	{
		private get
		{
			return this.targetRegistry;
		}
		set
		{
			this.targetRegistry = value;
		}
	}

	[Inject]
	public IntCounterMap WeaponSlots
	{
		private get
		{
			return this.weaponSlots;
		}
		set
		{
			this.weaponSlots = value;
		}
	}

	[Inject]
	public StringTable2 WeaponLabels
	{
		private get
		{
			return this.weaponLabels;
		}
		set
		{
			this.weaponLabels = value;
		}
	}

	[Inject]
	public TargetIdIndex TargetAssignments
	{
		private get
		{
			return this.targetAssignments;
		}
		set
		{
			this.targetAssignments = value;
		}
	}

	[Inject]
	public RigidbodyRegistry TriggerBindings
	{
		private get
		{
			return this.triggerBindings;
		}
		set
		{
			this.triggerBindings = value;
		}
	}

	[Inject]
	public TargetRegistry ProjectileCounters
	{
		private get
		{
			return this.projectileCounters;
		}
		set
		{
			this.projectileCounters = value;
		}
	}

	[Inject]
	public AiTeamService EffectPlayers
	{
		private get
		{
			return this.effectPlayers;
		}
		set
		{
			this.effectPlayers = value;
		}
	}

	[Inject]
	public WeaponRaycastRegistry CooldownTimers
	{
		private get
		{
			return this.cooldownTimers;
		}
		set
		{
			this.cooldownTimers = value;
		}
	}

	[Inject]
	public TargetLockTracker AimRegistry
	{
		private get
		{
			return this.aimRegistry;
		}
		set
		{
			this.aimRegistry = value;
		}
	}

	[Inject]
	public WeaponTargetMap HitDetectors
	{
		private get
		{
			return this.hitDetectors;
		}
		set
		{
			this.hitDetectors = value;
		}
	}

	[Inject]
	public PlayerEventHub MessageChannel
	{
		private get
		{
			return this.messageChannel;
		}
		set
		{
			this.messageChannel = value;
		}
	}

	[Inject]
	public SelectionTracker LabelBindings
	{
		private get
		{
			return this.labelBindings;
		}
		set
		{
			this.labelBindings = value;
		}
	}

	/// <summary>
	/// Must be called before Execute, or the ID stays at 0; the same instance can be pointed at
	/// another player by injecting again.
	/// </summary>
	public Svelto.Command.ICommand Inject(int playerId)
	{
		this.playerId = playerId;
		return this;
	}

	public void Execute()
	{
		this.RemovePlayer();
	}

	private void RemovePlayer()
	{
		// The name is read before RemoveString below deletes it, because both the event and the
		// label unregister need it.
		string playerName = this.WeaponLabels.GetString(this.playerId);
		this.MessageChannel.RaiseItemSelected(this.playerId, playerName);
		this.LabelBindings.Unregister(this.playerId, playerName);
		this.WeaponSlots.RemoveEntry(this.playerId);
		// Aim and target assignments are cleared under the player ID, whereas the weapon entries
		// later are keyed by weapon ID.
		this.AimRegistry.RemoveTarget(Simulation.Hardware.Weapons.TargetType.Player, this.playerId);
		this.TargetAssignments.RemoveTarget(Simulation.Hardware.Weapons.TargetType.Player, this.playerId);
		this.WeaponLabels.RemoveString(this.playerId);
		// Weapon IDs are fetched while the player is still registered as owner; UnregisterOwner
		// runs only after each listed weapon has been removed.
		IList<int> weaponIds = this.TargetRegistry.GetWeaponIds(Simulation.Hardware.Weapons.TargetType.Player, this.playerId);
		foreach (int weaponId in weaponIds)
		{
			this.RemoveWeapon(weaponId);
		}
		this.TargetRegistry.UnregisterOwner(Simulation.Hardware.Weapons.TargetType.Player, this.playerId);
	}

	/// <summary>
	/// Every call uses TargetType.Player with the weapon ID. ProjectileCounters is cleared twice,
	/// once through UnregisterArg and once through UnregisterGe.
	/// </summary>
	private void RemoveWeapon(int weaponId)
	{
		this.CooldownTimers.Unregister(weaponId);
		this.EffectPlayers.RemoveTarget(Simulation.Hardware.Weapons.TargetType.Player, weaponId);
		this.TriggerBindings.Unregister(Simulation.Hardware.Weapons.TargetType.Player, weaponId);
		this.ProjectileCounters.UnregisterArg(Simulation.Hardware.Weapons.TargetType.Player, weaponId);
		this.ProjectileCounters.UnregisterGe(Simulation.Hardware.Weapons.TargetType.Player, weaponId);
		this.HitDetectors.Remove2(Simulation.Hardware.Weapons.TargetType.Player, weaponId);
	}

	private TargetRegistryService targetRegistry;

	private IntCounterMap weaponSlots;

	private StringTable2 weaponLabels;

	private TargetIdIndex targetAssignments;

	private RigidbodyRegistry triggerBindings;

	private TargetRegistry projectileCounters;

	private AiTeamService effectPlayers;

	private WeaponRaycastRegistry cooldownTimers;

	private TargetLockTracker aimRegistry;

	private WeaponTargetMap hitDetectors;

	private PlayerEventHub messageChannel;

	private SelectionTracker labelBindings;

	private int playerId;
}
