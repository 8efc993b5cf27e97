using ExitGames.Client.Photon;
using LobbyServiceLayer.Photon;

/// <summary>
/// Handles the lobby event of an error while in the queue: logs its message and dispatches its
/// reason code, as the handlers of the other join errors do.
/// </summary>
internal sealed class InQueueErrorHandler : LobbyEventHandlerBase<BattleJoinError>, ILobbyEventHandler, IDataReceiver<BattleJoinError>, IEventSource
{
    public override LobbyEventCode GetEventCode()
    {
        return LobbyEventCode.ErrorInQueue;
    }

    protected override void HandleEvent(EventData eventData)
    {
        short reason = (short)eventData.Parameters[21];
        Utility.Console.LogError((string)eventData.Parameters[22]);
        Dispatch((BattleJoinError)reason);
        ChatSingleton.GetInstance().Flush();
    }
}
