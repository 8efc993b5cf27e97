using System.Collections.Generic;
using ExitGames.Client.Photon;
using Services.Web.Photon;
using Svelto.ServiceLayer;

/// <summary>
/// Submits the robot of a garage slot with its name, description and thumbnail; answers true once
/// the server has taken it. The slot and the name go under the keys that the robot save request
/// uses for them.
/// </summary>
internal sealed class UploadScreenshotRequest : ServiceRequestBase9<bool>, IScreenshotRequest
{
	private ItemInfo2 info;

	public UploadScreenshotRequest() : base(StringLookup.Lookup(1458746903), WebServicesOperationCode.SubmitCrfRobot.ToString(), 0)
	{
	}

	public void Inject(ItemInfo2 uploadInfo)
	{
		info = uploadInfo;
	}

	protected override byte GetOperationCode()
	{
		return (byte)WebServicesOperationCode.SubmitCrfRobot;
	}

	protected override OperationRequest CreateOperationRequest()
	{
		Dictionary<byte, object> parameters = new Dictionary<byte, object>();
		parameters[45] = info.GetId();
		parameters[54] = info.GetName();
		parameters[55] = info.GetDescription();
		parameters[56] = info.GetIcon().EncodeToPNG();
		return new OperationRequest
		{
			OperationCode = GetOperationCode(),
			Parameters = parameters
		};
	}

	protected override bool ParseResponse(OperationResponse response)
	{
		return true;
	}
}
