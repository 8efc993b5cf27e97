/*
 * Service request that returns the list of crate definitions. `Execute` serves the list from
 * `GlobalState.PendingOffers` unless `SkipCache` was called or that cache is null. In those cases
 * it defers to the base request, which sends operation 78 and hands the response to
 * `ParseResponse`. `ParseResponse` deserializes the crates and refills the cache, so later
 * requests can skip the server. Both paths mark the request done, and the cached path answers
 * synchronously through the `succeed` callback.
 */
using SocialServiceLayer.Photon;

internal sealed class ItemListRequest : ServiceRequestBase9<System.Collections.Generic.List<CrateDefinition>>, FetchCratesService, Svelto.ServiceLayer.IServiceRequest, Svelto.ServiceLayer.IAnswerOnComplete<System.Collections.Generic.List<CrateDefinition>>, Svelto.Tasks.ITask, Svelto.Tasks.IAbstractTask
{
    bool done;  
    public bool isDone
    {
        get
        {
            return done;
        }
    }

    /// <summary>
    /// Once set by `SkipCache`, it stays true for this instance, so every later `Execute` goes to
    /// the server.
    /// </summary>
    bool skipCache = false;   

    void SetDone(bool value)
    {
        done = value;	        
    }

    public ItemListRequest() : base(StringLookup.Lookup(1458746903), StringLookup.Lookup(1458807284), 0)
    {
    }

    public void SkipCache()
    {
        skipCache = true;
    }

    public override void Execute()
    {
        if (skipCache || GlobalState.PendingOffers == null)
        {
            base.Execute();
            return;
        }

        Utility.Console.Log(StringLookup.Lookup(1458807911));
        // The cached crates are copied into a new list, so the answer does not share the
        // `GlobalState` list object.
        System.Collections.Generic.List<CrateDefinition> crates = new System.Collections.Generic.List<CrateDefinition>();
        for (int i = 0; i < GlobalState.PendingOffers.Count; i++)
        {
            CrateDefinition crate = GlobalState.PendingOffers[i];
            crates.Add(crate);
        }

        SetDone(true);
        this.GetAnswer().succeed.Invoke(crates);
    }

    protected override ExitGames.Client.Photon.OperationRequest CreateOperationRequest()
    {
        ExitGames.Client.Photon.OperationRequest request = new ExitGames.Client.Photon.OperationRequest();
        request.OperationCode = GetOperationCode();
        Utility.Console.Log(StringLookup.Lookup(1458808745));
        // The request carries an empty string array under the `AllGuildsData` key and true under
        // key 90.
        string[] b = new string[]  { };
        {
            System.Collections.Generic.Dictionary<byte, object> parameters = new System.Collections.Generic.Dictionary<byte, object>() 
            { { (byte) SocialParameterCode.AllGuildsData, b }, { (byte) 90, true } };
            request.Parameters = parameters;
        }

        return request;
    }

    protected override System.Collections.Generic.List<CrateDefinition> ParseResponse(ExitGames.Client.Photon.OperationResponse response)
    {
        System.Collections.Generic.List<CrateDefinition> crates = new System.Collections.Generic.List<CrateDefinition>();
        byte[] data = (byte[])response[(byte)SocialParameterCode.AllGuildsData];
        crates = CrateListSerializer.DeserializeCrates(data);
        // Each response replaces the cache with a fresh list of the parsed crates, and a later
        // `Execute` without `SkipCache` serves from it.
        GlobalState.PendingOffers = new System.Collections.Generic.List<CrateDefinition>();
        for (int i = 0; i < crates.Count; i++)
        {
            CrateDefinition crate = crates[i];
            GlobalState.PendingOffers.Add(crate);
        }

        SetDone(true);
        return crates;
    }

    protected override byte GetOperationCode()
    {
        return 78;
    }
}
