/*
 * Two injected commands: one shows a purchase prompt through the editing input handler, the other
 * forwards a channel message as a client-ping network event.
 */
using RCNetwork.Events;
using Svelto.Command;
using Svelto.Command.Dispatcher;
using Svelto.IoC;

internal sealed class HashedEventCommand : ICommand
{
   EditingInputHandler _sink;

   [Inject]
   internal EditingInputHandler Sink { private get { return _sink; } set { _sink = value; } }

   public void Execute()
   {
      Sink.ShowPurchasePrompt(StringLookup.Lookup(1458704897));
   }
}

internal sealed class SetClientPingCommand : IDispatchableCommandWithDependency, IDispatchableCommand, ICommand
{
   INetworkCommandDispatcher _sender;
   ChannelMessage            _message;

   [Inject]
   public INetworkCommandDispatcher Sender
   {
      private get { return _sender; }
      set { _sender = value; }
   }

   public IDispatchableCommand Inject(object dependency)
   {
      // A dependency that is not a ChannelMessage leaves the message null; returning this lets
      // callers chain Execute.
      _message = dependency as ChannelMessage;
      return this;
   }

   public void Execute()
   {
      // Sends whatever Inject stored, so Inject must run first.
      Sender.DispatchCommandOne(NetworkEvent.SetClientPing, _message);
   }
}
