/// <summary>
/// Fetches practice-mode stats over Photon and caches them in GlobalState.LastStats. Execute checks
/// that cache first. When it is set, a clone of its snapshot goes to the success callback if one is
/// registered, and the request finishes with no network call. Otherwise the base operation sends a
/// request whose parameter 136 carries the practice game mode. ParseResponse reads the byte array
/// in parameter 137 into a StatsSnapshot, stores it in LastStats so later runs use the cache, and
/// returns a clone of its snapshot.
/// </summary>
internal sealed class PracticeModeRequest : CompletableOperation<StatsSnapshot2>, GetScoringConfigRequest, Svelto.ServiceLayer.IServiceRequest, Svelto.ServiceLayer.IAnswerOnComplete<StatsSnapshot2>, Svelto.Tasks.ITask, Svelto.Tasks.IAbstractTask
{
    public PracticeModeRequest() : base(StringLookup.Lookup(1458746903), StringLookup.Lookup(1458808499), 3)
    {
    }

    protected override byte GetOperationCode()
    {
        return 117;
    }
    protected override ExitGames.Client.Photon.OperationRequest CreateOperationRequest()
    {
        ExitGames.Client.Photon.OperationRequest operationRequest = new ExitGames.Client.Photon.OperationRequest();
        operationRequest.Parameters = new System.Collections.Generic.Dictionary<byte, object>();
        operationRequest.Parameters[(byte)136] = GameModeType.PraticeMode;
        operationRequest.OperationCode = GetOperationCode();
        return operationRequest;
    }
    
    protected override StatsSnapshot2 ParseResponse(ExitGames.Client.Photon.OperationResponse operationResponse)
    {
        StatsSnapshot customLobbyRoomResponse = new StatsSnapshot((byte[])operationResponse[(byte)137]);
        GlobalState.LastStats = customLobbyRoomResponse;
        return customLobbyRoomResponse.GetSnapshot().Clone();
    }

    public override void Execute()
    {
        if (IsResultAvailabe())
        {
            if (GetAnswer() != null && GetAnswer().succeed != null)
            {
                GetAnswer().succeed(GetTheResult());
            }
            Finish();
        }
        else
        {
            base.Execute();
        }
    }
    private bool IsResultAvailabe()
    {
        return !(GlobalState.LastStats == null);
    }
    private StatsSnapshot2 GetTheResult()
    {
        return GlobalState.LastStats.GetSnapshot().Clone();
    }
}
