/// <summary>
/// Fetches the two byte buffers stored for one item id through a Photon operation and caches both
/// in GlobalState, so later requests for the same id can be answered without a round trip. Inject
/// sets the id and clears the refresh flag, Execute2 makes the next Execute go to the server, and
/// ParseResponse fills the cache from the reply.
/// </summary>
internal sealed class ItemDataRequest : ServiceRequestBase9<ItemDataResult>, IIntRequest, Svelto.ServiceLayer.IServiceRequest<int>, Svelto.ServiceLayer.IAnswerOnComplete<ItemDataResult>, Svelto.ServiceLayer.IServiceRequest {
    private int itemId;
    private bool forceRefresh;
    public ItemDataRequest() : base(StringLookup.Lookup(1458724175), StringLookup.Lookup(1458809287), 0) {
    }
    [System.Runtime.CompilerServices.SpecialName]
    protected override byte GetOperationCode() {
        return 87;
    }
    public void Execute2() {
        forceRefresh = true;
    }
    /// <summary>
    /// Injecting an id cancels any earlier forced refresh, so Execute2 only takes effect if it is
    /// called after Inject.
    /// </summary>
    public void Inject(int id) {
        itemId = id;
        forceRefresh = false;
    }
    protected override ExitGames.Client.Photon.OperationRequest CreateOperationRequest() {
        ExitGames.Client.Photon.OperationRequest request = new ExitGames.Client.Photon.OperationRequest();
        request.Parameters = new System.Collections.Generic.Dictionary<byte, object>();
        // The item id is the only parameter sent, under key 94.
        request.Parameters[94] = itemId;
        request.OperationCode = GetOperationCode();
        return request;
    }
    public override void Execute() {
        // The cache is used only when no refresh is forced and both dictionaries exist and hold
        // the id; a hit in just one of them still goes to the server.
        if (forceRefresh || GlobalState.SendBuffers == null || (!GlobalState.SendBuffers.ContainsKey(itemId)) || GlobalState.ReceiveBuffers == null || (!GlobalState.ReceiveBuffers.ContainsKey(itemId))) {
            base.Execute();
        } else {
            AnswerFromCache(GetAnswer());
        }
    }
    private void AnswerFromCache(Svelto.ServiceLayer.IServiceAnswer<ItemDataResult> answer) {
        // Without an answer or a success callback, the cached data is not delivered at all.
        if (answer != null && answer.succeed != null) {
            ItemDataResult result = new ItemDataResult();
            result.robotData = GlobalState.SendBuffers[itemId];
            result.colourData = GlobalState.ReceiveBuffers[itemId];
            answer.succeed(result);
        }
    }
    protected override ItemDataResult ParseResponse(ExitGames.Client.Photon.OperationResponse response) {
        // The reply carries a hashtable under parameter 95 that holds the id and the two buffers.
        ExitGames.Client.Photon.Hashtable data = response.Parameters[95] as ExitGames.Client.Photon.Hashtable;
        ItemDataResult result;
        int id = (int)data[StringLookup.Lookup(1458809125)];
        byte[] sendBuffer = (byte[])data[StringLookup.Lookup(1458809109)];
        byte[] receiveBuffer = (byte[])data[StringLookup.Lookup(1458809090)];
        result = new ItemDataResult();
        result.robotData = sendBuffer;
        result.colourData = receiveBuffer;
        // The cache is keyed by the id in the reply, not by itemId, and the dictionaries are
        // indexed directly, so they must already exist here.
        GlobalState.SendBuffers[id] = sendBuffer;
        GlobalState.ReceiveBuffers[id] = receiveBuffer;
        return result;
    }
}
