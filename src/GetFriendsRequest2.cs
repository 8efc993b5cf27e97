/*
 * Service request with operation code 3 that sends one friend name as parameter 1. On response, it
 * removes the matching friend from SessionCache.friends, publishes the updated list with the
 * current username on the global event bus, and returns the list read-only. Inject must set the
 * name before the request is created.
 */
using System;
using System.Collections.Generic;
using Authentication;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

internal sealed class GetFriendsRequest2 : RequestBase2<IList<Friend>>, FriendsByNameRequest, IServiceRequest<string>, IAnswerOnComplete<IList<Friend>>, IServiceRequest
{
	private string friendName;

	public GetFriendsRequest2() : base(StringLookup.Lookup(1458746903), StringLookup.Lookup(1458766533), 0)
	{
	}

	protected override byte GetOperationCode()
	{
		return 3;
	}

	public void Inject(string name)
	{
		this.friendName = name;
	}

	protected override OperationRequest CreateOperationRequest()
	{
		OperationRequest operationRequest = new OperationRequest();
		operationRequest.OperationCode = this.GetOperationCode();
		Dictionary<byte, object> parameters = new Dictionary<byte, object>();
		parameters[1] = this.friendName;
		operationRequest.Parameters = parameters;
		return operationRequest;
	}

	protected override IList<Friend> ParseResponse(OperationResponse a)
	{
		// Find returns the first friend whose Name equals friendName, so with duplicate names only
		// one entry is removed. If none matches, an error is logged and the list is published
		// unchanged.
		Friend friend = SessionCache.friends.Find(new Predicate<Friend>(this.MatchesFriendName));
		if (friend != null)
		{
			SessionCache.friends.Remove(friend);
		}
		else
		{
			Utility.Console.LogError(StringLookup.Lookup(1458766382));
		}
		GlobalEventBus.Instance().Publish<FriendStatusEvent, FriendListEntry>(new FriendListEntry(User.Instance().Username, SessionCache.friends.AsReadOnly()));
		// AsReadOnly wraps the same list, so later changes to SessionCache.friends show through
		// the returned value.
		return SessionCache.friends.AsReadOnly();
	}

	private bool MatchesFriendName(Friend friend)
	{
		return friend.Name == this.friendName;
	}
}
