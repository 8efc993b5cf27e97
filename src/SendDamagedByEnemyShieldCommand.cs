/*
 * A network command: Inject stores the EffectBatch payload, and Execute sends it through the
 * injected dispatcher as the SendDamagedByEnemyShield event. Inject must run before Execute, and a
 * payload of any other type becomes null through the as cast.
 */
using System.Diagnostics;
using Svelto.Command;
using Svelto.Command.Dispatcher;
using Svelto.IoC;

internal sealed class SendDamagedByEnemyShieldCommand : IDispatchableCommandWithDependency
{
	public SendDamagedByEnemyShieldCommand() { }

	[Inject]
	public INetworkCommandDispatcher EventDispatcher
	{
		private get { return this.m_NetworkEventManager; }
		set { this.m_NetworkEventManager = value; }
	}

	public IDispatchableCommand Inject(object _value)
	{
		this.m_DestroyInfo = _value as EffectBatch;
		return this;
	}

	public void Execute()
	{
		this.EventDispatcher.DispatchCommandOne(RCNetwork.Events.NetworkEvent.SendDamagedByEnemyShield, this.m_DestroyInfo);
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)] INetworkCommandDispatcher m_NetworkEventManager;
	EffectBatch m_DestroyInfo;
}
