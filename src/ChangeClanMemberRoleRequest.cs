/*
 * Builds a rank-change request from an injected NamedRequest, whose Name picks the member and
 * whose Payload is the new rank. Inject must come first. The answer is built from the local
 * session cache, not from the response.
 */
using System.Collections.Generic;
using ExitGames.Client.Photon;
using SocialServiceLayer.Photon;
using Svelto.ServiceLayer;

/// <summary>
/// Gives the named clan member the injected rank, with operation code 38, and answers with the
/// cached members, that member's rank changed.
/// </summary>
internal sealed class ChangeClanMemberRoleRequest : RequestBase2<ClanMemberEntry[]>, ChangeRoleRequest, IServiceRequest<NamedRequest>, IAnswerOnComplete<ClanMemberEntry[]>, IServiceRequest
{
	private NamedRequest change;

	public ChangeClanMemberRoleRequest() : base(StringLookup.Lookup(1458766448), StringLookup.Lookup(1458766418), 0)
	{
	}

	protected override byte GetOperationCode()
	{
		return 38;
	}

	public void Inject(NamedRequest request)
	{
		change = request;
	}

	protected override OperationRequest CreateOperationRequest()
	{
		return new OperationRequest
		{
			OperationCode = GetOperationCode(),
			Parameters = new Dictionary<byte, object>
			{
				{ (byte)SocialParameterCode.UserName, change.Name },
				{ (byte)SocialParameterCode.ClanMemberRank, (int)change.Payload }
			}
		};
	}

	protected override ClanMemberEntry[] ParseResponse(OperationResponse response)
	{
		ClanMemberEntry member;
		// A name missing from the cache leaves the cache untouched; all cached members still come
		// back, in the cache's value order.
		if (SessionCache.itemsByKey.TryGetValue(change.Name, out member))
		{
			member.SetRole(change.Payload);
		}
		return EnumerableExtensions.ToArray<string, ClanMemberEntry>(SessionCache.itemsByKey.Values);
	}
}
