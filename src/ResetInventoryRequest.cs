using System.Collections.Generic;
using ExitGames.Client.Photon;
using SocialServiceLayer.Photon;

/// <summary>
/// Declines all the player's pending clan invitations at once.
/// </summary>
internal sealed class ResetInventoryRequest : ServiceCommandBase, IRoomAnswerHandler
{
    public ResetInventoryRequest() : base(StringLookup.Lookup(1458746903), SocialOperationCode.DeclineAllClanInvites.ToString(), 0)
    {
    }

    protected override byte GetOperationCode()
    {
        return (byte)SocialOperationCode.DeclineAllClanInvites;
    }

    protected override OperationRequest CreateOperationRequest()
    {
        return new OperationRequest
        {
            OperationCode = GetOperationCode(),
            Parameters = new Dictionary<byte, object>()
        };
    }

    public override void HandleResponse(OperationResponse response)
    {
        // Once they are declined, no invitation is pending any more.
        if (response.ReturnCode == 0)
            SessionCache.lookupByKey = new Dictionary<string, ServerEndpoint>();
    }
}
