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

internal sealed class AuthenticateRequest : RequestBase2<InviteRequestResponse>, CheckMembershipRequest, IServiceRequest, IAnswerOnComplete<InviteRequestResponse>
{
	private bool markedAsCached;

	public AuthenticateRequest()
		: base(StringLookup.Lookup(1458746903), StringLookup.Lookup(1458831139), 0)
	{
	}

	[SpecialName]
	protected override byte GetOperationCode()
	{
		return 19;
	}

	public void Execute12()
	{
		markedAsCached = true;
	}

	/// <summary>
	/// When not marked as cached, no request is sent. The answer comes from the session cache, or
	/// null if nothing is cached. Only a marked request reaches the server.
	/// </summary>
	public override void Execute()
	{
		if (markedAsCached)
		{
			base.Execute();
			return;
		}
		if (SessionCache.currentSession != null)
		{
			GetAnswer().succeed(SessionCache.currentSession.Clone());
			return;
		}
		GetAnswer().succeed(null);
	}

	protected override InviteRequestResponse ParseResponse(OperationResponse response)
	{
		Dictionary<byte, object> parameters = response.Parameters;
		// A response without this key yields null and leaves the cached session untouched. When
		// the key is present, the parameters at 13 and 14 are assumed to be present too. Otherwise
		// the cast or the lookup throws.
		if (parameters.ContainsKey(19))
		{
			string value = (string)parameters[19];
			bool value2 = (bool)parameters[13];
			int value3 = (int)parameters[14];
			SessionCache.currentSession = new InviteRequestResponse(value, new FlagCountMessage(value2, value3));
			return SessionCache.currentSession.Clone();
		}
		return null;
	}

	protected override OperationRequest CreateOperationRequest()
	{
		OperationRequest operationRequest = new OperationRequest();
		operationRequest.OperationCode = GetOperationCode();
		return operationRequest;
	}

	/// <summary>
	/// On error the cached session is dropped and the caller still receives a success with null, so
	/// callers must treat null as "no session".
	/// </summary>
	protected override void FailWith(Exception exception)
	{
		Utility.Console.LogError(StringLookup.Lookup(1458831118) + exception);
		SessionCache.currentSession = null;
		GetAnswer().succeed(null);
	}
}
