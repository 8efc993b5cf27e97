/*
 * Requests clan info through the GetClanInfo operation and keeps the parsed result in
 * SessionCache, so later instances can answer from memory without a server round trip. Execute
 * chooses the path: a completed save clears the cache and forces a fresh request, a full cache
 * answers at once, and anything else goes to the base request. ParseResponse both builds the
 * ClanDataAnswer and refills the cache, and FailWith still marks the request done so callers
 * polling isDone see it finish.
 */
using System;
using System.Diagnostics;
using Svelto.Tasks;
using Svelto.ServiceLayer;
using System.Collections.Generic;
using Long = System.Int64;


internal sealed class ClanListRequest2 : RequestBase2<ClanDataAnswer>, ISaveRequest, IServiceRequest, IAnswerOnComplete<ClanDataAnswer>, ITask, IAbstractTask
{
	/// <summary>
	/// Set by ParseResponse, FailWith and the cached path in Execute; read through isDone.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool done;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool saveComplete;

	public ClanListRequest2():base(StringLookup.Lookup(1458830472), StringLookup.Lookup(1458830569), 0)
	{
	}

	public bool isDone
	{
		get
		{
			return done;
		}
	}

	private void SetDone(bool value)
	{
		done = value;
	}

	public bool IsSaveComplete()
	{
		return saveComplete;
	}

	public void SetSaveComplete(bool value)
	{
		saveComplete = value;
	}

	protected override byte GetOperationCode()
	{
		return (byte)SocialServiceLayer.Photon.SocialOperationCode.GetClanInfo;
	}

	override protected global::ExitGames.Client.Photon.OperationRequest CreateOperationRequest()
	{
		return new global::ExitGames.Client.Photon.OperationRequest
		{
			OperationCode = GetOperationCode()
		};
	}

	override protected ClanDataAnswer ParseResponse(global::ExitGames.Client.Photon.OperationResponse response)
	{
		SetDone(true);
		// With no clan name parameter, null is returned and SessionCache is left as it was.
		if (!response.Parameters.ContainsKey((byte)SocialServiceLayer.Photon.SocialParameterCode.ClanName))
		{
			return null;
		}
		ClanMemberEntry[] members;
		int i;
		int j;
		global::ExitGames.Client.Photon.Hashtable[] memberTables = (global::ExitGames.Client.Photon.Hashtable[])response.Parameters[(byte)SocialServiceLayer.Photon.SocialParameterCode.ClanMembers];
		members = new ClanMemberEntry[memberTables.Length];
		for (i = 0; i < memberTables.Length; i++)
		{
			global::ExitGames.Client.Photon.Hashtable memberTable = memberTables[i];
			members[i] = ClanMemberEntry.FromHashtable(memberTable);
		}

		float progress = (float)response.Parameters[(byte)51];
		string clanName = (string)response.Parameters[(byte)SocialServiceLayer.Photon.SocialParameterCode.ClanName];
		string clanDescription = (string)response.Parameters[(byte)SocialServiceLayer.Photon.SocialParameterCode.ClanDescription];
		SocialServiceLayer.ClanType clanType = (SocialServiceLayer.ClanType)response.Parameters[(byte)SocialServiceLayer.Photon.SocialParameterCode.ClanType];
		SocialServiceLayer.ClanInfo clanInfo = new SocialServiceLayer.ClanInfo(clanName, clanDescription, clanType, members.Length);
		SessionCache.pendingProgress = progress;
		SessionCache.currentClan = clanInfo;
		// A fresh case-insensitive map replaces the old one, so two members whose names differ
		// only in case collide and Add below throws.
		SessionCache.itemsByKey = new Dictionary<string, ClanMemberEntry>(StringComparer.OrdinalIgnoreCase);
		for (j = 0; j < members.Length; j++)
		{
			ClanMemberEntry member = members[j];
			SessionCache.itemsByKey.Add(member.Name, member);
		}

		return new ClanDataAnswer(clanInfo, members, progress);
	}

	override protected void FailWith(global::System.Exception exception)
	{
		SetDone(true);
		base.FailWith(exception);
	}

	override public void Execute()
	{
		// A completed save empties both cache fields before the base request runs, so the response
		// rebuilds them.
		if (IsSaveComplete())
		{
			SessionCache.currentClan = null;
			SessionCache.itemsByKey = null;
			base.Execute();
			return;
		}

		// The cached answer is used only when clan, member map and progress are all present;
		// members are taken from the map's values, whose order Dictionary does not promise to
		// match the server's.
		if (SessionCache.currentClan != null && SessionCache.itemsByKey != null)
		{
			float? cachedProgress = SessionCache.pendingProgress;
			if (cachedProgress != null)
			{
				SetDone(true);
				// With no success callback attached the request is still marked done, only nobody
				// is notified.
				if (GetAnswer() != null && GetAnswer().succeed != null)
				{
					GetAnswer().succeed(new ClanDataAnswer(SessionCache.currentClan, EnumerableExtensions.ToArray<string, ClanMemberEntry>(SessionCache.itemsByKey.Values), SessionCache.pendingProgress.Value));
				}

				return;
			}
		}

		base.Execute();
	}
}
