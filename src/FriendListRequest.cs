using System.Collections.Generic;
using ExitGames.Client.Photon;

/// <summary>
/// Accepts the friend invite of the injected player: the social server's operation 1 with the
/// name under parameter key 1. On reply the friend is marked accepted in the session's cached
/// list, which is the answer.
/// </summary>
internal sealed class FriendListRequest : RequestBase2<IList<Friend>>, AcceptFriendInviteRequest, Svelto.ServiceLayer.IServiceRequest<string>, Svelto.ServiceLayer.IAnswerOnComplete<IList<Friend>>, Svelto.ServiceLayer.IServiceRequest
{
    private string friendName;

    public FriendListRequest()
        : base(StringLookup.Lookup(1458746903), nameof(FriendListRequest), 0)
    {
    }

    public void Inject(string name)
    {
        friendName = name;
    }

    protected override byte GetOperationCode()
    {
        return (byte)SocialServiceLayer.Photon.SocialOperationCode.AcceptFriend;
    }

    protected override OperationRequest CreateOperationRequest()
    {
        return new OperationRequest
        {
            OperationCode = GetOperationCode(),
            Parameters = new Dictionary<byte, object> { { 1, friendName } }
        };
    }

    protected override IList<Friend> ParseResponse(OperationResponse response)
    {
        Friend friend = SessionCache.friends.Find(candidate => candidate.Name == friendName);
        if (friend != null)
        {
            friend.InviteStatus = FriendInviteStatus.Accepted;
        }
        return SessionCache.friends.AsReadOnly();
    }
}
