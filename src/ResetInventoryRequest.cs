/*
 * Sends the decline-all-clan-invites operation with no parameters. When any response arrives, it
 * replaces SessionCache.lookupByKey with a new empty dictionary before the base class handles the
 * response.
 */
using ExitGames.Client.Photon;
using SocialServiceLayer.Photon;

/// <summary>
/// Declines all the player's pending clan invitations (operation DeclineAllClanInvites), then
/// empties the cached invitations.
/// </summary>
internal sealed class ResetInventoryRequest : ServiceCommandBase, IRoomAnswerHandler, Svelto.ServiceLayer.IServiceRequest, Svelto.ServiceLayer.IAnswerOnComplete
{
    public ResetInventoryRequest() : base(StringLookup.Lookup(1458746903), StringLookup.Lookup(1458766418), 0)
    {
    }

    protected override byte GetOperationCode()
    {
        return (byte)SocialOperationCode.DeclineAllClanInvites;
    }

    protected override OperationRequest CreateOperationRequest()
    {
        OperationRequest request = new OperationRequest();
        request.OperationCode = this.GetOperationCode();
        return request;
    }

    public override void HandleOperationResponse(OperationResponse response)
    {
        // The cache is replaced before the base handler runs and whatever the response's result,
        // so code run from the base handler already sees it empty.
        SessionCache.lookupByKey = new System.Collections.Generic.Dictionary<string, ServerEndpoint>();
        base.HandleOperationResponse(response);
    }
}
