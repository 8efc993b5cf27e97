/*
 * Looks up one clan by name, answering from SessionCache when it already holds that clan and
 * otherwise sending operation 33 with the name under parameter key 31. Inject sets the name used
 * both for the cache match and for the outgoing request. ParseResponse reads members from key 36,
 * a float from key 51, and name, tag and type from keys 31, 32 and 34. It stores clan, members and
 * float back into SessionCache and returns them as one answer. isDone turns true on a cache hit, a
 * parsed reply or a failure.
 */
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using SocialServiceLayer;

internal sealed class ClanLookupRequest : RequestBase2<ClanDataAnswer>, AnotherClanInfoRequest
{
	[System.Diagnostics.DebuggerBrowsableAttribute((System.Diagnostics.DebuggerBrowsableState)0)]
	private bool done;

	private string requestedClanName;

	public ClanLookupRequest()
		: base(StringLookup.Lookup(1458830472), StringLookup.Lookup(1458830569), 0)
	{
	}

	public bool isDone
	{
		get
		{
			return done;
		}
	}

	private void SetDone(bool a)
	{
		done = a;
	}

	public void Inject(string a)
	{
		requestedClanName = a;
	}

	public override void Execute()
	{
		if (SessionCache.pendingClan != null && SessionCache.itemArray != null)
		{
			float? num = SessionCache.pendingProgress;
			// A cache hit needs all three cache fields set and a case-insensitive name match, so a
			// request for "alpha" is served by a cached "Alpha" without a network call.
			if (num.HasValue && SessionCache.pendingClan.ClanName.Equals(requestedClanName, StringComparison.OrdinalIgnoreCase))
			{
				GetAnswer().succeed(new ClanDataAnswer(SessionCache.pendingClan, SessionCache.itemArray, SessionCache.pendingProgress.Value));
				SetDone(true);
				return;
			}
		}
		base.Execute();
	}

	protected override OperationRequest CreateOperationRequest()
	{
		Dictionary<byte, object> dictionary;
		Dictionary<byte, object> obj = new Dictionary<byte, object>();
		obj.Add(31, requestedClanName);
		dictionary = obj;
		return new OperationRequest
		{
			OperationCode = GetOperationCode(),
			Parameters = dictionary
		};
	}

	protected override void FailWith(Exception a)
	{
		base.FailWith(a);
		SetDone(true);
	}

	protected override ClanDataAnswer ParseResponse(OperationResponse a)
	{
		// A reply without key 31 yields a null answer, marks the request done and leaves the
		// cache unchanged.
		if (!a.Parameters.ContainsKey(31))
		{
			SetDone(true);
			return null;
		}
		Hashtable[] array = (Hashtable[])a.Parameters[36];
		ClanMemberEntry[] array2 = new ClanMemberEntry[array.Length];
		for (int num = 0; num < array.Length; num++)
		{
			Hashtable hashtable = array[num];
			array2[num] = ClanMemberEntry.FromHashtable(hashtable);
		}
		float num2 = (float)a.Parameters[51];
		string clanName = (string)a.Parameters[31];
		string clanTag = (string)a.Parameters[32];
		ClanType clanType = (ClanType)a.Parameters[34];
		ClanInfo clanInfo = new ClanInfo(clanName, clanTag, clanType, array2.Length);
		// Writing the cache here lets a later lookup of the same name take the shortcut in
		// Execute.
		SessionCache.pendingProgress = num2;
		SessionCache.pendingClan = clanInfo;
		SessionCache.itemArray = array2;
		SetDone(true);
		return new ClanDataAnswer(clanInfo, array2, num2);
	}

	[System.Runtime.CompilerServices.SpecialName]
	protected override byte GetOperationCode()
	{
		return 33;
	}
}
