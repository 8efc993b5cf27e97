/*
 * Answers a session-info request from values held in CubeDataStore. Execute builds a SessionInfo
 * and passes it to the succeed callback set through SetAnswer, if one is present.
 */
using Svelto.ServiceLayer;

sealed class GameModeRequest4 : ILoadSessionInfoRequest, IServiceRequest, IAnswerOnComplete<SessionInfo>
{
    public void Execute()
    {
        string serverAddress = CubeDataStore.ServerAddress;
        int serverPort = CubeDataStore.ServerPort.Value;
        string mapName = CubeDataStore.MapName;
        GameModeKey? gameMode = CubeDataStore.GameMode;

        // gameMode.Value throws when the stored game mode is null, so a mode must be set before
        // Execute runs.
        SessionInfo sessionInfo = new SessionInfo(serverAddress, serverPort, mapName, gameMode.Value, CubeDataStore.SessionStartTime, CubeDataStore.CurrentNetworkConfig, null);

        if (_answer != null && _answer.succeed != null)
        {
            _answer.succeed(sessionInfo);
        }
    }

    public IServiceRequest SetAnswer(IServiceAnswer<SessionInfo> answer)
    {
        _answer = answer;
        return this;
    }

    IServiceAnswer<SessionInfo> _answer;
}
