using System.Collections.Generic;
using ExitGames.Client.Photon;
using SocialServiceLayer.Photon;
using Svelto.ServiceLayer;

/// <summary>
/// Tells the web services that the crate that a key names was opened, so that its contents go
/// into the player's inventory before the pending crates are fetched again. It is the loot batch
/// operation that fetches the pending crates, sent with the opened crate's id in the list of ids
/// that the fetch sends empty.
/// </summary>
internal sealed class IdMapRequest : ServiceRequestBase9<bool>, FlushCrateService, IServiceRequest<ResourceKey>, IAnswerOnComplete<bool>, IServiceRequest
{
    private ResourceKey crate;

    public IdMapRequest() : base(StringLookup.Lookup(1458746903), StringLookup.Lookup(1458807284), 0)
    {
    }

    public void Inject(ResourceKey crateKey)
    {
        this.crate = crateKey;
    }

    protected override byte GetOperationCode()
    {
        return 78;
    }

    protected override OperationRequest CreateOperationRequest()
    {
        OperationRequest request = new OperationRequest();
        request.Parameters = new Dictionary<byte, object>();
        request.Parameters[(byte)SocialParameterCode.AllGuildsData] = new string[] { this.crate.Key };
        request.OperationCode = this.GetOperationCode();
        return request;
    }

    /// <summary>
    /// The crate list kept from the last fetch no longer holds, so the next fetch asks the server.
    /// </summary>
    protected override bool ParseResponse(OperationResponse response)
    {
        GlobalState.PendingOffers = null;
        return true;
    }
}
