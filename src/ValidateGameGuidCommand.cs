/*
 * Sends the session checksum, the local username and the whole seconds since the session timestamp
 * as a ValidateGameGuid network event.
 */
using RCNetwork.Events;
using Svelto.Command;
using Svelto.Command.Dispatcher;
using Svelto.IoC;
using System;

sealed class ValidateGameGuidCommand : IDispatchableCommand, ICommand
{
    [Inject]
    internal INetworkCommandDispatcher Dispatcher
    {
        private get { return dispatcher; }
        set { dispatcher = value; }
    }

    [Inject]
    internal NetworkSessionInfo Session
    {
        private get { return session; }
        set { session = value; }
    }

    public void Execute()
    {
        // The cast drops fractional seconds, so 12.9 elapsed seconds become 12.
        uint secondsSinceStart = (uint)(DateTime.UtcNow - Session.GetTimestamp()).TotalSeconds;

        Dispatcher.DispatchCommandOne(NetworkEvent.ValidateGameGuid, new ClientInfoData(Session.GetChecksum(), Authentication.User.Instance().Username, secondsSinceStart));
    }

    INetworkCommandDispatcher dispatcher;

    NetworkSessionInfo session;
}
