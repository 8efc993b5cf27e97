/*
 * Sends a remove-friend operation (code 5) with the friend's name under parameter key 1. When the
 * reply is parsed, it drops that friend from the local session cache and returns the cached list.
 */
using System.Collections.Generic;
using ExitGames.Client.Photon;

internal sealed class RemoveFriendRequest : RequestBase2<System.Collections.Generic.IList<Friend>>, CancelFriendInviteRequest, Svelto.ServiceLayer.IServiceRequest<string>, Svelto.ServiceLayer.IAnswerOnComplete<System.Collections.Generic.IList<Friend>>, Svelto.ServiceLayer.IServiceRequest
{
    private string friendName;

    public RemoveFriendRequest()
    : base(StringLookup.Lookup(1458746903), StringLookup.Lookup(1458830189), 0)
    {
    }

    [System.Runtime.CompilerServices.SpecialName]
    protected override byte GetOperationCode() => 5;

    public void Inject(string a)
    {
        friendName = a;
    }

    protected override ExitGames.Client.Photon.OperationRequest CreateOperationRequest()
    {
        return new ExitGames.Client.Photon.OperationRequest
        {
            OperationCode = GetOperationCode(),
            Parameters = new System.Collections.Generic.Dictionary<byte, object>
            {
                {
                    1,
                    friendName
                }
            }
        };
    }

    /// <summary>
    /// The response contents are not read. The first cached friend whose name matches is removed,
    /// so with duplicate names only one entry goes, and with no match the list is unchanged. The
    /// read-only view reflects the live list, not a copy.
    /// </summary>
    protected override System.Collections.Generic.IList<Friend> ParseResponse(ExitGames.Client.Photon.OperationResponse a)
    {
        Friend friend = SessionCache.friends.Find(IsRequestedFriend);
        if (friend != null)
        {
            SessionCache.friends.Remove(friend);
        }

        return SessionCache.friends.AsReadOnly();
    }

    /// <summary>
    /// Exact, case-sensitive comparison against the name given to Inject.
    /// </summary>
    private bool IsRequestedFriend(Friend a)
    {
        return a.Name == friendName;
    }
}
