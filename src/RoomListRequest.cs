/*
 * Photon operation request that sends a room id and turns the reply into one member entry. The
 * entry goes into a shared cache, and the request returns every cached entry as an array. Inject
 * must set the id before the request is built.
 */
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

internal sealed class RoomListRequest : RequestBase2<ClanMemberEntry[]>, IOperationRequest, IServiceRequest<string>, IAnswerOnComplete<ClanMemberEntry[]>, IServiceRequest
{
	public RoomListRequest() : base(StringLookup.Lookup(1458766119), StringLookup.Lookup(1458766087), 0)
	{
	}

	protected override byte GetOperationCode()
	{
		return 35;
	}

	protected override OperationRequest CreateOperationRequest()
	{
		return new OperationRequest
		{
			OperationCode = this.GetOperationCode(),
			Parameters = new Dictionary<byte, object>
			{
				{
					1,
					this.roomId
				}
			}
		};
	}

	public void Inject(string gmi)
	{
		this.roomId = gmi;
	}

	protected override ClanMemberEntry[] ParseResponse(OperationResponse response)
	{
		string text = (string)response[1];
		bool isFull = (bool)response[13];
		// Key 14 is read only when the room is not full; for a full room the flag count is 0.
		int flagCount = (!isFull) ? ((int)response[14]) : 0;
		int num = (int)response[48];
		ClanMemberEntry entry = new ClanMemberEntry(text, default(ItemState2), new FlagCountMessage(isFull, flagCount), ClanRole.Member, false, num);
		// Dictionary.Add throws if the name is already a key, so the same entry cannot be added twice.
		SessionCache.itemsByKey.Add(entry.Name, entry);
		// Returns all cached entries, not only the one parsed from this response.
		return EnumerableExtensions.ToArray<string, ClanMemberEntry>(SessionCache.itemsByKey.Values);
	}

	private string roomId;
}
