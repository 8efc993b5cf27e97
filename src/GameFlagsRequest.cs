using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

internal sealed class GameFlagsRequest : ServiceRequestBase9<RoomAccess>, ConfirmRequest, IServiceRequest, IAnswerOnComplete<RoomAccess>
{
	public GameFlagsRequest() : base(StringLookup.Lookup(1458756945), StringLookup.Lookup(1458811702), 0)
	{
	}

	protected override byte GetOperationCode()
	{
		return 122;
	}

	protected override OperationRequest CreateOperationRequest()
	{
		return new OperationRequest
		{
			OperationCode = this.GetOperationCode(),
			Parameters = new Dictionary<byte, object>()
		};
	}

	protected override RoomAccess ParseResponse(OperationResponse response)
	{
		// Parameters 140 to 142 must all be present as bools, or the indexer or cast throws.
		bool firstFlag = (bool)response.Parameters[140];
		bool secondFlag = (bool)response.Parameters[141];
		bool thirdFlag = (bool)response.Parameters[142];
		// The order is not the same as the keys: the RoomAccess arguments are 140, 142, 141.
		return new RoomAccess(firstFlag, thirdFlag, secondFlag);
	}
}
