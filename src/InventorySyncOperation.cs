/*
 * Service command that sends operation code 6 with an empty parameter dictionary. Its base
 * constructor receives two looked-up strings and 0.
 */
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Services.Web.Protocol;

internal sealed class InventorySyncOperation : ServiceCommandBase, IPurchaseOperation, Svelto.ServiceLayer.IServiceRequest, Svelto.ServiceLayer.IAnswerOnComplete
{
	public InventorySyncOperation() : base(StringLookup.Lookup(1458746903), StringLookup.Lookup(1458813587), 0) {}

	protected override byte GetOperationCode()
	{
		return 6;
	}

	protected override OperationRequest CreateOperationRequest()
	{
		// The request reads its code through GetOperationCode, so the two always match.
		return new OperationRequest
		{
			Parameters = new Dictionary<byte, object>(),
			OperationCode = GetOperationCode()
		};
	}
}
