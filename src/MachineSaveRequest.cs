/*
 * Sends a save of the machine held in the injected ItemData as operation 41 and turns the reply
 * into a SlotItem. Inject must run before the request is built, because CreateOperationRequest
 * reads _itemData. Both success and failure pass through Finish, which marks the task done at full
 * progress and calls every OnComplete callback with the outcome.
 */
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;
using Svelto.Tasks;

internal sealed class MachineSaveRequest : ServiceRequestBase9<SlotItem>, ITaskRequest, ITask, IServiceRequest<ItemData>, IAnswerOnComplete<SlotItem>, IServiceRequest, IAbstractTask
{
    private bool _isDone;
    private float _progress;
    private ItemData _itemData;
    /// <summary>
    /// Captured when the request is built, so ParseResponse updates the same entity even if
    /// GlobalState.ItemIds changes in the meantime.
    /// </summary>
    private int _machineId;

    private event Action<bool> _onComplete;

    public MachineSaveRequest() : base(StringLookup.Lookup(1458746903), StringLookup.Lookup(1458813608), 0)
    {
    }

    protected override byte GetOperationCode()
    {
        return 41;
    }

    public void Inject(ItemData itemData)
    {
        _itemData = itemData;
    }

    public bool isDone
    {
        get
        {
            return _isDone;
        }
    }

    private void SetDone(bool done)
    {
        _isDone = done;
    }

    public float GetProgress()
    {
        return _progress;
    }

    private void SetProgress(float progress)
    {
        _progress = progress;
    }

    /// <summary>
    /// Callbacks accumulate across calls, and returning this allows chaining.
    /// </summary>
    public IAbstractTask OnComplete(Action<bool> callback)
    {
        _onComplete += callback;
        return this;
    }

    protected override OperationRequest CreateOperationRequest()
    {
        // The machine id is the first entry of GlobalState.ItemIds, and that id must exist in
        // GlobalState.EntityById.
        _machineId = (int)GlobalState.ItemIds[0];
        string machineName = GlobalState.EntityById[(uint)_machineId].name.ToString();
        byte[] cellData = _itemData.machine.ToByteArray();
        byte[] colourData = _itemData.machine.ToStateBytes();
        int[] weaponOrder = _itemData.weaponOrder.Serialise();
        OperationRequest request = new OperationRequest();
        request.Parameters = new Dictionary<byte, object>();
        request.Parameters[54] = machineName;
        request.Parameters[45] = _machineId;
        request.Parameters[46] = cellData;
        request.Parameters[33] = colourData;
        request.Parameters[52] = weaponOrder;
        request.OperationCode = GetOperationCode();
        return request;
    }

    protected override SlotItem ParseResponse(OperationResponse response)
    {
        // The entity's model is rebuilt from the saved machine only after the server has answered.
        GlobalState.EntityById[(uint)_machineId].model = new MachineModel(_itemData.machine);
        // Convert.ToInt32 accepts whatever numeric type the reply stores under key 47.
        int slotId = Convert.ToInt32(response.Parameters[47]);
        Finish(true);
        return new SlotItem(slotId, (uint)_machineId);
    }

    protected override void FailWith(Exception exception)
    {
        // Callbacks receive false before the base failure handling runs.
        Finish(false);
        base.FailWith(exception);
    }

    private void Finish(bool success)
    {
        SetDone(true);
        SetProgress(1f);
        if (_onComplete != null)
        {
            _onComplete(success);
        }
    }
}
