/*
 * Request with operation code 54 and no parameters. Its answer is the bool stored under response
 * parameter 135, and the cast expects that parameter to hold a bool.
 */
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

internal sealed class FlagRequest : ServiceRequestBase9<bool>, IOperationMarker, IServiceRequest, IAnswerOnComplete<bool>
{
	public FlagRequest()
	: base("PGW.AuthenticateClientRequest", "PGW.AuthenticateClient", 0)
	{
	}

	protected override byte GetOperationCode()
	{
		return 54;
	}

	protected override OperationRequest CreateOperationRequest()
	{
		return new OperationRequest();
	}

	protected override bool ParseResponse(OperationResponse operationResponse)
	{
		return (bool)operationResponse.Parameters[135];
	}
}
