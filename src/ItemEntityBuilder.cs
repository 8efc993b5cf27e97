/*
 * Turns each load request for a player's machine into ECS entities, one per cube slot that carries
 * an item descriptor. It subscribes to EventBus refreshed events once injected and unsubscribes
 * when the framework is destroyed. OnLoadRequested builds one ServerStatusData per request and
 * passes it to every entity it creates. It then picks a build path by descriptor type: module,
 * weapon (shared or per object), movement (conditional, grouped or plain) or generic. Meta
 * entities are built once per module descriptor and once per shared-weapon key, tracked in
 * collections that last as long as this object.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Simulation.Hardware.Movement;
using Simulation.Hardware.Weapons;
using Svelto.ECS;
using Svelto.IoC;
using Svelto.Context;
using Utility;


internal sealed class ItemEntityBuilder : IInitialize, IWaitForFrameworkDestruction
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private PlayerEventHub eventBus;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private TargetLockTracker itemDatabase;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private IEntityFactory entityFactory;

    /// <summary>
    /// Caches shared weapon data by packed key. The first weapon with a key creates the data and
    /// its meta entity, and later weapons with the same key reuse the same data.
    /// </summary>
    private readonly Dictionary<int, SharedWeaponData> sharedDataByKey = new Dictionary<int, SharedWeaponData>();

    /// <summary>
    /// Holds module descriptors that already have a meta entity. The set is never cleared, so each
    /// descriptor gets its meta entity on first use only, across all requests.
    /// </summary>
    private readonly HashSet<ItemDescriptor> builtModuleDescriptors = new HashSet<ItemDescriptor>();

    public ItemEntityBuilder()
    {

    }

    [Inject]
    internal PlayerEventHub EventBus
    {
        private get
        {
            return eventBus;
        }
        set
        {
            eventBus = value;
        }
    }

    [Inject]
    internal TargetLockTracker ItemDatabase
    {
        private get
        {
            return itemDatabase;
        }
        set
        {
            itemDatabase = value;
        }
    }

    [Inject]
    internal IEntityFactory EntityFactory
    {
        private get
        {
            return entityFactory;
        }
        set
        {
            entityFactory = value;
        }
    }


    /// <summary>
    /// Subscribes only after injection, because EventBus is null until its setter runs.
    /// </summary>
    void IInitialize.OnDependenciesInjected()
    {
        EventBus.AddRefreshed(OnLoadRequested);
    }

    void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        EventBus.RemoveRefreshed(OnLoadRequested);
    }

    private void OnLoadRequested(LoadRequest request)
    {
        ItemDescriptor itemDescriptor;
        UnityEngine.Transform transform;
        ServerStatusData statusData;
        WeaponSessionData session = request.Descriptor;
        int playerId = request.Id;

        // The group and both flags come from the player's Player-type target in ItemDatabase;
        // isOtherGroup is the negation of IsSameGroupAsLocal.
        int group = ItemDatabase.GetTargetGroup(Simulation.Hardware.Weapons.TargetType.Player, playerId);
        int shotIndex = session.ShotIndex;
        bool isVisible = request.IsVisible;
        bool isLocal = ItemDatabase.IsLocalTarget(Simulation.Hardware.Weapons.TargetType.Player, playerId);
        bool isOtherGroup = !ItemDatabase.IsSameGroupAsLocal(Simulation.Hardware.Weapons.TargetType.Player, playerId);

        // A single status object is shared by every entity built for this request.
        statusData = new ServerStatusData(playerId, group, shotIndex, isLocal, isOtherGroup, isVisible);

        // Slots are walked from last to first, so entities are built in reverse slot order.
        for (int i = session.Slots.Count - 1; i >= 0; i--)
        {
            CubeEntity cube = session.Slots[i];

            itemDescriptor = cube.GetCubeData().itemDescriptor;

            // A cube with no item descriptor produces no entity, and a descriptor that matches
            // none of the branches below is skipped as well.
            if (itemDescriptor != null)
            {
                transform = session.Rig.GetVoxelObject(cube.gridPosition).transform;

                // The type tests run in order, so a descriptor that matches an earlier test never
                // reaches a later branch.
                if (itemDescriptor is ModuleItemDescriptor)
                {
                    // Used without a null check, so a module object must carry a
                    // BaseModuleImplementor; it receives the session buffer's offsets before its
                    // entity is built.
                    Simulation.Hardware.BaseModuleImplementor moduleImplementor = transform.GetComponent<Simulation.Hardware.BaseModuleImplementor>();

                    TransformPair dimensions = session.Buffer;

                    moduleImplementor.SetMachineDimensionData(dimensions.fromOffset, dimensions.toOffset);

                    BuildEntityFromHolder(transform, statusData);

                    // Only the first module with a given descriptor creates the meta entity, keyed
                    // by that descriptor's category and size.
                    if (!builtModuleDescriptors.Contains(itemDescriptor))
                    {
                        EntityFactory.BuildMetaEntity(ItemKeys.ToItemKey(itemDescriptor.itemCategory, itemDescriptor.itemSize), new WeaponEntityDescriptor2(new object[] { new ModuleMetaComponent() }));

                        builtModuleDescriptors.Add(itemDescriptor);
                    }
                }
                else if (itemDescriptor is DefaultItemDescriptor)
                {
                    Simulation.Hardware.Weapons.BaseWeaponImplementor weaponImplementor =
                        transform.GetComponent<Simulation.Hardware.Weapons.BaseWeaponImplementor>();

                    // The weapon implementor is optional here; without it, only the raycast and
                    // entity steps run.
                    if (weaponImplementor != null)
                    {
                        weaponImplementor.SetGridPos(cube.gridPosition);
                        weaponImplementor.itemDescriptor = itemDescriptor;
                    }

                    AssignWeaponRaycast(transform);

                    // Shared weapons go through the key cache instead of a plain holder build.
                    if (itemDescriptor is SharedWeaponDescriptor)
                    {
                        BuildSharedWeaponEntity(shotIndex, transform, itemDescriptor, statusData);
                    }
                    else
                    {
                        BuildEntityFromHolder(transform, statusData);
                    }
                }
                else if (itemDescriptor is MovementItemDescriptor)
                {
                    // Both lookups assume a BaseMovementImplementor, which gets the cube's
                    // cpuRating and descriptor before any movement entity is built.
                    transform.GetComponent<Simulation.Hardware.Movement.BaseMovementImplementor>().cpuRating = cube.GetCubeData().cpuRating;
                    transform.GetComponent<Simulation.Hardware.Movement.BaseMovementImplementor>().itemDescriptor = itemDescriptor;

                    if (itemDescriptor is ConditionalMovementDescriptor)
                    {
                        BuildMovementEntity(transform, statusData);
                    }
                    else if (itemDescriptor is GroupedMovementDescriptor)
                    {
                        BuildGroupedMovementEntity(transform, statusData);
                    }
                    else
                    {
                        BuildEntityFromHolder(transform, statusData);
                    }
                }
                else if (itemDescriptor is GenericItemDescriptor)
                {
                    BuildEntityFromHolder(transform, statusData);
                }
            }
        }
    }

    /// <summary>
    /// Uses every MonoBehaviour on the object, plus the status data, as implementors. Places the
    /// entity in the group given by statusData.GetDepth(), keyed by the GameObject's instance id.
    /// </summary>
    private void BuildGroupedMovementEntity(UnityEngine.Transform transform, ServerStatusData statusData)
    {
        Svelto.ECS.EntityDescriptor descriptor = null;

        UnityEngine.GameObject gameObject = transform.gameObject;
        UnityEngine.MonoBehaviour[] implementors = gameObject.GetComponents<UnityEngine.MonoBehaviour>();

        descriptor = new MixedEntityDescriptor(implementors);

        descriptor.AddImplementors(new object[]
        {
            statusData
        });

        EntityFactory.BuildEntityInGroup(gameObject.GetInstanceID(), statusData.GetDepth(), descriptor);
    }

    private void BuildMovementEntity(UnityEngine.Transform transform, ServerStatusData statusData)
    {
        Svelto.ECS.EntityDescriptor descriptor = null;

        UnityEngine.GameObject gameObject = transform.gameObject;
        UnityEngine.MonoBehaviour[] implementors = gameObject.GetComponents<UnityEngine.MonoBehaviour>();

        // The status data decides between the machine-level and the cube-level descriptor; both
        // get the same implementors.
        if (statusData.UsesMachineDescriptor())
        {
            descriptor = new MachineEntityDescriptor2(implementors);
        }
        else
        {
            descriptor = new CubeEntityDescriptor2(implementors);
        }

        descriptor.AddImplementors(new object[]
        {
            statusData
        });

        EntityFactory.BuildEntity(gameObject.GetInstanceID(), descriptor);
    }

    /// <summary>
    /// keyIndex is the request's shot index; packed together with the descriptor, it forms the
    /// cache key.
    /// </summary>
    private void BuildSharedWeaponEntity(int keyIndex, UnityEngine.Transform transform, ItemDescriptor itemDescriptor, ServerStatusData statusData)
    {
        int itemKey = ItemKeyEncoder.PackItemKey(keyIndex, itemDescriptor);
        SharedWeaponData sharedData;

        // Only the first call for a key builds the meta entity, which keeps the status data of
        // that first request.
        if (!sharedDataByKey.TryGetValue(itemKey, out sharedData))
        {
            sharedData = new SharedWeaponData(itemDescriptor);

            sharedDataByKey.Add(itemKey, sharedData);

            EntityDescriptor metaDescriptor = new WeaponMetaEntityDescriptor(new object[] { sharedData, statusData });

            EntityFactory.BuildMetaEntity(itemKey, metaDescriptor);
        }

        UnityEngine.GameObject gameObject = transform.gameObject;

        Svelto.ECS.IEntityDescriptorHolder holder = gameObject.GetComponent<Svelto.ECS.IEntityDescriptorHolder>();

        // When the holder is missing, the cache entry and meta entity for the key already exist,
        // and only the per-object entity is skipped with a warning.
        if (holder != null)
        {
            EntityFactory.BuildEntity(gameObject.GetInstanceID(), holder.BuildDescriptorType(new object[] { sharedData, statusData }));
        }
        else
        {
            Utility.Console.LogWarning(StringLookup.Lookup(1458817837));
        }
    }

    private void BuildEntityFromHolder(UnityEngine.Transform transform, ServerStatusData statusData)
    {
        Svelto.ECS.IEntityDescriptorHolder holder = transform.gameObject.GetComponent<Svelto.ECS.IEntityDescriptorHolder>();

        if (holder != null)
        {
            // The holder builds its descriptor with no extra implementors, and the status data is
            // added afterwards. The entity id is the GameObject's instance id.
            Svelto.ECS.EntityDescriptor descriptor = holder.BuildDescriptorType(null);

            descriptor.AddImplementors(new object[]
            {
                statusData
            });

            EntityFactory.BuildEntity(transform.gameObject.GetInstanceID(), descriptor);
        }
        else
        {
            Utility.Console.LogWarning(StringLookup.Lookup(1458817837));
        }
    }

    /// <summary>
    /// Only weapons with a WeaponAimingMonoBehaviour get a raycast, taken from the WeaponRaycast
    /// component on the object that TransformUtility.GetRaycastObject returns.
    /// </summary>
    private void AssignWeaponRaycast(UnityEngine.Transform transform)
    {
        Simulation.Hardware.Weapons.WeaponAimingMonoBehaviour aiming =
            transform.GetComponent<Simulation.Hardware.Weapons.WeaponAimingMonoBehaviour>();

        if (aiming != null)
        {
            UnityEngine.GameObject raycastObject = TransformUtility.GetRaycastObject(transform);

            aiming.SetWeaponRaycast(raycastObject.GetComponent<WeaponRaycast>());
        }
    }
}
