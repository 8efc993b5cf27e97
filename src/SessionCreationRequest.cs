using System.Collections.Generic;
using ExitGames.Client.Photon;
using Services.Web.Photon;
using Svelto.ServiceLayer;

/// <summary>
/// Creates a custom game session with the player as its owner; the answer is cached until
/// ClearCache is called, which the caller does before each creation.
/// </summary>
internal sealed class SessionCreationRequest : CachedOperation<SessionCreationResponseCode>, CreateCustomSessionRequest, IServiceRequest, IAnswerOnComplete<SessionCreationResponseCode>
{
	public SessionCreationRequest() : base(StringLookup.Lookup(1458716397), WebServicesOperationCode.CreateCustomGame.ToString(), 0)
	{
	}

	protected override byte GetOperationCode()
	{
		return (byte)WebServicesOperationCode.CreateCustomGame;
	}

	protected override OperationRequest CreateOperationRequest()
	{
		return new OperationRequest
		{
			OperationCode = GetOperationCode(),
			Parameters = new Dictionary<byte, object>()
		};
	}

	protected override SessionCreationResponseCode ParseResponse(OperationResponse response)
	{
		// Parameter 168 holds the result code, as in the reply to the session retrieval.
		return (SessionCreationResponseCode)response.Parameters[168];
	}

	void CreateCustomSessionRequest.ClearCache()
	{
		ClearCachedResponse();
	}
}
