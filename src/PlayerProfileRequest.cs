/*
 * Service request that sends one string under parameter 122 with operation code 107 and parses the
 * reply into a CodeValidationResult. Inject must be called before the request is built, because
 * CreateOperationRequest reads the stored string.
 */
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;
using System.Collections.Generic;

internal sealed class PlayerProfileRequest : ServiceRequestBase9<CodeValidationResult>, IRequest, IServiceRequest<string>, IAnswerOnComplete<CodeValidationResult>, IServiceRequest
{
	private string requestParameter;

	public PlayerProfileRequest() : base(StringLookup.Lookup(1458746903), StringLookup.Lookup(1458802891), 0)
	{
	}

	protected override byte GetOperationCode()
	{
		return 107;
	}

	protected override OperationRequest CreateOperationRequest()
	{
		OperationRequest result = new OperationRequest();
		result.Parameters = new Dictionary<byte, object>();
		result.Parameters[122] = this.requestParameter;
		result.OperationCode = this.GetOperationCode();
		return result;
	}

	protected override CodeValidationResult ParseResponse(OperationResponse response)
	{
		// Every reply key read here must be present and hold the cast type, or the indexer throws
		// KeyNotFoundException or the unboxing throws InvalidCastException.
		bool isReady = (bool)response.Parameters[123];
		int code = (int)response.Parameters[124];
		bool isFinal = (bool)response.Parameters[125];
		float score = (float)response.Parameters[126];
		string title = (string)response.Parameters[127];
		string message = (string)response.Parameters[128];
		string subtitle = (string)response.Parameters[133];
		string footer = (string)response.Parameters[155];
		CodeValidationResult result = new CodeValidationResult();
		result.SetIsReady(isReady);
		// The integer is cast to PromotionResultCode without a range check, so unknown codes pass
		// through unchanged.
		result.SetResultCode((PromotionResultCode)code);
		result.SetIsFinal(isFinal);
		result.SetScore(score);
		result.SetTitle(title);
		result.SetMessage(message);
		result.SetSubtitle(subtitle);
		result.SetFooter(footer);
		return result;
	}

	public void Inject(string param)
	{
		this.requestParameter = param;
	}
}
