/*
 * Photon request for a token string: it sends operation code 8 with no parameters and returns the
 * value under response parameter key 2 as a string. The base constructor gets two looked-up
 * strings and the value 3.
 */
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

internal sealed class FetchTokenRequest : ServiceRequestBase9<string>, IPhotonRequest2, IAnswerOnComplete<string>, IServiceRequest
{
    public FetchTokenRequest() : base(StringLookup.Lookup(1458746903), StringLookup.Lookup(1458803222), 3)
    {
    }

    protected override byte GetOperationCode()
    {
        return 8;
    }

    protected override string ParseResponse(OperationResponse response)
    {
        return (string)response.Parameters[2];
    }

    protected override OperationRequest CreateOperationRequest()
    {
        return new OperationRequest { OperationCode = GetOperationCode() };
    }
}
