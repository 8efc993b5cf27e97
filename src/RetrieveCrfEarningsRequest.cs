/*
 * Asks the web service for the robot shop earnings waiting to be collected. The request carries
 * only the operation code, and the table in the response's parameter 96 gives the range's minimum
 * and maximum.
 */
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

/// <summary>
/// Loads the robot shop earnings waiting to be collected, as the range that GetStatsRequest reads
/// when they are claimed.
/// </summary>
internal sealed class RetrieveCrfEarningsRequest : ServiceRequestBase9<IntBounds>, LoadEarningsRequest
{
    public RetrieveCrfEarningsRequest() : base(StringLookup.Lookup(1458724175), Services.Web.Photon.WebServicesOperationCode.RetrieveCrfEarnings.ToString(), 0)
    {
    }

    protected override byte GetOperationCode()
    {
        return (byte)Services.Web.Photon.WebServicesOperationCode.RetrieveCrfEarnings;
    }

    protected override OperationRequest CreateOperationRequest()
    {
        // No parameters are sent, so the server picks whose earnings to return.
        return new OperationRequest
        {
            OperationCode = GetOperationCode()
        };
    }

    protected override IntBounds ParseResponse(OperationResponse response)
    {
        Hashtable hashtable = (Hashtable)response.Parameters[96];
        // Each value is unboxed straight to int, so an entry stored as any other numeric type
        // throws here.
        return new IntBounds
        {
            MinValue = (int)hashtable[StringLookup.Lookup(1458806129)],
            MaxValue = (int)hashtable[StringLookup.Lookup(1458806126)]
        };
    }
}
