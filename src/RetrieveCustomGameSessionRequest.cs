/*
 * Cached service request for the current custom game session. It sends operation code 144 with an
 * empty parameter map and turns the response into a snapshot holding the status and, when the
 * session was retrieved, its room info. Clearing the cache drops the stored response.
 */
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Services.Web.Photon;
using Svelto.ServiceLayer;

internal sealed class RetrieveCustomGameSessionRequest : CachedOperation<GameSessionSnapshot>, CustomGameSessionRequest, IServiceRequest, IAnswerOnComplete<GameSessionSnapshot>
{
	public RetrieveCustomGameSessionRequest() : base(StringLookup.Lookup(1458716397), StringLookup.Lookup(1458813938), 0)
	{
	}

	protected override byte GetOperationCode()
	{
		return 144;
	}

	protected override OperationRequest BuildOperationRequest()
	{
		OperationRequest request = new OperationRequest();
		request.OperationCode = GetOperationCode();
		Dictionary<byte, object> parameters = new Dictionary<byte, object>();
		request.Parameters = parameters;
		return request;
	}

	protected override GameSessionSnapshot ParseResponse(OperationResponse response)
	{
		// The status sits under key 168. Any status other than SessionRetrieved yields a snapshot
		// with a null room, and key 169 is then not read.
		CustomGameSessionRetrieveResponse result = (CustomGameSessionRetrieveResponse)response.Parameters[168];
		if (result != CustomGameSessionRetrieveResponse.SessionRetrieved)
		{
			return new GameSessionSnapshot(null, result);
		}
		object sessionData = response.Parameters[169];
		RoomInfo room = new RoomInfo(sessionData);
		return new GameSessionSnapshot(room, result);
	}

	void CustomGameSessionRequest.ClearCache()
	{
		ClearCachedResponse();
	}
}
