using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using RCNetwork.Events;
using Simulation.Hardware.Weapons;
using Svelto.ECS;
using Svelto.ServiceLayer;
using UnityEngine;

internal sealed class SyncOperationRequest : ServiceCommandBase, SetPlayerStatusRequest, IServiceRequest<NamedValue>, IAnswerOnComplete
{
	public SyncOperationRequest() : base(StringLookup.Lookup(1458746903), StringLookup.Lookup(1458767186), 0)
	{
	}

	private NamedValue _namedValue;

	protected override byte GetOperationCode()
	{
		return 17;
	}

	public void Inject(NamedValue namedValue)
	{
		_namedValue = namedValue;
	}

	/// <summary>
	/// Applies the change to the cached member state and only then publishes. The published roster
	/// is a clone, so listeners cannot change the cache through it.
	/// </summary>
	public override void HandleResponse(OperationResponse response)
	{
		SessionCache.serviceCache.SetMemberState(_namedValue.Name, _namedValue.Value);
		GlobalEventBus.Instance().Publish<ChatMessageEvent, RosterList>((RosterList)SessionCache.serviceCache.Clone());
	}

	protected override OperationRequest CreateOperationRequest()
	{
		OperationRequest request = new OperationRequest();
		request.OperationCode = GetOperationCode();
		request.Parameters = new Dictionary<byte, object>();
		request.Parameters[3] = _namedValue.Value;
		return request;
	}
}
