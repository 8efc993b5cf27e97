/*
 * Fetches the user data dictionary with operation code 24 from response parameter 30. It stores
 * the dictionary in SessionCache.userData, so later executions answer from that static cache
 * without a server call.
 */
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

internal sealed class PlayerProfileRequest2 : RequestBase2<Dictionary<string, object>>, GetPrivacyRequest, IServiceRequest, IAnswerOnComplete<Dictionary<string, object>>
{
	public PlayerProfileRequest2()
		: base(StringLookup.Lookup(1458746903), StringLookup.Lookup(1458831061), 0)
	{
	}

	protected override byte GetOperationCode()
	{
		return 24;
	}

	public override void Execute()
	{
		// Once any instance has parsed a response, every later Execute succeeds at once with that
		// same dictionary object, shared by all callers.
		if (SessionCache.userData != null)
		{
			GetAnswer().succeed(SessionCache.userData);
		}
		else
		{
			base.Execute();
		}
	}

	protected override OperationRequest CreateOperationRequest()
	{
		return new OperationRequest
		{
			OperationCode = GetOperationCode()
		};
	}

	protected override Dictionary<string, object> ParseResponse(OperationResponse response)
	{
		Dictionary<string, object> userData = (Dictionary<string, object>)response.Parameters[30];
		// Written before returning, so the cache is filled even if the caller's answer handler
		// throws.
		SessionCache.userData = userData;
		return userData;
	}
}
