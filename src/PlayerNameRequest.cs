/*
 * Chat request that sends a group name with operation code 9. On a response it adds that name to
 * the global blocked-name set and returns a connected session entry whose tags copy that set.
 * Inject must set the name before the request is built, otherwise parameter 7 carries null.
 */
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

internal sealed class PlayerNameRequest : ChatRequestBase<SessionEntry>, FriendInviteAction, IServiceRequest<string>, IAnswerOnComplete<SessionEntry>
{
	string groupName = null;
	
	public PlayerNameRequest() : base(StringLookup.Lookup(1458746903), StringLookup.Lookup(1458748238), 0) { }
	
	protected override byte GetOperationCode()
	{
		return 9;
	}
	
	public void Inject(string injectable)
	{
		groupName = injectable;
	}

	protected override OperationRequest BuildOperationRequest()
	{
		var req = new OperationRequest
		{
			OperationCode = GetOperationCode()
		};
		
		var dictionary = new Dictionary<byte, object>();
		
		dictionary.Add(7, groupName);
		
		req.Parameters = dictionary;
		
		return req;
	}

	protected override SessionEntry ParseResponse(OperationResponse res)
	{
		// The name is added before the copy is made, so the returned tags include it, and the tags
		// compare names case-insensitively.
		GlobalState.BlockedNames.Add(groupName);
	
		var reply = new SessionEntry
		{
			IsConnected = true,
			SessionName = null,
			Tags = new HashSet<string>(GlobalState.BlockedNames, StringComparer.InvariantCultureIgnoreCase)
		};
		
		return reply;
	}
}
