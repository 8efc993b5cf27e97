using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

/// <summary>
/// Photon social operation with an empty parameter set; the response is only logged.
/// </summary>
internal sealed class SocialOperationRequest : QuitOnErrorCommand, ISocialRequest, IServiceRequest, IAnswerOnComplete
{
	public SocialOperationRequest()
		: base(StringLookup.Lookup(1458746903), StringLookup.Lookup(1458813128), 2)
	{
	}

	/// <summary>
	/// Operation code sent to the server; must match what the server expects.
	/// </summary>
	protected override byte OperationCode
	{
		get
		{
			return 71;
		}
	}

	protected override OperationRequest CreateRequest()
	{
		return new OperationRequest
		{
			Parameters = new Dictionary<byte, object>(),
			OperationCode = OperationCode
		};
	}

	protected override void OnResponse(OperationResponse response)
	{
		Utility.Console.Log(StringLookup.Lookup(1458812982));
	}
}
