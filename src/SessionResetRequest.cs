/*
 * Service request that sends a Photon operation using the LeaveClan code with no parameters. On a
 * response it clears the cached clan and replaces the member dictionary with an empty one before
 * the base response handling runs.
 */
using ExitGames.Client.Photon;

internal sealed class SessionResetRequest : ServiceCommandBase, ISessionResetRequest, Svelto.ServiceLayer.IServiceRequest, Svelto.ServiceLayer.IAnswerOnComplete
{
    public SessionResetRequest() : base(StringLookup.Lookup(1458766071), StringLookup.Lookup(1458766034), 0)
    {
    }
    protected override byte GetOperationCode()
    {
        return (byte)SocialServiceLayer.Photon.SocialOperationCode.LeaveClan;
    }
    protected override OperationRequest CreateOperationRequest()
    {
        OperationRequest request = new OperationRequest();
        request.OperationCode = this.GetOperationCode();
        return request;
    }
    public override void HandleOperationResponse(OperationResponse response)
    {
        // The cache is reset before the base handler, so anything the base handling triggers
        // already sees the emptied state.
        SessionCache.currentClan = null;
        SessionCache.itemsByKey = new System.Collections.Generic.Dictionary<string, ClanMemberEntry>();
        base.HandleOperationResponse(response);
    }
}
