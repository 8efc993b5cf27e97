/*
 * Sends a Photon operation with code 127 and an empty parameter set, then reads the reply.
 * ParseResponse returns the boolean in response parameter 147 and merges the string-to-int map in
 * parameter 73 into the shared GlobalState.IdRemap, parsing each key as hexadecimal.
 */
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

internal sealed class FlagStatusRequest : CompletableOperation<bool>, IPhotonRequest5, IServiceRequest, IAnswerOnComplete<bool>
{
	public FlagStatusRequest() : base("AccountManagement", "CollectPlayerCoinBonus", 0)
	{
	}

	protected override byte GetOperationCode()
	{
		return 127;
	}

	protected override OperationRequest CreateOperationRequest()
	{
		return new OperationRequest
		{
			Parameters = new Dictionary<byte, object>(),
			OperationCode = this.GetOperationCode()
		};
	}

	protected override void FailWith(System.Exception exception)
	{
		// Finish runs before the base class handles the failure.
		this.Finish();
		base.FailWith(exception);
	}

	protected override bool ParseResponse(OperationResponse operationResponse)
	{
		bool result = System.Convert.ToBoolean(operationResponse.Parameters[147]);
		if (GlobalState.IdRemap == null)
		{
			// Created lazily and never cleared here, so entries from earlier responses stay; a
			// repeated key is overwritten by the newer value.
			GlobalState.IdRemap = new Dictionary<uint, uint>();
		}
		Dictionary<string, int> dictionary = operationResponse.Parameters[73] as Dictionary<string, int>;
		foreach (KeyValuePair<string, int> current in dictionary)
		{
			// Example: key "1A" with value 5 stores IdRemap[26] = 5.
			uint key = System.Convert.ToUInt32(current.Key, 16);
			uint value = System.Convert.ToUInt32(current.Value);
			GlobalState.IdRemap[key] = value;
		}
		return result;
	}
}
