/*
 * Sends operation 89 with no parameters. It then reads a hashtable from response parameter 96 and
 * copies two integer entries from it into the minimum and maximum of an IntBounds.
 */
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

internal sealed class GetStatsRequest : ServiceRequestBase9<IntBounds>, CollectEarningsRequest, IServiceRequest, IAnswerOnComplete<IntBounds>
{
	public GetStatsRequest() : base(StringLookup.Lookup(1458724175), StringLookup.Lookup(1458806054), 0)
	{
	}

	protected override byte GetOperationCode()
	{
		return 89;
	}

	protected override OperationRequest CreateOperationRequest()
	{
		return new OperationRequest
		{
			OperationCode = GetOperationCode()
		};
	}

	protected override IntBounds ParseResponse(OperationResponse operationResponse)
	{
		// A missing entry or a non-int value makes the unboxing casts below throw.
		Hashtable hashtable = operationResponse.Parameters[96] as Hashtable;
		return new IntBounds
		{
			MinValue = (int)hashtable[StringLookup.Lookup(1458806129)],
			MaxValue = (int)hashtable[StringLookup.Lookup(1458806126)]
		};
	}
}
