/*
 * Builds a player weapon machine from a session's cube data and fills the session with every
 * object it creates. On injection it sends three service requests, and their callbacks store a
 * colour table, a list of active item ids and a score snapshot in fields. BuildWeapon later reads
 * all three, so a build depends on those answers having arrived. A build runs MachineBuilder and
 * trims cosmetic effects by the snapshot's limits. It then walks each cube to set layers, paint
 * and activable item keys, and finally creates the rigidbody, batched parts, centre markers and AI
 * components.
 */
using System.Collections.Generic;
using Services.Simulation;
using Simulation;
using Simulation.Hardware.Weapons;
using Svelto.DataStructures;
using Svelto.IoC;
using Svelto.ServiceLayer;
using Svelto.Ticker.Legacy;
using UnityEngine;

internal sealed class LoadoutBuilder : IInitialize
{
    ScoreSnapshot _scoreSnapshot;
    ColorTable _colorTable;
    List<int> _activeItemIds;
    /// <summary>
    /// Prefab cache created once and handed to every MachineBuilder this class makes, so its
    /// contents are shared across all builds.
    /// </summary>
    Dictionary<CubeTypeID, GameObject> _cubePrefabs = new Dictionary<CubeTypeID, GameObject>();

    /// <summary>
    /// The injected dependencies have private getters, so only this class reads them; they are
    /// filled by the IoC container.
    /// </summary>
    [Inject]
    internal CubeCatalog ItemDatabase { private get; set; }
    [Inject]
    internal CubeFactory PartModelFactory { private get; set; }
    [Inject]
    internal IServiceRequestFactory ServiceRequests { private get; set; }
    [Inject]
    internal SphereColliderPool ItemRenderLookup { private get; set; }
    [Inject]
    internal BoxColliderPool EffectsFactory { private get; set; }
    [Inject]
    internal ITicker GameTicker { private get; set; }
    [Inject]
    internal ProjectileSpawner WeaponFitter { private get; set; }
    [Inject]
    internal PartRegistryService WeaponDefinitions { private get; set; }

    /// <summary>
    /// Fires all three requests without waiting for them; each answer only stores its result in a
    /// field, and only the score snapshot request has a failure handler.
    /// </summary>
    void IInitialize.OnDependenciesInjected()
    {
        {
            var getPaintColors = ServiceRequests.Create<ConfigService>();
            getPaintColors.SetAnswer(new ServiceAnswer<ColorTable>(OnGetAllItemsPaintColor));
            getPaintColors.Execute();
        }

        {
            var serviceRequest = ServiceRequests.Create<IdListRequest>();
            ((IAnswerOnComplete<List<int>>)serviceRequest).SetAnswer(new ServiceAnswer<List<int>>(OnActiveItemIdsReceived));
            ((IServiceRequest)serviceRequest).Execute();
        }

        RequestScoreSnapshot();
    }

    /// <summary>
    /// Public entry point: calls the private overload with the first two arguments swapped and the
    /// most recently received score snapshot supplied.
    /// </summary>
    public void BuildWeapon(WeaponSessionData session, string name, out ConnectionLinker linker, out RigidbodyStripper stripper)
    {
        BuildWeapon(name, session, out linker, out stripper, _scoreSnapshot);
    }

    void OnGetAllItemsPaintColor(ColorTable colorTable)
    {
        _colorTable = colorTable;
    }

    void OnActiveItemIdsReceived(List<int> activeItemIds)
    {
        _activeItemIds = activeItemIds;
    }

    /// <summary>
    ///  Creates the GameObject tree required by a machine from its cube data.
    /// </summary>
    void BuildWeapon(string name, WeaponSessionData session, out ConnectionLinker linker, out RigidbodyStripper stripper, ScoreSnapshot snapshot)
    {
        // A fresh MachineBuilder is made per call; only the prefab cache outlives it.
        var builder = new MachineBuilder(PartModelFactory, ServiceRequests, ItemDatabase, _cubePrefabs, EffectsFactory, ItemRenderLookup, WeaponDefinitions);

        // Rig and Slots are replaced on each build, so BuildMachine fills new containers rather
        // than adding to an earlier build's.
        session.Rig = new CubeRegistry();
        session.Slots = new FasterList<CubeEntity>();
        linker = builder.BuildMachine(session.Model.GetCubes(), session.Rig, session.Buffer, session.Slots, TargetType.Player);

        // Muzzles receives exactly one entry per slot in the loop below, so its capacity is sized
        // to the slot count; partsView receives only batchable cubes.
        int cubeCount = session.Slots.Count;
        session.Muzzles = new FasterList<Transform>(cubeCount);
        var partsView = new FasterList<TransformEntry>(cubeCount);
        session.Meshes = new FasterList<Renderer>();

        // Trimming runs before the loop, so any effect object it destroys is already gone when
        // renderers are collected into Meshes.
        ApplyRenderingLimits(session, snapshot.tertiary, snapshot.quaternary);

        var itemIds = new List<int>();
        foreach (CubeEntity cube in session.Slots)
        {
            CubeTypeID cubeType = cube.GetCubeData().cubeType;
            // Only cubes whose descriptor is marked activable add an item key, one per cube, so
            // repeated cube types give repeated keys.
            ItemDescriptor descriptor = ItemDatabase.GetAttackItem(cubeType);
            if (descriptor != null && descriptor.isActivable)
                itemIds.Add(ItemKeys.ToItemKey(descriptor));

            var currentPart = session.Rig.GetCubeObject(cube.instanceId);
            var part = currentPart.transform;
            // Batchable cubes are handed to CreateBatchedParts, whose renderers join Meshes later;
            // non-batchable cubes add their own renderers, inactive ones included, right away.
            if (cube.GetCubeData().isBatchable)
                partsView.Add(new TransformEntry(part, cube));
            else
                session.Meshes.AddRange(currentPart.GetComponentsInChildren<Renderer>(true));
            session.Muzzles.Add(part);

            AssignLayer(part);
            ApplyPartPaint(currentPart, cube);
        }

        // Keeps only the keys found in _activeItemIds, in their original order and with duplicates
        // intact; with no keys the filter is skipped.
        if (itemIds.Count > 0)
        {
            var tmp = new List<int>();
            for (int i = 0; i < itemIds.Count; i++)
            {
                if (_activeItemIds.Contains(itemIds[i]))
                    tmp.Add(itemIds[i]);
            }

            itemIds = tmp;
        }

        session.OrderSimulation = new WeaponOrderSimulation(itemIds.ToArray());

        // Body creation follows the loop because it needs the complete Muzzles list; the body is
        // made non-kinematic and its transform becomes the root for bounds, hit effects, batching
        // and naming.
        stripper = WeaponBodyFactory.CreateWeaponBody(session.Muzzles, session.Slots, session.Rig, TargetType.Player);
        stripper.cachedBody.isKinematic = false;
        var cockpitPart = stripper.cachedBody.transform;
        linker.boundsBuilder.Rebuild(PhysicsLayers.LayerIndex06, 4f, cockpitPart);
        linker.hitEffectPool.Refresh(cockpitPart, PhysicsLayers.LayerIndex06, linker.boundsBuilder, session.Buffer.toOffset);
        cockpitPart.gameObject.AddComponent<AIWeaponRaycast>();

        session.Hits = new List<RigidbodyStripper>();
        session.Hits.Add(stripper);
        session.Wielder = linker.boundsBuilder;
        session.Stats = linker.hitEffectPool;
        session.Root = stripper.rootObject;

        // Batched parts are built under the body transform with _colorTable, and their renderers
        // join Meshes, so Meshes ends up holding both batched and non-batched renderers.
        var parent = MachineInstantiator.CreateBatchedParts(_colorTable, cockpitPart, partsView, TargetType.Player);

        session.Meshes.AddRange(parent.GetComponentsInChildren<Renderer>(true));

        var sideInitialiser = new MachineSideInitialiser();
        sideInitialiser.InitialiseMachine(session.Muzzles);

        cockpitPart.gameObject.name = name;

        cockpitPart.gameObject.AddComponent<LocallyControlTeleportAway>();

        var machine = cockpitPart.gameObject;

        // Writes the centre markers into session.Buffer, the same pair whose toOffset was given to
        // the hit-effect pool above.
        InstantiateMachineCenter(machine.transform, session.Buffer);

        // With no slots, neither the AI input wrapper nor the half-rate modifier is attached.
        if (session.Slots.Count > 0)
        {
            cockpitPart.gameObject.AddComponent<AIInputWrapper>();

            var halfRateModifier = new HalfRateModifier();
            halfRateModifier.Initialize(stripper.cachedBody, GameTicker);
        }

        WeaponFitter.Spawn(stripper.cachedBody, session.Rig, TargetType.Player, true);
        // Interpolation is set last, after Spawn has been handed the body.
        stripper.cachedBody.interpolation = RigidbodyInterpolation.Interpolate;
    }

    /// <summary>
    /// LIMIT Implementations
    /// </summary>
    void ApplyRenderingLimits(WeaponSessionData session, uint renderTrailBase, uint renderTrailScondary)
    {
        Component visual;
        IVoxelGrid machineObjects = session.Rig;
        FasterList<CubeEntity> cubes = session.Slots;

        uint limitUltimate = 0;
        uint limitSecondary = 0;

        int cubeIndex;
        GameObject machine;

        // Walks the cosmetic cubes from last to first, so when a limit is exceeded it is the cubes
        // earliest in the list that lose their effect. XWeaponTrail, vapor trail and league badge
        // share one counter checked against renderTrailBase, while LightSwitcher has its own
        // counter checked against renderTrailScondary. Only the first kind found among a cube's
        // children is counted. Example: with renderTrailBase 2 and trails on cubes 0, 1 and 2, the
        // counts reach 1, 2 and 3 at cubes 2, 1 and 0, so only cube 0's trail is destroyed.
        for (cubeIndex = cubes.Count - 1; cubeIndex >= 0; cubeIndex--)
        {
            var cube = cubes[cubeIndex];
            if (cube.GetCubeData().itemType != ItemType.Cosmetic)
                continue;

            machine = machineObjects.GetCubeObject(cube.instanceId);

            Xft.XWeaponTrail component = machine.GetComponentInChildren<Xft.XWeaponTrail>();
            visual = component;

            //handle LIMIT for XWeaponTrail
            if (component != null)
            {
                //increment render count
                limitUltimate++;

                if (limitUltimate > renderTrailBase)
                {
                    // DestroyImmediate removes the component's whole GameObject at once, not just
                    // the component.
                    Object.DestroyImmediate(visual.gameObject);
                }
            }
            else
            {
                LightSwitcher LightSwitcher = machine.GetComponentInChildren<LightSwitcher>(); visual = LightSwitcher;

                if (LightSwitcher != null)
                {
                    limitSecondary++;

                    if (limitSecondary > renderTrailScondary)
                    {
                        Object.DestroyImmediate(visual.gameObject);
                    }
                }
                else
                {
                    Simulation.RenderingLimits.VaporTrailRendererSimRef vaporTrailRendererSimRef = machine.GetComponentInChildren<Simulation.RenderingLimits.VaporTrailRendererSimRef>(); visual = vaporTrailRendererSimRef;

                    if (vaporTrailRendererSimRef != null)
                    {
                        //increment render count
                        limitUltimate++;

                        if (limitUltimate > renderTrailBase)
                        {
                            Object.DestroyImmediate(visual.gameObject);
                        }
                    }

                    else
                    {
                        Simulation.RenderingLimits.LeagueBadgeSimRef leagueBadgeSimRef = machine.GetComponentInChildren<Simulation.RenderingLimits.LeagueBadgeSimRef>(); visual = leagueBadgeSimRef;

                        if (leagueBadgeSimRef != null)
                        {
                            limitUltimate++;

                            if (limitUltimate > renderTrailBase)
                            {
                                Object.DestroyImmediate(visual.gameObject);
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Moves each collider found to LayerIndex06 unless it is already on LayerIndex19; without the
    /// includeInactive flag, colliders on inactive children are not found.
    /// </summary>
    void AssignLayer(Transform part)
    {
        //change layer explicitly
        var colliders = part.GetComponentsInChildren<Collider>();
        foreach (var c in colliders)
        {
            if (c.gameObject.layer != PhysicsLayers.LayerIndex19)
                c.gameObject.layer = PhysicsLayers.LayerIndex06;
        }
    }

    void ApplyPartPaint(GameObject currentPart, CubeEntity cube)
    {
        // Batchable cubes only store the palette entry's primary colour on the cube, while
        // non-batchable ones get a MachinePartColorUpdater given the whole palette entry.
        if (cube.GetCubeData().isBatchable)
            cube.paintColor = _colorTable[cube.PaletteIndex].GetPrimaryColor();
        else
        {
            //updater component only for NON BATCHABLE material!
            var updater = currentPart.AddComponent<MachinePartColorUpdater>();
            updater.Initialize(_colorTable[cube.PaletteIndex]);
        }
    }

    /// <summary>
    /// Creates and initializes two child objects that mark the center of the machine
    /// </summary>
    void InstantiateMachineCenter(Transform parent, TransformPair pair)
    {
        // CenterOfMass sits at toOffset and becomes fromTransform; RayCaster sits at toOffset
        // shifted along z by fromOffset.z times 0.1666 and becomes toTransform. Example: toOffset
        // (0,1,2) with fromOffset.z 6 places RayCaster at about (0,1,3).
        var centerOfMass = new GameObject("CenterOfMass");
        centerOfMass.AddComponent<MachineCenter>();

        var center = centerOfMass.transform;
        center.parent = parent;
        center.localPosition = pair.toOffset;
        pair.fromTransform = center;

        var rayCaster = new GameObject("RayCaster");
        center = rayCaster.transform;
        center.parent = parent;
        var raycastOriginOffset = new Vector3(0, 0, pair.fromOffset.z * 0.1666f);
        center.localPosition = pair.toOffset + raycastOriginOffset;
        pair.toTransform = center;
    }

    void RequestScoreSnapshot()
    {
        // Unlike the other two requests, this one also registers OnRequestFailed as its failure
        // handler.
        var serviceRequest = ServiceRequests.Create<LoginRequest3>();
        serviceRequest.SetAnswer(new ServiceAnswer<ScoreSnapshot>(OnScoreSnapshotReceived, OnRequestFailed)).Execute();
    }

    void OnScoreSnapshotReceived(ScoreSnapshot snapshot)
    {
        _scoreSnapshot = snapshot;
    }

    /// <summary>
    /// Forwards the failing service behaviour to ErrorReporter.pdf.
    /// </summary>
    static void OnRequestFailed(ServiceBehaviour behaviour)
    {
        ErrorReporter.pdf(behaviour);
    }
}
