using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Services.Web.Photon;
using Svelto.ServiceLayer;

/// <summary>
/// Loads the selected robot's loadout: its name, weapon order and control settings, under the
/// keys that MachineSaveRequest and ControlSettingsRequest2 send. Cost, capacity and slot count
/// are not in the answer and stay 0.
/// </summary>
internal sealed class LoadMachineLoadoutRequest : ServiceRequestBase9<LoadoutSettings>, ProfileRequest2
{
    public LoadMachineLoadoutRequest() : base(StringLookup.Lookup(1458746903), WebServicesOperationCode.LoadMachineRequest.ToString(), 3)
    {
    }

    protected override byte GetOperationCode()
    {
        return (byte)WebServicesOperationCode.LoadMachineRequest;
    }

    protected override OperationRequest CreateOperationRequest()
    {
        return new OperationRequest
        {
            Parameters = new Dictionary<byte, object>(),
            OperationCode = GetOperationCode()
        };
    }

    protected override LoadoutSettings ParseResponse(OperationResponse response)
    {
        LoadoutSettings settings = new LoadoutSettings();
        settings.Label = (string)response.Parameters[54];
        settings.Layout = new MachineWeaponOrder((int[])response.Parameters[52]);
        settings.Controls = new ControlSettings(Convert.ToInt32(response.Parameters[59]), (bool[])response.Parameters[60]);
        return settings;
    }
}
