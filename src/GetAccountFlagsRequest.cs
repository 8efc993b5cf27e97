using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using RCNetwork.Events;
using Simulation.Hardware.Weapons;
using Svelto.ECS;
using Svelto.ServiceLayer;
using UnityEngine;

internal sealed class GetAccountFlagsRequest : ServiceRequestBase9<ClanFlags>, ServiceRequest, IServiceRequest, IAnswerOnComplete<ClanFlags>
{
	public GetAccountFlagsRequest() : base(StringLookup.Lookup(1458746903), StringLookup.Lookup(1458768962), 3)
	{
	}

	protected override byte GetOperationCode()
	{
		return 14;
	}

	public override void Execute()
	{
		// After the first successful parse the flags are cached, and later calls answer from the
		// cache without a request. If no success callback is set, the cached value goes nowhere.
		ClanFlags? cached = GlobalState.PendingRegion;
		if (cached.HasValue)
		{
			if (GetAnswer() != null && GetAnswer().succeed != null)
			{
				GetAnswer().succeed(GlobalState.PendingRegion.Value);
			}
		}
		else
		{
			base.Execute();
		}
	}

	protected override OperationRequest CreateOperationRequest()
	{
		OperationRequest request = new OperationRequest();
		request.Parameters = new Dictionary<byte, object>();
		request.OperationCode = GetOperationCode();
		return request;
	}

	protected override ClanFlags ParseResponse(OperationResponse response)
	{
		// Parameters 10, 11 and 12 must all be present as bools. Otherwise the parse throws and
		// nothing is cached.
		bool value = (bool)response.Parameters[10];
		bool flag = (bool)response.Parameters[11];
		bool flag2 = (bool)response.Parameters[12];
		GlobalState.PendingRegion = new ClanFlags(value, flag, flag2);
		return GlobalState.PendingRegion.Value;
	}
}
