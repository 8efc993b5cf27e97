/*
 * Sends an operation with an empty parameter set and builds a SlotRecord from the reply. It also
 * registers default ControlSettingsHolder data in GlobalState.EntityById under the same id.
 */
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;
using Svelto.DataStructures;

internal sealed class GetSlotInfoRequest : ServiceRequestBase9<SlotRecord>, RewardRequest, IServiceRequest, IAnswerOnComplete<SlotRecord>
{
	public GetSlotInfoRequest() : base(StringLookup.Lookup(1458746903), StringLookup.Lookup(1458805506), 0)
	{
	}

	protected override byte GetOperationCode()
	{
		return (byte)Services.Web.Photon.WebServicesOperationCode.AddNewGarageSlotRequest;
	}

	protected override OperationRequest CreateOperationRequest()
	{
		OperationRequest request = new OperationRequest();
		request.Parameters = new Dictionary<byte, object>();
		request.OperationCode = GetOperationCode();
		return request;
	}

	protected override SlotRecord ParseResponse(OperationResponse response)
	{
		Dictionary<byte, object> parameters = response.Parameters;
		// Each key read here must be present, or the Dictionary indexer throws
		// KeyNotFoundException. A negative value wraps when cast to uint: -1 becomes 4294967295.
		uint id = (uint)Convert.ToInt32(parameters[45]);
		SlotRecord record = new SlotRecord();
		record.id = id;
		record.name = (string)parameters[42];
		string s = (string)parameters[40];
		string s2 = (string)parameters[41];
		int count = Convert.ToInt32(parameters[18]);
		// Both string parameters must hold decimal unsigned numbers, or Convert.ToUInt32 throws.
		record.slot = new UniqueSlotIdentifier(Convert.ToUInt32(s), Convert.ToUInt32(s2));
		ControlSettingsHolder settings = new ControlSettingsHolder();
		settings.name = record.name;
		settings.model = new MachineModel();
		settings.slot = record.slot;
		// New settings start with an empty weapon order and an empty category list.
		settings.weaponOrder = new MachineWeaponOrder(new int[0]);
		settings.category = new FasterList<ItemCategory>();
		record.count = settings.count = count;
		GlobalState.EntityById[id] = settings;
		return record;
	}
}
