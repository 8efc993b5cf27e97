using System.Collections.Generic;
using ExitGames.Client.Photon;
using Services.Web.Photon;
using Svelto.ServiceLayer;

/// <summary>
/// Creates a robot in a new garage slot from the cells and colours given, under the keys that
/// MachineSaveRequest sends them. A full garage comes back as a server error.
/// </summary>
internal sealed class CreatePrebuiltRobotRequest : QuitOnErrorCommand, ISyncMachineRequest
{
    EncryptionKeys machineData;

    public CreatePrebuiltRobotRequest() : base(StringLookup.Lookup(1458746903), WebServicesOperationCode.CreatePrebuiltRobot.ToString(), 0)
    {
    }

    public void Inject(EncryptionKeys data)
    {
        machineData = data;
    }

    protected override byte GetOperationCode()
    {
        return (byte)WebServicesOperationCode.CreatePrebuiltRobot;
    }

    protected override OperationRequest CreateOperationRequest()
    {
        return new OperationRequest
        {
            Parameters = new Dictionary<byte, object> { { 46, machineData.GetSessionKey() }, { 33, machineData.GetNonce() } },
            OperationCode = GetOperationCode()
        };
    }
}
