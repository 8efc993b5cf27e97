/*
 * Holds several small runtime types: a plain state holder for a spawned unit, a check that flags a
 * legacy account, a catalog of sprite names keyed by item category and size, two ECS
 * node/descriptor definitions, and a per-machine player that turns leg states into sound events.
 * The sound player is the most involved part. UpdateLegs is called with the current leg list and
 * folds their flags into an average tier and lock and movement decisions. Those decisions then
 * post Fabric play or stop events on the machine's center object. The other types keep their data
 * in fields filled by injection or by callers.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using ExitGames.Client.Photon;
using ProtoBuf;
using Simulation;
using Svelto.Context;
using Svelto.ECS;
using Svelto.IoC;
using Svelto.ServiceLayer;

/// <summary>
/// Stores its values in private fields and exposes them through getter and setter pairs; GetRange
/// and GetRadius both read the value written by SetSpeed.
/// </summary>
internal sealed class OwnedUnitView
:
    SpawnableBase, 
    IGameObjectSlot, 
    ITeamMember, 
    TargetingComponent, 
    TeamComponent,
    ItemStats
{
    private UnityEngine.GameObject slotObject;
    private float speed;
    private int level;
    private CapturePointState unitState;
    private TeamId ownerTeamId;

    public UnityEngine.GameObject GetSlotObject() {
        return slotObject;
    }

    public void SetSlotObject(UnityEngine.GameObject value) {
        slotObject = value;
    }

    public float GetRange() {
        return speed;
    }

    public float GetRadius() {
        return speed;
    }

    public void SetSpeed(float value) {
        speed = value;
    }

    public int GetLevel() {
        return level;
    }

    public void SetLevel(int value) {
        level = value;
    }

    public CapturePointState GetUnitState() {
        return unitState;
    }

    public void SetUnitState(CapturePointState value) {
        unitState = value;
    }

    public TeamId ownerTeam {
        get {
            return ownerTeamId;
        }
        set {
            ownerTeamId = value;
        }
    }
}
/// <summary>
/// Decides once, after injection, whether the account is legacy; IsLegacy returns false until a
/// stored preference or a server answer sets the flag.
/// </summary>
internal sealed class LegacyAccountCheck : Svelto.IoC.IInitialize
{
    private Svelto.ServiceLayer.IServiceRequestFactory requestFactory;
    private bool isLegacy;
    [Inject]
    public Svelto.ServiceLayer.IServiceRequestFactory RequestFactory {
        private get {
            return requestFactory;
        }
        set {
            requestFactory = value;
        }
    }

    /// <summary>
    /// A stored PlayerPrefs value takes priority, and only the value 1 counts as legacy; without a
    /// stored key the answer comes asynchronously from a server time request.
    /// </summary>
    void Svelto.IoC.IInitialize.OnDependenciesInjected() {
        if (PlayerPrefs.HasKey(StringLookup.Lookup(1458760431)))
        {
            isLegacy = PlayerPrefs.GetInt(StringLookup.Lookup(1458760431)) == 1;
        }
        else
        {
            IServerRequest a = RequestFactory.Create<IServerRequest>();
            a.SetAnswer(new ServiceAnswer<System.DateTime>(new Action<System.DateTime>(OnServerTime), new Action<ServiceBehaviour>(OnServerTimeFailed)));
            a.Execute();
        }
    }
    public bool IsLegacy() {
        return isLegacy;
    }
    /// <summary>
    /// The cutoff is built in local time and then converted to UTC, so the server time is compared
    /// against that converted instant; any earlier time marks the account as legacy.
    /// </summary>
    private void OnServerTime(DateTime target) {
        System.DateTime cutoff = new System.DateTime(2016, 5, 23, 11, 0, 0).ToUniversalTime();
        isLegacy = target < cutoff;
    }
    private void OnServerTimeFailed(Svelto.ServiceLayer.ServiceBehaviour error) {
        ErrorReporter.pdf(error);
    }
}
/// <summary>
/// Builds its lookup table in OnFrameworkInitialized, so GetSpriteName calls made before then find
/// no categories.
/// </summary>
internal sealed class ItemSpriteCatalog : Svelto.Context.IWaitForFrameworkInitialization
{
    private CubeCatalog cubeDatabase;
    private readonly System.Collections.Generic.Dictionary<ItemCategory, System.Collections.Generic.Dictionary<ItemSize, string>> spriteNames = new System.Collections.Generic.Dictionary<ItemCategory, System.Collections.Generic.Dictionary<ItemSize, string>>();
    [Inject]
    internal CubeCatalog CubeDatabase {
        private get {
            return cubeDatabase;
        }
        set {
            cubeDatabase = value;
        }
    }

    public void OnFrameworkInitialized()
    {
        BuildSpriteTable();
    }

    /// <summary>
    /// Indexing spriteNames by category throws if no cube of that category was registered; a known
    /// category with a missing size returns null from TryGetValue, not the empty string.
    /// </summary>
    public string GetSpriteName(ItemCategory category, ItemSize size) {
        string result = string.Empty;
        spriteNames[category].TryGetValue(size, out result);
        return result;
    }
    public string GetSpriteName(int category, int size) {
        return GetSpriteName((ItemCategory)category, (ItemSize)size);
    }
    public string GetSpriteName(ItemDescriptor item) {
        return GetSpriteName(item.itemCategory, item.itemSize);
    }
    /// <summary>
    /// The packed item key is first split into category and size integers, then resolved through
    /// the integer overload.
    /// </summary>
    public string GetSpriteName(int itemKey) {
        int category;
        int size;
        ItemKeys.SplitItemKey(itemKey, out category, out size);
        return GetSpriteName(category, size);
    }

    /// <summary>
    /// Walks every cube type in the catalog and keeps only those with an activable item descriptor,
    /// so passive cubes never appear in the table.
    /// </summary>
    private void BuildSpriteTable()
    {
        foreach (CubeTypeID cubeTypeId in CubeDatabase.GetCubeTypeIds())
        {
            CubeTypeData typeData = CubeDatabase.GetCubeTypeData((CubeTypeID)cubeTypeId.ID);
            ItemDescriptor descriptor = typeData.cubeData.itemDescriptor;
            if (descriptor == null)
            {
                continue;
            }
            if (!descriptor.isActivable)
            {
                continue;
            }
            ItemCategory category = descriptor.itemCategory;
            ItemSize size = descriptor.itemSize;
            if (!spriteNames.ContainsKey(category))
            {
                spriteNames.Add(category, new Dictionary<ItemSize, string>());
            }
            // The first cube type seen for a category and size pair keeps the slot; later cubes
            // with the same pair are ignored.
            if (!spriteNames[category].ContainsKey(size))
            {
                spriteNames[category].Add(size, typeData.spriteName);
            }
        }
        // These assignments replace any names gathered above for laser cannons of every size. They
        // assume the loop already created the LaserCannon category, otherwise the outer index
        // throws.
        spriteNames[ItemCategory.LaserCannon][ItemSize.Tiny] = StringLookup.Lookup(1458759256);
        spriteNames[ItemCategory.LaserCannon][ItemSize.Small] = StringLookup.Lookup(1458759247);
        spriteNames[ItemCategory.LaserCannon][ItemSize.Medium] = StringLookup.Lookup(1458760117);
        spriteNames[ItemCategory.LaserCannon][ItemSize.Large] = StringLookup.Lookup(1458760090);
        spriteNames[ItemCategory.LaserCannon][ItemSize.Huge] = StringLookup.Lookup(1458760064);
        spriteNames[ItemCategory.LaserCannon][ItemSize.Mega] = StringLookup.Lookup(1458760183);
    }
}
internal sealed class SceneNode : Svelto.ECS.NodeWithID
{
    public IItemHolder ItemHolder;
    public IStatsBlock Input;
    public WeaponBuffStats Stats;
}
internal sealed class CubeEntityDescriptor : Svelto.ECS.EntityDescriptor
{
    /// <summary>
    /// One static builder array, with a removal node and one other node type, is shared by every
    /// descriptor instance; only the implementors differ per entity.
    /// </summary>
    private static readonly Svelto.ECS.INodeBuilder[] nodesToBuild;
    static CubeEntityDescriptor() {
        nodesToBuild = new Svelto.ECS.INodeBuilder[]{new NodeBuilder<EntityRemovalNode>(), new NodeBuilder<EntityNode3>()};
    }
    public CubeEntityDescriptor(params object[] implementors) : base(nodesToBuild, implementors) {
    }
}
/// <summary>
/// Tracks one machine's movement and lock state across UpdateLegs calls so each sound is posted
/// only when that state changes.
/// </summary>
internal sealed class MachineSoundPlayer
{
    /// <summary>
    /// Each table maps tiers 7 through 10 to an event name; any other tier passed as a key throws.
    /// </summary>
    private static System.Collections.Generic.Dictionary<int, string> startSounds;
    private static System.Collections.Generic.Dictionary<int, string> tierChangeSounds;
    private static System.Collections.Generic.Dictionary<int, string> loopSounds;
    private static System.Collections.Generic.Dictionary<int, string> lockSounds;
    private static System.Collections.Generic.Dictionary<int, string> unlockSounds;
    private UnityEngine.GameObject machineCenter;
    /// <summary>
    /// Stays -1 until UpdateLegs sees at least one leg with a non-null T, and until then StartLoop
    /// plays nothing.
    /// </summary>
    private int averageTier = -1;
    private string currentLoopEvent;
    private bool isMoving;
    private bool isLocked;
    public MachineSoundPlayer(GameObject machine) {
        this.machineCenter = machine.GetComponentInChildren<MachineCenter>().gameObject;
    }

    static MachineSoundPlayer() {
        startSounds = new Dictionary<int, string>
        {
            { 7, StringLookup.Lookup(1458820109) },
            { 8, StringLookup.Lookup(1458820203) },
            { 9, StringLookup.Lookup(1458820169) },
            { 10, StringLookup.Lookup(1458821047) }
        };
        tierChangeSounds = new Dictionary<int, string>
        {
            { 7, StringLookup.Lookup(1458821012) },
            { 8, StringLookup.Lookup(1458821104) },
            { 9, StringLookup.Lookup(1458821084) },
            { 10, StringLookup.Lookup(1458820920) }
        };
        loopSounds = new Dictionary<int, string>
        {
            { 7, StringLookup.Lookup(1458820903) },
            { 8, StringLookup.Lookup(1458820866) },
            { 9, StringLookup.Lookup(1458820961) },
            { 10, StringLookup.Lookup(1458820940) }
        };
        lockSounds = new Dictionary<int, string>
        {
            { 7, StringLookup.Lookup(1458820778) },
            { 8, StringLookup.Lookup(1458820754) },
            { 9, StringLookup.Lookup(1458820858) },
            { 10, StringLookup.Lookup(1458820834) }
        };
        unlockSounds = new Dictionary<int, string>
        {
            { 7, StringLookup.Lookup(1458820813) },
            { 8, StringLookup.Lookup(1458820661) },
            { 9, StringLookup.Lookup(1458820637) },
            { 10, StringLookup.Lookup(1458820613) }
        };
    }

    public void OnLegRemoved(CubeLeg leg) {
    }
    /// <summary>
    /// The sound is posted on the leg's own GameObject, not the machine center, so it comes from
    /// that leg's position.
    /// </summary>
    public void OnLegTierChanged(CubeLeg leg) {
        Fabric.EventManager.Instance.PostEvent(tierChangeSounds[leg.tier], Fabric.EventAction.PlaySound, null, leg.gameObject);
    }
    /// <summary>
    /// Legs with a null T are skipped entirely, so they affect neither the flags nor the average
    /// tier.
    /// </summary>
    public void UpdateLegs(List<CubeLeg> legs) {
        bool shouldMove = false;
        bool anyLocked = false;
        bool anyTimerRunning = false;
        float tierSum = 0f;
        int liveLegs = 0;
        for (int i = 0; i < legs.Count; i++) {
            CubeLeg cubeLeg = legs[i];
            CubeFaceTracker legData = cubeLeg.legData;
            MovementState3 legGraphics = cubeLeg.legGraphics;
            if (cubeLeg.T == null) {
                continue;
            }
            // Because && binds tighter than ||, a leg needs movement if it is unsnapped, or if its
            // graphics are locked but not finished.
            shouldMove |= !legData.isSnapped || legGraphics.IsLocked && !legGraphics.IsFinished;
            anyLocked |= legData.isLocked;
            anyTimerRunning |= legData.IsTimerRunning();
            tierSum += cubeLeg.tier;
            liveLegs++;
        }
        // Both the sum and the divisor count only legs with a non-null T.
        // With three live legs of tier 7, 8 and 8, the sum is 23 and 23 / 3 ≈ 7.67 rounds to tier
        // 8.
        if (liveLegs > 0) {
            averageTier = Mathf.RoundToInt(tierSum / liveLegs);
        }
        // Locking wins over everything else. Unlocking needs both a previous lock and a running
        // timer, and movement changes are applied only while some timer runs and the desired state
        // differs from the current one.
        if (anyLocked) {
            OnLocked();
        } else if (isLocked && anyTimerRunning) {
            OnUnlocked();
        } else if (anyTimerRunning && isMoving != shouldMove) {
            isMoving = shouldMove;
            SetMoving(shouldMove);
        }
    }
    private void SetMoving(bool moving) {
        if (moving) {
            StartLoop();
        } else {
            StopLoop();
        }
    }
    /// <summary>
    /// Stopping first keeps at most one loop event playing, so a restart at a new average tier does
    /// not leave the old loop running.
    /// </summary>
    private void StartLoop() {
        StopLoop();
        if (averageTier >= 0) {
            currentLoopEvent = loopSounds[averageTier];
            Fabric.EventManager.Instance.PostEvent(startSounds[averageTier], Fabric.EventAction.PlaySound, null, machineCenter);
            Fabric.EventManager.Instance.PostEvent(currentLoopEvent, Fabric.EventAction.PlaySound, null, machineCenter);
        }
    }
    private void StopLoop() {
        if (currentLoopEvent != null) {
            Fabric.EventManager.Instance.PostEvent(currentLoopEvent, Fabric.EventAction.StopSound, null, machineCenter);
            currentLoopEvent = null;
        }
    }
    /// <summary>
    /// The isLocked guard makes repeated locked updates silent after the first. Clearing isMoving
    /// means the loop restarts once movement resumes after an unlock.
    /// </summary>
    private void OnLocked() {
        if (!isLocked) {
            StopLoop();
            isMoving = false;
            isLocked = true;
            Fabric.EventManager.Instance.PostEvent(lockSounds[averageTier], Fabric.EventAction.PlaySound, null, machineCenter);
        }
    }
    /// <summary>
    /// Only clears the flag and plays the unlock sound; the movement loop is not restarted here but
    /// on a later UpdateLegs call that sees a movement change.
    /// </summary>
    private void OnUnlocked() {
        if (isLocked) {
            isLocked = false;
            Fabric.EventManager.Instance.PostEvent(unlockSounds[averageTier], Fabric.EventAction.PlaySound, null, machineCenter);
        }
    }
}
/// <summary>
/// Carries only public fields that are filled when the node is built; it has no behaviour of its
/// own.
/// </summary>
internal sealed class MachineNode3 : Svelto.ECS.NodeWithID
{
    public HitEvents Cube;
    public OwnershipData Grid;
    public PowerNode Renderer;
    public VisualComponent Collider;
    public VisibilityData Sound;
    public InventoryData3 Inventory;
    public InventoryComponent Health;
    public IStatsBlock Body;
    public WeaponConfig Input;
    public IItemHolder Team;
    public MovementData Visual;
}
