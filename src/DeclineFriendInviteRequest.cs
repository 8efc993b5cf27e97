using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

/// <summary>
/// Declines the friend invite of the injected player, with operation code 2 and the name under
/// parameter 1, and drops that player from the cached friend list.
/// </summary>
internal sealed class DeclineFriendInviteRequest : RequestBase2<IList<Friend>>, RejectFriendInviteRequest, IServiceRequest<string>, IAnswerOnComplete<IList<Friend>>, IServiceRequest
{
	private string friendName;

	public DeclineFriendInviteRequest() : base(StringLookup.Lookup(1458746903), StringLookup.Lookup(1458830189), 0)
	{
	}

	protected override byte GetOperationCode()
	{
		return 2;
	}

	public void Inject(string name)
	{
		friendName = name;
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
		Friend friend = SessionCache.friends.Find(f => f.Name == friendName);
		if (friend != null)
		{
			SessionCache.friends.Remove(friend);
		}
		return SessionCache.friends.AsReadOnly();
	}
}
