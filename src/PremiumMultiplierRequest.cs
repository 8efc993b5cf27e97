using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

/// <summary>
/// Loads the premium multiplier; callers apply it to recycle values and show it as the premium
/// bonus rate.
/// </summary>
internal sealed class PremiumMultiplierRequest : ServiceRequestBase9<float>, IPremiumMultiplierRequest
{
    public PremiumMultiplierRequest() : base(StringLookup.Lookup(1458746903), Services.Web.Photon.WebServicesOperationCode.LoadRecyclerPremiumMultiplier.ToString(), 3)
    {
    }

    protected override byte GetOperationCode()
    {
        return (byte)Services.Web.Photon.WebServicesOperationCode.LoadRecyclerPremiumMultiplier;
    }

    protected override OperationRequest CreateOperationRequest()
    {
        return new OperationRequest
        {
            Parameters = new Dictionary<byte, object>(),
            OperationCode = GetOperationCode()
        };
    }

    protected override float ParseResponse(OperationResponse response)
    {
        return Convert.ToSingle(response.Parameters[133]);
    }
}
