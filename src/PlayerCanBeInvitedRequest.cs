/*
 * Sends the social service one user-name parameter and reads back a bool saying whether that user
 * may be invited. Inject must set the name before CreateOperationRequest builds the request, or
 * the parameter carries null.
 */
using System.Collections.Generic;
using ExitGames.Client.Photon;
using SocialServiceLayer.Photon;
using Svelto.ServiceLayer;

/// <summary>
/// Asks whether the injected player can be invited to a custom game, with operation code 58.
/// </summary>
internal sealed class PlayerCanBeInvitedRequest : RequestBase2<bool>, ValidateInviteeRequest, IServiceRequest<string>, IAnswerOnComplete<bool>, IServiceRequest
{
	private string userName;

	public PlayerCanBeInvitedRequest() : base(StringLookup.Lookup(1458746903), StringLookup.Lookup(1458830189), 0)
	{
	}

	protected override byte GetOperationCode()
	{
		return 58;
	}

	public void Inject(string name)
	{
		userName = name;
	}

	protected override OperationRequest CreateOperationRequest()
	{
		return new OperationRequest
		{
			OperationCode = GetOperationCode(),
			Parameters = new Dictionary<byte, object> { { (byte)SocialParameterCode.GetPlayerCanBeInvitedInputUserName, userName } }
		};
	}

	protected override bool ParseResponse(OperationResponse response)
	{
		// The response must carry a bool under the response code. The value is cast directly, with
		// no check for a missing key.
		return (bool)response.Parameters[(byte)SocialParameterCode.GetPlayerCanBeInvitedResponse];
	}
}
