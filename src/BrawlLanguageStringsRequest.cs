/*
 * Fetches override language strings for a platform-dependent language code as a Photon operation
 * and wraps the reply in a BrawlOverrideLanguageStrings object. The caller injects the language
 * code first. CreateOperationRequest sends it under parameter key 161 with operation code 140.
 * ParseResponse reads the string dictionary under key 162 and marks the request done.
 */
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Services.Web;
using Svelto.ServiceLayer;
using Svelto.Tasks;

internal sealed class BrawlLanguageStringsRequest : CachedOperation<BrawlOverrideLanguageStrings>, IBrawlLanguageRequest,
                                                    IServiceRequest<string>,
                                                    IAnswerOnComplete<BrawlOverrideLanguageStrings>, ITask,
                                                    IServiceRequest, IAbstractTask
{
    bool _isDone;
    string platformDependentLanguageCode;

    public BrawlLanguageStringsRequest()
        : base(StringLookup.Lookup(1458746903), StringLookup.Lookup(1458809224), 3)
    {
    }

    protected override byte GetOperationCode()
    {
        return 140;
    }

    public bool isDone
    {
        get { return _isDone; }
    }

    void SetDone(bool val)
    {
        _isDone = val;
    }

    /// <summary>
    /// Must run before CreateOperationRequest, because parameter 161 is read from this field and is
    /// still null until Inject sets it.
    /// </summary>
    public void Inject(string platformDependentLanguageCode)
    {
        this.platformDependentLanguageCode = platformDependentLanguageCode;
    }

    protected override OperationRequest CreateOperationRequest()
    {
        OperationRequest req = new OperationRequest();
        req.OperationCode = GetOperationCode();
        req.Parameters = new Dictionary<byte, object>();
        req.Parameters[161] = platformDependentLanguageCode;
        return req;
    }

    /// <summary>
    /// The indexer throws if key 162 is missing, and the cast throws if the value is not a
    /// Dictionary&lt;string, string&gt;. In either case the request is not marked done.
    /// </summary>
    protected override BrawlOverrideLanguageStrings ParseResponse(OperationResponse response)
    {
        Dictionary<string, string> strings = (Dictionary<string, string>)response.Parameters[162];
        SetDone(true);
        return new BrawlOverrideLanguageStrings(strings);
    }

    /// <summary>
    /// This is an explicit interface implementation, so a caller must hold the request as
    /// IBrawlLanguageRequest to clear the cached response.
    /// </summary>
    void IBrawlLanguageRequest.Execute6()
    {
        ClearCachedResponse();
    }
}
