/*
 * Handles the lobby's queue-join error event. It reads a reason code and a message from event
 * parameters 21 and 22, logs the message to both logs, dispatches the reason as a BattleJoinError,
 * then flushes the chat singleton.
 */
using ExitGames.Client.Photon;
using LobbyServiceLayer.Photon;
using System;

internal sealed class JoinQueueErrorHandler : LobbyEventHandlerBase<BattleJoinError>, IEventHandler, IDataReceiver<BattleJoinError>, IEventSource
{
    public override LobbyEventCode GetEventCode()
    {
        return LobbyEventCode.ErrorJoiningQueue;
    }

    protected override void HandleEvent(EventData eventData)
    {
        short reason = (short)eventData.Parameters[21];
        string text = (string)eventData.Parameters[22];
        Logger.LogError(StringLookup.Lookup(1458761434), text, null, null);
        Utility.Console.LogError(text);
        this.Dispatch((BattleJoinError)reason);
        ChatSingleton.GetInstance().Flush();
    }
}
