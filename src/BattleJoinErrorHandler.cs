/*
 * Handles the lobby's battle-join error event by reading an error code and message from the event
 * parameters, logging the message, dispatching the code as a BattleJoinError to listeners, and
 * then flushing the chat singleton.
 */
using ExitGames.Client.Photon;
using LobbyServiceLayer.Photon;

internal sealed class BattleJoinErrorHandler : LobbyEventHandlerBase<BattleJoinError>, IEventHandler4, IDataReceiver<BattleJoinError>, IEventSource
{
    public override LobbyEventCode GetEventCode()
    {
        return LobbyEventCode.ErrorJoiningBattle;
    }

    protected override void HandleEvent(EventData eventData)
    {
        // The value under key 21 must be a boxed short, because unboxing it to any other type
        // throws before anything is logged or dispatched.
        short errorCode = (short)eventData.Parameters[21];
        string errorMessage = (string)eventData.Parameters[22];
        Logger.LogError(StringLookup.Lookup(1458761350), errorMessage, null, null);
        Utility.Console.LogError(errorMessage);
        Dispatch((BattleJoinError)errorCode);
        ChatSingleton.GetInstance().Flush();
    }
}
