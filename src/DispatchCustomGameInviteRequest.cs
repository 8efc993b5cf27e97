/*
 * Builds and parses the Photon operation that sends a custom game invite. Inject copies the
 * invitee and team flag from its dependency. CreateOperationRequest packs them under keys 171 and
 * 175 with operation code 147, and ParseResponse reads the reply from key 168.
 */
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Services.Web.Photon;

sealed class DispatchCustomGameInviteRequest : ServiceRequestBase9<DispatchCustomGameInviteResponse>, DispatchInviteRequest
{
    bool _isTeamA;
    string _invitee;

    public DispatchCustomGameInviteRequest() : base(StringLookup.Lookup(1458716397), StringLookup.Lookup(1458806365), 0)
    {
    }

    protected override byte GetOperationCode()
    {
        return 147;
    }

    /// <summary>
    /// Must run before CreateOperationRequest; otherwise the invitee is null and the team flag is
    /// false.
    /// </summary>
    public void Inject(DispatchCustomGameInviteDependancy dependency)
    {
        _isTeamA = dependency.IsTeamA;
        _invitee = dependency.Invitee;
    }

    protected override OperationRequest CreateOperationRequest()
    {
        OperationRequest request = new OperationRequest();
        request.OperationCode = GetOperationCode();

        Dictionary<byte, object> parameters = new Dictionary<byte, object>();
        parameters[171] = _invitee;
        parameters[175] = _isTeamA;
        request.Parameters = parameters;

        return request;
    }

    protected override DispatchCustomGameInviteResponse ParseResponse(OperationResponse response)
    {
        return (DispatchCustomGameInviteResponse)response.Parameters[168];
    }
}
