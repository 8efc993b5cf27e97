/*
 * Chat request with operation code 10 that sends one name under parameter key 7. On a response it
 * removes the upper-cased name from GlobalState.BlockedNames and answers with a connected
 * SessionEntry whose tags copy the remaining names. Inject must supply the name before the request
 * is built or parsed.
 */
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;

internal sealed class FriendListRequest3 : ChatRequestBase<SessionEntry>, FriendInviteRequest, Svelto.ServiceLayer.IServiceRequest<string>, Svelto.ServiceLayer.IAnswerOnComplete<SessionEntry>, Svelto.ServiceLayer.IServiceRequest
{
    private string _name;

    public FriendListRequest3() : base(StringLookup.Lookup(1458746903), StringLookup.Lookup(1458748824), 0)
    {
    }

    [System.Runtime.CompilerServices.SpecialName]
    protected override byte GetOperationCode()
    {
        return 10;
    }

    public void Inject(string nameToRemove)
    {
        this._name = nameToRemove;
    }

    protected override OperationRequest BuildOperationRequest()
    {
        return new OperationRequest
        {
            OperationCode = this.GetOperationCode(),
            Parameters = new Dictionary<byte, object>
            {
                {
                    7,
                    this._name
                }
            }
        };
    }

    protected override SessionEntry ParseResponse(OperationResponse operationResponse)
    {
        // Only the upper-cased form of the name is removed.
        GlobalState.BlockedNames.Remove(this._name.ToUpper());
        // Tags is a new case-insensitive set, so later changes to BlockedNames do not alter it,
        // and names that differ only in case collapse into one entry.
        return new SessionEntry
        {
            IsConnected = true,
            SessionName = null,
            Tags = new HashSet<string>(GlobalState.BlockedNames, StringComparer.InvariantCultureIgnoreCase)
        };
    }
}
