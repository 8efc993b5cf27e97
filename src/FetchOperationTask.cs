/// <summary>
/// Service task that sends a Photon operation with code 72 and an empty parameter dictionary, then
/// turns parameter 196 of the reply into a ScoreSnapshot. The base class receives two looked-up
/// strings and the number 3.
/// </summary>
internal sealed class FetchOperationTask : CachedOperation<ScoreSnapshot>, LoginRequest3, Svelto.Tasks.ITask, Svelto.ServiceLayer.IServiceRequest, Svelto.ServiceLayer.IAnswerOnComplete<ScoreSnapshot>, Svelto.Tasks.IAbstractTask {
    public FetchOperationTask() : base(StringLookup.Lookup(1458746903), StringLookup.Lookup(1458809205), 3) {
    }
    protected override byte GetOperationCode() {
        return 72;
    }
    public bool isDone { get; private set; }
    protected override ExitGames.Client.Photon.OperationRequest CreateOperationRequest() {
        return new ExitGames.Client.Photon.OperationRequest(){OperationCode = GetOperationCode(), Parameters = new System.Collections.Generic.Dictionary<byte, object>()};
    }
    /// <summary>
    /// Parameter 196 must be present and hold a Hashtable. isDone becomes true only after this
    /// parse, so it stays false if the lookup or the cast throws.
    /// </summary>
    protected override ScoreSnapshot ParseResponse(ExitGames.Client.Photon.OperationResponse response) {
        ScoreSnapshot snapshot = new ScoreSnapshot((ExitGames.Client.Photon.Hashtable)response.Parameters[196]);
        isDone = true;
        return snapshot;
    }
}
