/*
 * Sends a Photon operation with code 44 whose parameter 48 carries the injected ConnectionId's
 * sequence as an int. On reply it stores that sequence as the single entry of GlobalState.ItemIds
 * and returns the injected value. Inject must run before the request is sent.
 */
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

internal sealed class ClanCreationRequest : ServiceRequestBase9<ConnectionId>, IPhotonRequest7, IServiceRequest<ConnectionId>, IAnswerOnComplete<ConnectionId>, IServiceRequest
{
	private ConnectionId request;

	public ClanCreationRequest() : base(StringLookup.Lookup(1458746903), StringLookup.Lookup(1458813484), 0)
	{
	}

	protected override byte GetOperationCode()
	{
		return 44;
	}

	public void Inject(ConnectionId param)
	{
		// Both CreateOperationRequest and ParseResponse read this stored value.
		this.request = param;
	}

	protected override OperationRequest CreateOperationRequest()
	{
		OperationRequest operationRequest = new OperationRequest();
		operationRequest.Parameters = new Dictionary<byte, object>();
		operationRequest.Parameters[48] = Convert.ToInt32(this.request.GetSequence());
		operationRequest.OperationCode = this.GetOperationCode();
		return operationRequest;
	}

	/// <summary>
	/// No field of the response is read, so any reply that reaches this method produces the
	/// injected ConnectionId unchanged.
	/// </summary>
	protected override ConnectionId ParseResponse(OperationResponse operationResponse)
	{
		GlobalState.ItemIds = new uint[]
		{
			this.request.GetSequence()
		};
		return this.request;
	}
}
