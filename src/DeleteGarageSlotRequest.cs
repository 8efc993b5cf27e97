using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

/// <summary>
/// Deletes the garage slot of the injected robot; used when more than one slot is unlocked, so
/// the garage keeps a robot.
/// </summary>
internal sealed class DeleteGarageSlotRequest : QuitOnErrorCommand, RefreshRobotRequest
{
    uint slotId;

    public DeleteGarageSlotRequest() : base(StringLookup.Lookup(1458746903), Services.Web.Photon.WebServicesOperationCode.DeleteGarageSlotRequest.ToString(), 0)
    {
    }

    public void Inject(uint robotId)
    {
        slotId = robotId;
    }

    protected override byte GetOperationCode()
    {
        return (byte)Services.Web.Photon.WebServicesOperationCode.DeleteGarageSlotRequest;
    }

    protected override OperationRequest CreateOperationRequest()
    {
        return new OperationRequest
        {
            Parameters = new Dictionary<byte, object> { { 45, (int)slotId } },
            OperationCode = GetOperationCode()
        };
    }
}
