/*
 * Service request that, on Execute, gives the holder stored under the injected slot id in
 * GlobalState.EntityById a new MachineModel.
 */
using Svelto.ServiceLayer;

internal sealed class AssignMachineModelRequest : ActivateSlotRequest, IServiceRequest<uint> {
	private uint slotId;
	public AssignMachineModelRequest() {
	}
	public void Inject(uint args) {
		slotId = args;
	}
	public void Execute() {
		ControlSettingsHolder settingsHolder = GlobalState.EntityById[slotId];
		settingsHolder.model = new MachineModel();
	}
}
