/*
 * Dispatchable command that takes a WeaponSnapshot as its dependency and raises the
 * MultipleFireMisses network event, keyed by the snapshot's weapon index.
 */
using Svelto.Command;
using Svelto.Command.Dispatcher;
using Svelto.IoC;

internal sealed class MultipleFireMissesCommand : IDispatchableCommandWithDependency, IDispatchableCommand, ICommand {
	private WeaponSnapshot _snapshot;

	[Inject]
	public INetworkEventDispatcher Events { private get; set; }

	[Inject]
	public dex Network { private get; set; }

	public IDispatchableCommand Inject(object dependency) {
		// The as-cast yields null for any other type.
		_snapshot = dependency as WeaponSnapshot;
		return this;
	}

	public void Execute() {
		Events.DispatchIntEventThird(RCNetwork.Events.NetworkEvent.MultipleFireMisses, _snapshot.WeaponIndex, _snapshot);
	}
}
