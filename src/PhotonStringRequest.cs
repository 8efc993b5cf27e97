/*
 * Photon request that sends operation code 106 with no parameters and returns the response
 * parameter under key 120 as a string.
 */
using System;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

internal sealed class PhotonStringRequest : ServiceRequestBase9<string>, env, IServiceRequest, IAnswerOnComplete<string>
{
	public PhotonStringRequest() : base("EmailText", "emailDomain", 0)
	{
	}

	protected override byte GetOperationCode()
	{
		return 106;
	}

	protected override OperationRequest CreateOperationRequest()
	{
		return new OperationRequest
		{
			OperationCode = this.GetOperationCode()
		};
	}

	protected override string ParseResponse(OperationResponse operationResponse)
	{
		// Whatever object sits under key 120 is passed through Convert.ToString.
		string result = Convert.ToString(operationResponse.Parameters[120]);
		return result;
	}
}
