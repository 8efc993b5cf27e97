/*
 * Photon service request with operation code 148 that sends one flag and parses the reply into an
 * ItemResponse. ICompletable.ClearCache forwards to the base class's ClearCachedResponse.
 */
using System.Collections.Generic;

internal sealed class ItemSyncRequest : CachedOperation<ItemResponse>, ICompletable, Svelto.ServiceLayer.IServiceRequest<ToggleFlag>, Svelto.ServiceLayer.IAnswerOnComplete<ItemResponse>, Svelto.ServiceLayer.IServiceRequest
{
    private ToggleFlag flag;

    public ItemSyncRequest() : base(StringLookup.Lookup(1458716397), StringLookup.Lookup(1458813862), 0)
    {
    }

    [System.Runtime.CompilerServices.SpecialName]
    protected override byte GetOperationCode()
    {
        return 148;
    }

    /// <summary>
    /// CreateOperationRequest reads the flag stored here, so Inject must run before the request is
    /// built.
    /// </summary>
    public void Inject(ToggleFlag dependency)
    {
        flag = dependency;
    }

    protected override ExitGames.Client.Photon.OperationRequest CreateOperationRequest()
    {
        var r = new ExitGames.Client.Photon.OperationRequest();

        r.OperationCode = GetOperationCode();

        var t = new System.Collections.Generic.Dictionary<byte, object>();

        // The flag's isEnabled value goes under parameter key 173, and the reply is read from key
        // 168.
        t[173] = flag.isEnabled;

        r.Parameters = t;

        return r;
    }

    protected override ItemResponse ParseResponse(ExitGames.Client.Photon.OperationResponse response)
    {
        // The cast throws if key 168 holds something other than an ItemResponse.
        var t = (ItemResponse)response[168];

        return t;
    }

    void ICompletable.ClearCache()
    {
        ClearCachedResponse();
    }
}
