/*
 * Request with operation code 123 and empty parameters, whose answer is an EntityKey built from
 * response parameter 143. Execute skips the network when GlobalState.PendingIndex holds a value,
 * and IProfileRequest.Execute3 clears that value.
 */
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

internal sealed class RoomIdRequest : CompletableOperation<EntityKey>, IProfileRequest, IServiceRequest, IAnswerOnComplete<EntityKey>
{
	public RoomIdRequest()
	: base("PGW.CompleteMatchClientRequest", "PGW.CompleteMatch", 0)
	{
	}

	/// <summary>
	/// A stored id in GlobalState.PendingIndex is answered locally without a network call; otherwise the
	/// request goes to the server.
	/// </summary>
	public override void Execute()
	{
		int? value = GlobalState.PendingIndex;

		if (value.HasValue == true)
		{
			// Without an answer or a success handler, the local id is dropped, but Finish still
			// runs.
			if (this.GetAnswer() != null && this.GetAnswer().succeed != null)
			{
				EntityKey msg = new EntityKey(GlobalState.PendingIndex.Value);
				this.GetAnswer().succeed(msg);
			}
			
			this.Finish();
		}
		else
		{
			base.Execute();
		}
	}
	
	protected override OperationRequest CreateRequest()
	{
		OperationRequest operationRequest = new OperationRequest();
		operationRequest.OperationCode = this.GetOperationCode();
		// Parameters gets an empty dictionary rather than being left unset.
		operationRequest.Parameters = new Dictionary<byte, object>();
		return operationRequest;
	}

	protected override EntityKey ReadResponse(OperationResponse operationResponse)
	{
		int resultID = (int)operationResponse.Parameters[143];
		EntityKey msg = new EntityKey(resultID);
		return msg;
	}

	protected override void FailWith(Exception reason)
	{
		// Finish runs before the base failure handling on every failure.
		this.Finish();
		base.FailWith(reason);
	}

	void IProfileRequest.Execute3()
	{
		GlobalState.PendingIndex = null;
	}

	protected override byte GetOperationCode()
	{
		return 123;
	}
}
