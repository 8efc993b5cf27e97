/*
 * Fetches the friend list and keeps it in SessionCache.friends. Execute takes one of three paths:
 * when the ready flag is set it clears the cache and goes to the server; when a cache exists it
 * answers from it without a request; otherwise it sends a request. ParseResponse fills the cache
 * and attaches each friend's flag count from the status tables. Both parsing and failure mark the
 * request done.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;
using Svelto.Tasks;

internal sealed class GetFriendsRequest : RequestBase2<FriendListHolder>, FriendListRequest2, ITask, IServiceRequest, IAnswerOnComplete<FriendListHolder>, IAbstractTask
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool loaded;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool done;

	public GetFriendsRequest()
		: base(StringLookup.Lookup(1458746903), StringLookup.Lookup(1458830344), 0)
	{
	}

	[SpecialName]
	protected override byte GetOperationCode()
	{
		return 4;
	}

	[SpecialName]
	public bool GetIsReady()
	{
		return loaded;
	}

	[SpecialName]
	public void SetIsReady(bool value)
	{
		loaded = value;
	}

	public bool isDone
	{
		get
		{
			return done;
		}
	}

	public override void Execute()
	{
		// The flag stays set after this call, so every Execute refetches until SetIsReady(false)
		// is called.
		if (GetIsReady())
		{
			SessionCache.friends = null;
			base.Execute();
			return;
		}
		if (SessionCache.friends != null)
		{
			SetDone(true);
			// The cached answer is delivered only if a success callback was supplied, but the
			// request is marked done either way.
			if (GetAnswer() != null && GetAnswer().succeed != null)
			{
				GetAnswer().succeed(new FriendListHolder(SessionCache.friends.AsReadOnly()));
			}
			return;
		}
		base.Execute();
	}

	protected override OperationRequest CreateOperationRequest()
	{
		OperationRequest result = new OperationRequest();
		result.Parameters = new Dictionary<byte, object>();
		result.OperationCode = GetOperationCode();
		return result;
	}

	protected override FriendListHolder ParseResponse(OperationResponse response)
	{
		SetDone(true);
		Friend[] friends = (Friend[])response.Parameters[5];
		SessionCache.friends = new List<Friend>(friends);
		Hashtable[] statuses = (Hashtable[])response.Parameters[9];
		for (int i = 0; i < friends.Length; i++)
		{
			Friend friend = friends[i];
			// Statuses are matched to friends by name with a linear scan; a friend with no
			// matching entry keeps whatever flag count it already had.
			for (int j = 0; j < statuses.Length; j++)
			{
				if (friend.Name == (string)statuses[j][StringLookup.Lookup(1458747110)])
				{
					friend.SetFlagCount(new FlagCountMessage((bool)statuses[j][StringLookup.Lookup(1458747091)], (int)statuses[j][StringLookup.Lookup(1458746918)]));
					break;
				}
			}
		}
		return new FriendListHolder(SessionCache.friends.AsReadOnly());
	}

	protected override void FailWith(System.Exception exception)
	{
		SetDone(true);
		base.FailWith(exception);
	}

	private void SetDone(bool value)
	{
		done = value;
	}
}
