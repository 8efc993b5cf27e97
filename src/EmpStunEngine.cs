/*
 * Applies EMP stuns to machines within range when an EMP machine fires, and mirrors stun states
 * that arrive through the observer. Add hooks OnEmpStunActivated to each EMP node's activation
 * dispatcher, and Remove unhooks it. On activation the engine chooses candidate machines and
 * passes each to TryStunMachine. TryStunMachine sets the machine's stun component and raises a
 * local event; for machines that are not remote it also broadcasts a network command and notifies
 * StunNotifier. The constructor's observer feeds OnNetworkMachineStunned until
 * OnFrameworkDestroyed detaches it.
 */
using Svelto.Context;
using Svelto.ECS;
using Svelto.ECS.Internal;
using Svelto.IoC;
using Svelto.Observer;
using Simulation;
using Simulation.Hardware.Weapons;
using RCNetwork.Events;

internal sealed class EmpStunEngine : INodesEngine, IQueryableNodeEngine, IWaitForFrameworkDestruction
{
    IEngineNodeDB _nodesDB;
    bool _stunAllPlayers;
    StunnedMachineObserver _stunnedMachineObserver;
    /// <summary>
    /// -1 means not resolved yet; OnEmpStunActivated fills it on first use from the local player's
    /// target id.
    /// </summary>
    int _localMachineId = -1;
    /// <summary>
    /// This and _machineStunnedData are single instances reused for every stun; TryStunMachine
    /// overwrites their values right before each dispatch.
    /// </summary>
    SyncState _syncState = new SyncState();
    MachineStunnedData _machineStunnedData = new MachineStunnedData(0, false);

    public EmpStunEngine(bool stunAllPlayers, StunnedMachineObserver stunnedMachineObserver)
    {
        _stunAllPlayers = stunAllPlayers;
        _stunnedMachineObserver = stunnedMachineObserver;
        // Paired with RemoveAction in OnFrameworkDestroyed; without that, the observer would keep
        // calling into this engine after teardown.
        _stunnedMachineObserver.AddAction(OnNetworkMachineStunned);
    }

    [Inject] 
    internal TargetLockTracker PlayerTargetProvider { private get; set; }

    [Inject] 
    internal TargetRegistryService TargetResolver { private get; set; }
    
    [Inject] 
    internal EnabledState EngineServices { private get; set; }

    [Inject] 
    internal INetworkCommandDispatcher NetworkSender { private get; set; }
    
    [Inject] 
    internal MachineStunnedObservable StunNotifier { private get; set; }

    IEngineNodeDB GetNodesDB() { return _nodesDB; }

    public IEngineNodeDB nodesDB { set { _nodesDB = value; } }

    public void OnFrameworkDestroyed()
    {
        // remove listeners
        _stunnedMachineObserver.RemoveAction(OnNetworkMachineStunned);
    }

    System.Type[] INodesEngine.AcceptedNodes()
    {
        return new System.Type[] {typeof(EmpMachineNode)};
    }

    public void Add(INode node)
    {
        if (node is EmpMachineNode)
        {
            EmpMachineNode clickNode = node as EmpMachineNode;
            clickNode.empStunActivation.activateEmpStun.subscribers += OnEmpStunActivated;
        }
    }
    
    public void Remove(INode node)
    {
        if (node is EmpMachineNode)
        {
            EmpMachineNode clickNode = node as EmpMachineNode;
            // Must mirror the subscription in Add so that a removed node no longer triggers stuns.
            clickNode.empStunActivation.activateEmpStun.subscribers -= OnEmpStunActivated;
        }
    }
    
    void OnEmpStunActivated(IEmpStunActivationComponent component, int id)
    {
        if (_localMachineId < 0)
        {
            _localMachineId = TargetResolver.GetTargetId(TargetType.Player, PlayerTargetProvider.GetLocalTargetId());
        }
        
        EmpMachineNode empNode;
        if (GetNodesDB().TryQueryNode<EmpMachineNode>(id, out empNode))
        {
            // Without stun-all, only the local player's machine is tested, and only against an EMP
            // whose machine is not on the local team. With stun-all, every ready player target is
            // tested, with no team check.
            if (!_stunAllPlayers)
            {
                if (!empNode.lockableMachine.isOnMyTeam)
                {
                    TryStunMachine(empNode, id, _localMachineId);
                }
            }
            else
            {
                System.Collections.Generic.List<int> targetList = PlayerTargetProvider.GetReadyTargets(TargetType.Player);
                for (System.Collections.Generic.List<int>.Enumerator enumerator = targetList.GetEnumerator(); enumerator.MoveNext();)
                {
                    // Maps each ready target to its machine id, the same lookup used for
                    // _localMachineId.
                    int i = TargetResolver.GetTargetId(TargetType.Player, enumerator.Current);
                    TryStunMachine(empNode, id, i);
                }
            }
        }
    }
    
    void TryStunMachine(EmpMachineNode emp, int empLocatorId, int stunnedMachineId)
    {
        StunnableNode machineNode;
        if (GetNodesDB().TryQueryNode<StunnableNode>(stunnedMachineId, out machineNode))
        {
            // Measures from the rigidbody's centre of mass to the EMP locator, then projects onto
            // the ground plane, so height difference is ignored.
            UnityEngine.Vector3 distanceFromEmpApproximate = machineNode.rigidbodyComponent.rb.worldCenterOfMass - emp.empLocatorTransforms.empLocatorTransform.position;
            UnityEngine.Vector3 parallelToGround = UnityEngine.Vector3.ProjectOnPlane(distanceFromEmpApproximate, UnityEngine.Vector3.up);
            float sqrRange = emp.range.range;
            // Compares squared lengths, so no square root is needed; e.g. range 10 and a
            // horizontal offset of (6, 0, 8) give 100 <= 100, so the machine is stunned.
            if (UnityEngine.Vector3.SqrMagnitude(parallelToGround) <= sqrRange * sqrRange) 
            { 
                machineNode.stunComponent.stunned = true;
                // Records which EMP caused the stun, alongside the timer set from that EMP's stun
                // duration.
                machineNode.stunComponent.stunningEmpLocator = empLocatorId;
                machineNode.stunComponent.stunTimer = emp.empEffects.stunDuration;
    
                machineNode.stunComponent.machineStunned.Dispatch(ref stunnedMachineId);
    
                // Only machines that are not remote are broadcast and passed to StunNotifier;
                // remote machines get just the local stun state above.
                if (!machineNode.ownerComponent.IsRemote())
                {
                    _syncState.SetState(stunnedMachineId, true, machineNode.ownerComponent.GetOwnerId());
                    NetworkSender.DispatchCommandOne(NetworkEvent.BroadcastSpawnEmpMachineEffect, _syncState);
                    _machineStunnedData.SetValues(stunnedMachineId, true);
                    StunNotifier.Dispatch(ref _machineStunnedData);
                }
            }
        }
    }
    
    void OnNetworkMachineStunned(ref MachineStunnedData data)
    {
        StunnableNode stunnedMachineNode;
        if (GetNodesDB().TryQueryNode<StunnableNode>(data.machineId, out stunnedMachineNode))
        {
            // Only the stunned flag is taken from the data; the timer and the locator are left
            // unchanged.
            stunnedMachineNode.stunComponent.stunned = data.isStunned;
            stunnedMachineNode.stunComponent.remoteMachineStunned.Dispatch(ref data.machineId);
        }
    }
}
