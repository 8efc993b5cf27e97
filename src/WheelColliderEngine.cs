using System.Collections.Generic;
using Svelto.ECS;
using Svelto.Ticker.Legacy;
using UnityEngine;

/// <summary>
/// Gives the machines' wheels their colliders: one WheelColliderManager a machine, which each
/// wheel's mount point joins as it is built and leaves as it is removed, ticked on the physics step.
/// </summary>
internal sealed class WheelColliderEngine : SingleNodeEngine<TriggerNode>, IPhysicallyTickable
{
    readonly Dictionary<int, WheelColliderManager> _managers = new Dictionary<int, WheelColliderManager>();

    protected override void Add(TriggerNode node)
    {
        if (node.mountPoint.wheelData.Length == 0)
            return;
        int machineId = node.triggerState.GetMachineId();
        WheelColliderManager manager;
        if (!_managers.TryGetValue(machineId, out manager))
            _managers[machineId] = manager = new WheelColliderManager(node.mountPoint.wheelData[0].wheelObj.GetComponentInParent<Rigidbody>());
        manager.AddWheels(node.mountPoint.wheelData);
    }

    protected override void Remove(TriggerNode node)
    {
        int machineId = node.triggerState.GetMachineId();
        WheelColliderManager manager;
        if (_managers.TryGetValue(machineId, out manager) && manager.RemoveWheels(node.mountPoint.wheelData) == 0)
            _managers.Remove(machineId);
    }

    public void PhysicsTick(float deltaSec)
    {
        foreach (WheelColliderManager manager in _managers.Values)
            manager.PhysicsTick(deltaSec);
    }
}
