/*
 * Builds operation 54 with the injected user name, which Inject must set first. It answers with
 * the bool that the response carries under the HasNewPreviousBattleResults key.
 */
using System.Collections.Generic;
using ExitGames.Client.Photon;
using SocialServiceLayer.Photon;
using Svelto.ServiceLayer;

/// <summary>
/// Asks whether the injected player has previous-battle results not yet seen, with operation
/// code 54.
/// </summary>
internal sealed class HasNewPreviousBattleResultsRequest : RequestBase2<bool>, AuthenticateRequest2, IServiceRequest<string>, IAnswerOnComplete<bool>, IServiceRequest
{
	private string userName;

	public HasNewPreviousBattleResultsRequest() : base(StringLookup.Lookup(1458746903), StringLookup.Lookup(1458766780), 0)
	{
	}

	protected override byte GetOperationCode()
	{
		return 54;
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
			Parameters = new Dictionary<byte, object> { { (byte)SocialParameterCode.UserName, userName } }
		};
	}

	protected override bool ParseResponse(OperationResponse response)
	{
		// The response must carry a bool under that key, or the lookup or the cast throws.
		return (bool)response.Parameters[(byte)SocialParameterCode.HasNewPreviousBattleResults];
	}
}
