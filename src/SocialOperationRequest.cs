/*
 * Sends a parameterless social operation with code 71 over Photon. It passes two looked-up strings
 * and the number 2 to the QuitOnErrorCommand base. On any response it only logs a looked-up
 * message and ignores the response contents.
 */
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

internal sealed class SocialOperationRequest : QuitOnErrorCommand, ISocialRequest, IServiceRequest, IAnswerOnComplete
{
	public SocialOperationRequest()
		: base(StringLookup.Lookup(1458746903), StringLookup.Lookup(1458813128), 2)
	{
	}

	protected override byte GetOperationCode()
	{
		return 71;
	}

	protected override OperationRequest CreateOperationRequest()
	{
		return new OperationRequest
		{
			Parameters = new Dictionary<byte, object>(),
			OperationCode = GetOperationCode()
		};
	}

	public override void HandleResponse(OperationResponse response)
	{
		Utility.Console.Log(StringLookup.Lookup(1458812982));
	}
}
