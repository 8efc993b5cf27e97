/*
 * Requests one robot's setup from the web service and unpacks the reply into a GameSetupData.
 * Inject chooses the slot before the request is built; the reply's fields are decoded in turn, and
 * isDone becomes true after a full parse or after a failure.
 */
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

/// <summary>
/// Loads a robot: the garage slot given, or the selected one when none is given. The answer uses
/// the keys that MachineSaveRequest and ControlSettingsRequest2 send: slot id, cells, weapon order
/// and control settings.
/// </summary>
internal sealed class LoadRobotInSlotRequest : ServiceRequestBase9<GameSetupData>, IProfileRequestUint
{
    uint? slotId;
    bool done;

    public LoadRobotInSlotRequest() : base(StringLookup.Lookup(1458746903), Services.Web.Photon.WebServicesOperationCode.LoadMachineRequest.ToString(), 3)
    {
    }

    public bool isDone
    {
        get { return done; }
    }

    public void Inject(uint? slot)
    {
        slotId = slot;
    }

    protected override byte GetOperationCode()
    {
        return (byte)Services.Web.Photon.WebServicesOperationCode.LoadMachineRequest;
    }

    protected override OperationRequest CreateOperationRequest()
    {
        OperationRequest request = new OperationRequest
        {
            Parameters = new Dictionary<byte, object>(),
            OperationCode = GetOperationCode()
        };
        // Without a slot, parameter 45 is left out of the request entirely.
        if (slotId.HasValue)
        {
            request.Parameters[45] = (int)slotId.Value;
        }
        return request;
    }

    protected override GameSetupData ParseResponse(OperationResponse response)
    {
        GameSetupData data = new GameSetupData();
        // Convert.ToUInt32 accepts whichever numeric type the reply holds, so an int 7 becomes 7u;
        // a negative value throws OverflowException.
        data.secondaryId = Convert.ToUInt32(response.Parameters[45]);
        data.machineInfo = new MachineModel((byte[])response.Parameters[46]);
        data.qualityProfile = new MachineWeaponOrder((int[])response.Parameters[52]);
        data.controlSettings = new ControlSettings(Convert.ToInt32(response.Parameters[59]), (bool[])response.Parameters[60]);
        // Reached only when all four fields decoded; a throw above leaves done unchanged here.
        done = true;
        return data;
    }

    protected override void FailWith(Exception exception)
    {
        done = true;
        base.FailWith(exception);
    }
}
