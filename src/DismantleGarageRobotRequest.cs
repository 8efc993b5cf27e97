using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

/// <summary>
/// Dismantles the robot of the injected garage slot; used when it is the only unlocked slot, so
/// the slot stays and only its robot goes.
/// </summary>
internal sealed class DismantleGarageRobotRequest : QuitOnErrorCommand, DismantleRobotRequest
{
    uint slotId;

    public DismantleGarageRobotRequest() : base(StringLookup.Lookup(1458746903), Services.Web.Photon.WebServicesOperationCode.DismantleRobotRequest.ToString(), 0)
    {
    }

    public void Inject(uint robotId)
    {
        slotId = robotId;
    }

    protected override byte GetOperationCode()
    {
        return (byte)Services.Web.Photon.WebServicesOperationCode.DismantleRobotRequest;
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
