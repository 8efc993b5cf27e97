/*
 * Sends operation 20 with an empty parameter table and turns the reply into a FlaggedMessage built
 * from a bool and a string.
 */
using ExitGames.Client.Photon;
using Services.Web.Photon;
using System.Collections.Generic;

internal sealed class AccountStatusRequest : ServiceRequestBase9<FlaggedMessage>, VersionCheckRequest, Svelto.ServiceLayer.IServiceRequest, Svelto.ServiceLayer.IAnswerOnComplete<FlaggedMessage>
{
	public AccountStatusRequest() : base("PlatoonRequestJoin", "J12", 3)
	{
	}

	protected override byte GetOperationCode()
	{
		return 20;
	}

	protected override OperationRequest CreateOperationRequest()
	{
		return new OperationRequest
		{
			Parameters = new Dictionary<byte, object>(),
			OperationCode = this.GetOperationCode()
		};
	}

	protected override FlaggedMessage ParseResponse(OperationResponse response)
	{
		// Both keys must be present in the reply or the indexer throws, and a value of another
		// type fails the cast.
		bool flag = (bool)response.Parameters[(byte)20];
		string text = (string)response.Parameters[(byte)19];
		return new FlaggedMessage(flag, text);
	}
}
