/*
 * Service request that sends operation 105 with no parameters and builds a ProfileSettings from
 * the response.
 */
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

internal sealed class GetAccountStatusRequest : ServiceRequestBase9<ProfileSettings>, IOperationRequest5, IServiceRequest, IAnswerOnComplete<ProfileSettings>
{
	public GetAccountStatusRequest()
		: base(StringLookup.Lookup(1458746903), StringLookup.Lookup(1458813957), 0)
	{
	}

	protected override byte GetOperationCode()
	{
		// Also read by CreateOperationRequest, so the code sent always matches this value.
		return 105;
	}

	protected override OperationRequest CreateOperationRequest()
	{
		return new OperationRequest
		{
			OperationCode = GetOperationCode()
		};
	}

	/// <summary>
	/// Reads response keys 113 to 119. Bool entries are unboxed directly, so a value of another
	/// type throws, while the two string fields go through ToString.
	/// </summary>
	protected override ProfileSettings ParseResponse(OperationResponse response)
	{
		return new ProfileSettings
		{
			hasHeader = (bool)response.Parameters[113],
			isVisible = (bool)response.Parameters[114],
			title = response.Parameters[115].ToString(),
			subtitle = response.Parameters[116].ToString(),
			hasFooter = (bool)response.Parameters[117],
			isLocked = (bool)response.Parameters[118],
			isSelected = (bool)response.Parameters[119]
		};
	}
}
