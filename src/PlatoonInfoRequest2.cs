using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using ExitGames.Client.Photon;
using Mothership;
using SocialServiceLayer;
using SocialServiceLayer.Photon;
using Svelto.Command;
using Svelto.Context;
using Svelto.DataStructures;
using Svelto.ECS;
using Svelto.IoC;
using Svelto.Observer;
using Svelto.ServiceLayer;
using Svelto.Tasks;
using Svelto.Ticker.Legacy;
using UnityEngine;

internal sealed class PlatoonInfoRequest2 : ServiceCommandBase, AcceptInviteRequest, IServiceRequest, IAnswerOnComplete
{
	public PlatoonInfoRequest2()
		: base(StringLookup.Lookup(1458746903), StringLookup.Lookup(1458830295), 0)
	{
	}

	[SpecialName]
	protected override byte GetOperationCode()
	{
		return 11;
	}

	public override void HandleResponse(OperationResponse response)
	{
		Dictionary<byte, object> parameters = response.Parameters;
		string playerId = DictionaryParameterExtensions.GetParameter<string>(parameters, SocialParameterCode.PlatoonId);
		string platoonLeader = DictionaryParameterExtensions.GetParameter<string>(parameters, SocialParameterCode.PlatoonLeader);
		PlayerQueueEntry[] array = DictionaryParameterExtensions.GetParameter<PlayerQueueEntry[]>(parameters, SocialParameterCode.UserList);
		// A new roster replaces the cached session, so both caches describe the same state. The
		// published roster is a clone, so subscribers cannot change the cache.
		SessionCache.currentSession = null;
		SessionCache.serviceCache = new RosterList(playerId, platoonLeader);
		// A missing user list makes the array null, and this loop would throw.
		for (int i = 0; i < array.Length; i++)
		{
			SessionCache.serviceCache.AddMember(array[i]);
		}
		GlobalEventBus.Instance().Publish<ChatMessageEvent, RosterList>((RosterList)SessionCache.serviceCache.Clone());
	}

	protected override OperationRequest CreateOperationRequest()
	{
		OperationRequest operationRequest = new OperationRequest();
		return operationRequest;
	}
}
