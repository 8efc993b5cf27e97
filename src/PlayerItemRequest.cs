/*
 * Cached service request that sends operation code 145 with an empty parameter dictionary. It
 * returns response parameter 168 cast to LoginResult.
 */
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

internal sealed class PlayerItemRequest : CachedOperation<LoginResult>, ConnectRequest, IServiceRequest, IAnswerOnComplete<LoginResult>
{
	public PlayerItemRequest()
		: base(StringLookup.Lookup(1458716397), StringLookup.Lookup(1458808431), 0)
	{
	}

	protected override byte GetOperationCode()
	{
		return 145;
	}

	protected override OperationRequest CreateOperationRequest()
	{
		OperationRequest request = new OperationRequest();
		request.OperationCode = GetOperationCode();
		request.Parameters = new Dictionary<byte, object>();
		return request;
	}

	protected override LoginResult ParseResponse(OperationResponse response)
	{
		return (LoginResult)response[168];
	}

	/// <summary>
	/// Reachable only through the ConnectRequest interface. It hands off to the base class's
	/// ClearCachedResponse.
	/// </summary>
	void ConnectRequest.ClearCache()
	{
		ClearCachedResponse();
	}
}
