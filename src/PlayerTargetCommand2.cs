/*
 * Command whose CountData dependency's count is read as a player id. If that player is not in the
 * local player's group, it raises a buff toggle set to false for them. It then dispatches the id
 * through the integer observable whether or not they are in the group. Inject must run before
 * Execute.
 */
using System.Diagnostics;
using Simulation.Hardware.Weapons;
using Svelto.Command.Dispatcher;
using Svelto.IoC;

internal sealed class PlayerTargetCommand2 : IDispatchableCommandWithDependency, IDispatchableCommand, Svelto.Command.ICommand
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private TargetLockTracker targetChecker;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private AiTeamService inputSettings;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private WeaponEventBridge playerStateService;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private IntegerObservable dispatcher;

	private CountData data;

	[Inject]
	internal TargetLockTracker TargetChecker
	{
		private get
		{
			return targetChecker;
		}
		set
		{
			targetChecker = value;
		}
	}

	[Inject]
	internal AiTeamService InputSettings
	{
		private get
		{
			return inputSettings;
		}
		set
		{
			inputSettings = value;
		}
	}

	[Inject]
	internal WeaponEventBridge PlayerStateService
	{
		private get
		{
			return playerStateService;
		}
		set
		{
			playerStateService = value;
		}
	}

	[Inject]
	internal IntegerObservable Dispatcher
	{
		private get
		{
			return dispatcher;
		}
		set
		{
			dispatcher = value;
		}
	}

	public IDispatchableCommand Inject(object dependency)
	{
		// With as, a dependency that is not CountData leaves data null, and Execute then throws
		// NullReferenceException instead of failing here.
		this.data = (dependency as CountData);
		return this;
	}

	public void Execute()
	{
		int playerId = this.data.count;
		if (!this.TargetChecker.IsSameGroupAsLocal(TargetType.Player, playerId))
		{
			this.PlayerStateService.RaiseBuffToggled(playerId, false);
		}
		// Dispatch runs for group members as well, so observers see every handled id.
		this.Dispatcher.Dispatch(ref playerId);
	}
}
