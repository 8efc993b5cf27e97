using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

/// <summary>
/// Loads the premium offer: bonus amount, multiplier and duration, in that order.
/// </summary>
internal sealed class PremiumFactorsRequest : ServiceRequestBase9<TallyCounts>, LoadPremiumRequest, Svelto.Tasks.ITask
{
    bool done;

    public PremiumFactorsRequest() : base(StringLookup.Lookup(1458746903), Services.Web.Photon.WebServicesOperationCode.GetPremiumFactors.ToString(), 3)
    {
    }

    public bool isDone
    {
        get { return done; }
    }

    protected override byte GetOperationCode()
    {
        return (byte)Services.Web.Photon.WebServicesOperationCode.GetPremiumFactors;
    }

    protected override OperationRequest CreateOperationRequest()
    {
        return new OperationRequest
        {
            Parameters = new Dictionary<byte, object>(),
            OperationCode = GetOperationCode()
        };
    }

    /// <summary>
    /// The three values come as an array under parameter 15; a missing key throws.
    /// </summary>
    protected override TallyCounts ParseResponse(OperationResponse response)
    {
        int[] values = (int[])response.Parameters[15];
        done = true;
        return new TallyCounts { firstCount = values[0], secondCount = values[1], thirdCount = values[2] };
    }

    protected override void FailWith(Exception exception)
    {
        done = true;
        base.FailWith(exception);
    }
}
