/*
 * Dispatchable command that reads a FloatSerializable value passed through Inject. On Execute it
 * sets the time source to that value, starts its clock, finishes the lobby countdown and applies
 * the config provider. The three services arrive through property injection, so Inject must run
 * before Execute.
 */
using Svelto.Command.Dispatcher;
using Svelto.IoC;

internal sealed class ApplyLoadoutCommand : IDispatchableCommandWithDependency, IDispatchableCommand, Svelto.Command.ICommand
{
	private GameTimeSource _buildService;

	private LobbyCountdownTicker _playerData;

	private ConfigProvider _persistence;

	private FloatSerializable _dependency;

	[Inject]
	public GameTimeSource BuildService
	{
		private get
		{
			return this._buildService;
		}
		set
		{
			this._buildService = value;
		}
	}

	[Inject]
	public LobbyCountdownTicker PlayerData
	{
		private get
		{
			return this._playerData;
		}
		set
		{
			this._playerData = value;
		}
	}

	[Inject]
	public ConfigProvider Persistence
	{
		private get
		{
			return this._persistence;
		}
		set
		{
			this._persistence = value;
		}
	}

	public IDispatchableCommand Inject(object dependency)
	{
		// A dependency of any other type leaves _dependency null here, and Execute then reads its
		// Value.
		this._dependency = dependency as FloatSerializable;
		return this;
	}

	public void Execute()
	{
		this.BuildService.SetTime(this._dependency.Value);
		this.BuildService.StartClock();
		this.PlayerData.FinishCountdown();
		this.Persistence.Apply();
	}
}
