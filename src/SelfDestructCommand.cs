/*
 * Carries out a self-destruct. It first runs an ApplyCommand from the injected factory. It then
 * sends the SelfDestructClassicMode network event with an empty MessageBase through the
 * dispatcher, and finally runs an ApplySettingCommand. Both injected properties must be set before
 * Execute.
 */
using RCNetwork.Events;
using Svelto.Command;
using Svelto.IoC;
using System.Diagnostics;

internal sealed class SelfDestructCommand : ICommand
{
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private ICommandFactory commandFactory;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private INetworkCommandDispatcher dispatcher;

  public SelfDestructCommand()
  {
  }

  [Inject]
  public ICommandFactory CommandFactory
  {
    private get
    {
      return this.commandFactory;
    }
    set
    {
      this.commandFactory = value;
    }
  }

  [Inject]
  internal INetworkCommandDispatcher Dispatcher
  {
    private get
    {
      return this.dispatcher;
    }
    set
    {
      this.dispatcher = value;
    }
  }

  public void Execute()
  {
    this.CommandFactory.Build<ApplyCommand>().Execute();
    this.Dispatcher.DispatchCommandOne(NetworkEvent.SelfDestructClassicMode, new MessageBase());
    this.CommandFactory.Build<ApplySettingCommand>().Execute();
  }
}
