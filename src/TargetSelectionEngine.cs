/*
 * Tracks capture point states from cube change events and shows a view for the first capture point
 * within the local player's range. After a level starts, a looping task rechecks distances each
 * iteration and pushes the result to the view. The cube observer subscription is taken in the
 * constructor and dropped on framework destruction.
 */
using Simulation.Hardware.Weapons;
using Svelto.Context;
using Svelto.ECS;
using Svelto.IoC;
using Svelto.Tasks;

internal sealed class TargetSelectionEngine : IInitialize, IWaitForFrameworkDestruction, IQueryableNodeEngine, IEngine
{
    private CubeChangeObserver _cubeObserver;
    /// <summary>
    /// Stays -1 until OnLevelStarted resolves the local player's target id.
    /// </summary>
    private int _localPlayerId = -1;

    public TargetSelectionEngine(CubeChangeObserver cubeObserver)
    {
        _cubeObserver = cubeObserver;
        cubeObserver.AddAction(OnCubeChanged);
    }

    [Inject]
    internal TargetLockTracker Teams { private get; set; }

    [Inject]
    internal TargetRegistryService TargetPicker { private get; set; }

    [Inject]
    internal HealthBarPresenter Broadcaster { private get; set; }

    [Inject]
    internal PlayerSpawner Ticker { private get; set; }

    public IEngineNodeDB nodesDB { private get; set; }

    public void OnDependenciesInjected()
    {
        Ticker.SubscribeLevel(OnLevelStarted);
    }

    public void OnFrameworkDestroyed()
    {
        _cubeObserver.RemoveAction(OnCubeChanged);
    }

    private void OnLevelStarted(int playerId)
    {
        _localPlayerId = TargetPicker.GetTargetId(TargetType.Player, playerId);
        TaskRunner.Instance.AllocateNewTaskRoutine().SetEnumerator(new LoopActionEnumerator(Tick)).Start();
    }

    private void Tick()
    {
        var items = nodesDB.QueryNodes<EquipmentNode>();
        EntityNodeWithParts playerNode;
        if (nodesDB.TryQueryNode(_localPlayerId, out playerNode))
        {
            for (int i = 0; i < items.Count; i++)
            {
                EquipmentNode item = items[i];
                // Distance is measured from the player's primary part center of mass to the
                // point's slot transform, against that point's own range.
                bool inRange = TransformUtility.IsWithinRadius(playerNode.primaryPart.rb.worldCenterOfMass, item.itemInfo.GetSlotObject().transform.position, item.itemStats.GetRange());
                // A point counts only when it has a state other than None, is in range, and the
                // local player's position flag is enabled; the first such point wins.
                if (item.itemOwner.GetUnitState() != CapturePointState.None && inRange && nodesDB.QueryNode<PlayerNode10>(_localPlayerId).Position.IsEnabled())
                {
                    Broadcaster.UpdateView(true, item.itemOwner.GetUnitState(), item.ID);
                    return;
                }
            }
        }
        // Reached when the player node is missing or no point qualifies, hiding the view with id
        // -1.
        Broadcaster.UpdateView(false, CapturePointState.None, -1);
    }

    private void OnCubeChanged(ref PlayerCubeSlotData data)
    {
        EquipmentNode node = null;
        nodesDB.TryQueryNode(data.row, out node);
        if (data.slotKind == CapturePointEventType.Reset)
        {
            if (node != null)
                node.itemSlot.ownerTeam = TeamId.None;
            return;
        }

        // Owned and Captured take the team from data.level, capture start or contest from
        // data.column; an owned point shows Owned only for the local group.
        if (data.slotKind == CapturePointEventType.Owned)
        {
            node.itemOwner.SetUnitState(Teams.IsLocalGroup(data.level) ? CapturePointState.Owned : CapturePointState.None);
        }
        else if (data.slotKind == CapturePointEventType.Released || data.slotKind == CapturePointEventType.CaptureStopped)
        {
            node.itemOwner.SetUnitState(CapturePointState.None);
        }
        else if (data.slotKind == CapturePointEventType.CaptureStarted || data.slotKind == CapturePointEventType.CaptureContested)
        {
            node.itemOwner.SetUnitState(Teams.IsLocalGroup(data.column) ? CapturePointState.AllyCapturing : CapturePointState.EnemyCapturing);
        }
        else if (data.slotKind == CapturePointEventType.Captured)
        {
            node.itemSlot.ownerTeam = Teams.IsLocalGroup(data.level) ? TeamId.MyTeam : TeamId.EnemyTeam;
            node.itemOwner.SetUnitState(CapturePointState.None);
        }
    }
}
