using System.Collections.Generic;
using ExitGames.Client.Photon;
using Services.Web;
using Services.Web.Photon;
using Svelto.ServiceLayer;

/// <summary>
/// Sends one custom game setting, by name and value as text; the server answers with a AdjustCustomGameConfigResult
/// result under the custom games' result key, 168.
/// </summary>
internal sealed class AdjustCustomGameConfigRequest : ServiceRequestBase9<AdjustCustomGameConfigResult>, IAdjustCustomGameConfigRequest
{
    AdjustCustomGameConfigRequestDependancy change;

    public AdjustCustomGameConfigRequest() : base(StringLookup.Lookup(1458716397), WebServicesOperationCode.AdjustCustomGameConfig.ToString(), 0)
    {
    }

    public void Inject(AdjustCustomGameConfigRequestDependancy dependency)
    {
        change = dependency;
    }

    protected override byte GetOperationCode()
    {
        return (byte)WebServicesOperationCode.AdjustCustomGameConfig;
    }

    protected override OperationRequest CreateOperationRequest()
    {
        return new OperationRequest
        {
            Parameters = new Dictionary<byte, object> { { 176, change.Field }, { 177, change.NewValue } },
            OperationCode = GetOperationCode()
        };
    }

    protected override AdjustCustomGameConfigResult ParseResponse(OperationResponse response)
    {
        return (AdjustCustomGameConfigResult)response[168];
    }
}
