/*
 * Builds operation 101 carrying the injected server player session id, which Inject must set
 * first; if it is never set, zero is sent.
 */
using System;
using System.Collections;
using System.Collections.Generic;

internal sealed class CounterSyncRequest : QuitOnErrorCommand, IOperationRequest4, Svelto.ServiceLayer.IServiceRequest<int>
{
	int serverPlayerSessionID;

	public CounterSyncRequest() : base(StringLookup.Lookup(1458756945), StringLookup.Lookup(1458804637), 0) { }

	protected override byte GetOperationCode()
	{
		return 101;
	}

	public void Inject(int param1)
	{
		this.serverPlayerSessionID = param1;
	}

	protected override ExitGames.Client.Photon.OperationRequest CreateOperationRequest()
	{
		var result = new ExitGames.Client.Photon.OperationRequest();
		result.Parameters = new System.Collections.Generic.Dictionary<byte, object>();
		// Key 94 holds the session id, boxed as an int.
		result.Parameters[94] = serverPlayerSessionID;

		result.OperationCode = GetOperationCode();

		return result;
	}
}
