/*
 * Command that receives a WeaponCubeData packet through Inject. It applies charge modifiers to the
 * packet through the injected ModifierScheduler, then sends it over the network as a DamageCube
 * event.
 */
using System.Diagnostics;
using RCNetwork.Events;
using Svelto.Command;
using Svelto.Command.Dispatcher;
using Svelto.IoC;

internal sealed class DamageCubeCommand : IDispatchableCommandWithDependency, IDispatchableCommand, ICommand
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private INetworkCommandDispatcher networkDispatcher;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private ModifierScheduler modifierScheduler;

	private WeaponCubeData cubeData;

	public DamageCubeCommand()
	{
	}

	[InjectAttribute]
	public INetworkCommandDispatcher Target
	{
		private get
		{
			return this.networkDispatcher;
		}
		set
		{
			this.networkDispatcher = value;
		}
	}

	[InjectAttribute]
	public ModifierScheduler Service
	{
		private get
		{
			return this.modifierScheduler;
		}
		set
		{
			this.modifierScheduler = value;
		}
	}

	public IDispatchableCommand Inject(object dataPacket)
	{
		// Inject must run before Execute. Any packet that is not a WeaponCubeData leaves cubeData
		// null after the as-cast.
		this.cubeData = (dataPacket as WeaponCubeData);
		return this;
	}

	public void Execute()
	{
		// Modifiers are applied before dispatch, so the data sent over the network already carries
		// them.
		this.Service.ApplyChargeModifiers(this.cubeData, this.cubeData.Targeting);
		this.Target.DispatchCommandOne(NetworkEvent.DamageCube, this.cubeData);
	}
}
