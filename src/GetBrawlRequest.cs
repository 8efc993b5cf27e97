/*
 * Fetches brawl parameters from a Photon server through a cached operation. The outgoing request
 * carries only the operation code and an empty parameter table. The response parser reads two
 * hashtables, builds the client parameters, and builds the detail parameters only when the brawl
 * is not locked. Calling Complete through BrawlParametersRequest drops the cached response, so the
 * next fetch goes out to the server again.
 */
using ExitGames.Client.Photon;
using Services;
using Services.Web.Photon;
using System.Collections.Generic;
using Svelto.ServiceLayer;

sealed class GetBrawlRequest : CachedOperation<GetBrawlRequestResult>, BrawlParametersRequest, IServiceRequest
{
    public GetBrawlRequest() : base("Get Brawl Request Error", "Get Brawl Request", 0) { }
    protected override byte GetOperationCode() { return 134; }

    /// <summary>
    /// Set to true only by ParseResponse and never reset, so it stays true after the first parsed
    /// response.
    /// </summary>
    bool _isDone;
    public bool isDone { get { return _isDone; } }
    void SetDone(bool done) { _isDone = done; }

    // REQUEST PARAMETERS
    protected override OperationRequest CreateOperationRequest()
    {
        // No request parameters are sent; the server receives only the operation code.
        OperationRequest operationRequest = new OperationRequest() { OperationCode = GetOperationCode() };
        Dictionary<byte, object> Parameters = new Dictionary<byte, object>();
        operationRequest.Parameters = Parameters;
        
        return operationRequest;
    }

    // RESPONSE
    protected override GetBrawlRequestResult ParseResponse(OperationResponse operationResponse)
    {
        // Both casts throw if a key holds something other than a Hashtable; in that case SetDone
        // is never reached.
        Hashtable clientParametersHashtable = (Hashtable)operationResponse[152];
        Hashtable clientDetailsParametersHashtable = (Hashtable)operationResponse[153];

        GetBrawlRequestResult result;
        BrawlClientParameters brawlParameters = BrawlClientParameters.Deserialise(clientParametersHashtable);
        // A locked brawl yields a result whose details are null, so readers must check for null
        // before using them.
        if (brawlParameters.IsLocked == false)
        {
            BrawlClientDetailsParameters brawlDetailsParameters = BrawlClientDetailsParameters.Deserialise(clientDetailsParametersHashtable);
            result =  new GetBrawlRequestResult(brawlParameters, brawlDetailsParameters);
        }
        else
        {
            result = new GetBrawlRequestResult(brawlParameters, null);
        }
        SetDone(true);
        return result;
    }

    void BrawlParametersRequest.Complete()
    {
        // Clears the cached response held by the base class.
        ClearCachedResponse();
    }
}
