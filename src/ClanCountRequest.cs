/*
 * Service request that sends operation code 103 with no parameters. It reads an int from response
 * parameter 112 and returns it in a BuffDescriptor with an empty string and zero.
 */
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

internal sealed class ClanCountRequest : ServiceRequestBase9<BuffDescriptor>, ClientVersionRequest, IServiceRequest, IAnswerOnComplete<BuffDescriptor>
{
	public ClanCountRequest()
		: base(StringLookup.Lookup(1458746903), StringLookup.Lookup(1458805259), 0)
	{
	}

	protected override byte GetOperationCode()
	{
		return 103;
	}

	protected override OperationRequest CreateOperationRequest()
	{
		return new OperationRequest
		{
			OperationCode = GetOperationCode()
		};
	}

	protected override BuffDescriptor ParseResponse(OperationResponse response)
	{
		// The cast unboxes, so it throws if parameter 112 is missing or not a boxed int.
		int count = (int)response.Parameters[112];
		return new BuffDescriptor(count, string.Empty, 0);
	}
}
