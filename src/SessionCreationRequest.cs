using System.Collections.Generic;
using ExitGames.Client.Photon;
using Services.Web.Photon;

/// <summary>
/// Photon request that creates a custom game session for the player; the answer is the server's
/// creation result code.
/// </summary>
sealed class SessionCreationRequest : RequestBase2<SessionCreationResponseCode>, CreateCustomSessionRequest
{
    public SessionCreationRequest() : base(StringLookup.Lookup(1458716397), StringLookup.Lookup(1458806365), 0)
    {
    }

    protected override byte GetOperationCode()
    {
        return (byte)WebServicesOperationCode.CreateCustomGame;
    }

    /// <summary>
    /// The answer is never cached, so there is nothing to clear before the request is sent.
    /// </summary>
    public void Complete()
    {
    }

    protected override OperationRequest CreateOperationRequest()
    {
        OperationRequest request = new OperationRequest();
        request.OperationCode = GetOperationCode();
        request.Parameters = new Dictionary<byte, object>();
        return request;
    }

    protected override SessionCreationResponseCode ParseResponse(OperationResponse response)
    {
        // The result code comes back under key 168, as with the other custom game operations.
        return (SessionCreationResponseCode)response.Parameters[168];
    }
}
