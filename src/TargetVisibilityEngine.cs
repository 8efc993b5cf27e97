/*
 * Switches players between visible and invisible and keeps their materials, object pairs, network
 * broadcasts and drain events in step. Add subscribes to health changes on the local player's
 * PlayerNode10 and to module activation on local PlayerEntityNode3 entities, and Remove undoes
 * this. A module activation flips the local player's state, while damage, a confirmed hit
 * involving the local player, or a zoom change can only reveal. Two observers drive remote
 * players: primary id changes hide them and secondary id changes show them. Local lookups go
 * through localPlayerId, which Add records.
 */
using RCNetwork.Events;
using Simulation.Hardware.Weapons;
using Svelto.Context;
using Svelto.DataStructures;
using Svelto.ECS;
using Svelto.ECS.Internal;
using Svelto.IoC;
using Svelto.Observer;
using Svelto.ServiceLayer;
using System;
using UnityEngine;

sealed class TargetVisibilityEngine : INodesEngine, IWaitForFrameworkDestruction, IQueryableNodeEngine, IInitialize
{
    [Inject]
    internal TargetLockTracker SlotProvider
    {
        private get
        {
            return this.slotProvider;
        }
        set
        {
            this.slotProvider = value;
        }
    }

    [Inject]
    internal TargetRegistryService TargetResolver
    {
        private get
        {
            return this.targetResolver;
        }
        set
        {
            this.targetResolver = value;
        }
    }

    [Inject]
    internal HitRegistrar EventDispatcher
    {
        private get
        {
            return this.eventDispatcher;
        }
        set
        {
            this.eventDispatcher = value;
        }
    }

    [Inject]
    internal INetworkCommandDispatcher NetworkEvents
    {
        private get
        {
            return this.networkEvents;
        }
        set
        {
            this.networkEvents = value;
        }
    }

    [Inject]
    internal IServiceRequestFactory RequestFactory
    {
        private get
        {
            return this.requestFactory;
        }
        set
        {
            this.requestFactory = value;
        }
    }

    [Inject]
    internal WeaponFadeController MaterialSwapper
    {
        private get
        {
            return this.materialSwapper;
        }
        set
        {
            this.materialSwapper = value;
        }
    }

    /// <summary>
    /// These subscriptions start in the constructor and are removed only in OnFrameworkDestroyed,
    /// which is why the observers are kept in fields.
    /// </summary>
    public TargetVisibilityEngine(IntObserver4 primaryObserver, ObservableIntObserver secondaryObserver, ZoomObserver zoomObserver)
    {
        this.primaryObserver = primaryObserver;
        this.secondaryObserver = secondaryObserver;
        this.zoomObserver = zoomObserver;
        zoomObserver.AddAction(new ObserverAction<float>(OnZoomChanged));
        primaryObserver.AddAction(new ObserverAction<int>(OnPrimaryIdChanged));
        secondaryObserver.AddAction(new ObserverAction<int>(OnSecondaryIdChanged));
        // Cached once, so every MaterialSwapper.Show call for the local player passes the same
        // delegate instance.
        localMaterialSwap = new Action<Material, int>(ApplyLocalMaterial);
        // Finds the first entity whose machine id equals playerId and reskins the given material
        // from that entity's set. Unlike the local swap, the source material here depends on the
        // current quality level through SelectMaterial. If no entity matches, the material is left
        // unchanged.
        remoteMaterialSwap = delegate(Material material, int playerId)
        {
            FasterReadOnlyListCast<INode, PlayerEntityNode3> nodes = GetNodeDB().QueryNodes<PlayerEntityNode3>();
            for (int i = 0; i < nodes.Count; i++)
            {
                PlayerEntityNode3 node = nodes[i];
                if (node.PlayerId.GetMachineId() == playerId)
                {
                    Material source = TargetVisibilityEngine.SelectMaterial(node.yj);
                    // The shader depends on whether the incoming material has this property. The
                    // shader is set before the copy, so the copied values end up on the new
                    // shader.
                    if (material.HasProperty(StringLookup.Lookup(1458817684)))
                    {
                        material.shader = node.yj.GetShaderOne();
                    }
                    else
                    {
                        material.shader = node.yj.GetShaderTwo();
                    }
                    TargetVisibilityEngine.CopyMaterialProperties(material, source);
                    return;
                }
            }
        };
    }

    void IInitialize.OnDependenciesInjected()
    {
        // EventDispatcher is an injected property, so it is used only once OnDependenciesInjected
        // runs.
        this.EventDispatcher.AddHitConfirmed(new Action<TargetingContext>(this.OnHitConfirmed));
    }

    /// <summary>
    /// Add and Remove act only on these two node types; any other node passes through both
    /// untouched.
    /// </summary>
    Type[] INodesEngine.AcceptedNodes()
    {
        return new Type[]
        {
            typeof(PlayerNode10),
            typeof(PlayerEntityNode3)
        };
    }

    /// <summary>
    /// Every PlayerNode10 starts visible, with its target id and local-target flag filled in. Only
    /// the local player's node also subscribes to health changes and sets localPlayerId, which
    /// stays 0 until then.
    /// </summary>
    public void Add(INode node)
    {
        if (node is PlayerNode10)
        {
            PlayerNode10 player = node as PlayerNode10;
            // Turns a node ID into the owner id that targeting uses; OnHitConfirmed compares hits
            // against the same mapping.
            int targetId = this.TargetResolver.GetOwnerId(TargetType.Player, player.ID);
            player.Health.SetIsLocalTarget(this.SlotProvider.IsLocalTarget(TargetType.Player, targetId));
            player.Health.SetTargetId(targetId);
            player.Position.SetEnabled(true);
            if (player.Health.IsLocalPlayer())
            {
                player.Inventory.GetHealthObserver().subscribers += this.OnHealthChanged;
                this.localPlayerId = player.ID;
                return;
            }
        }
        else
        {
            if (node is PlayerEntityNode3)
            {
                PlayerEntityNode3 entity = node as PlayerEntityNode3;
                // Only local entities get the activation subscription, so remote players' module
                // activations never reach OnModuleEquipped.
                if (entity.PlayerId.IsLocal())
                {
                    entity.ep.GetActivationEvent().subscribers += this.OnModuleEquipped;
                }
            }
        }
    }

    /// <summary>
    /// Removes only the subscriptions Add made; localPlayerId keeps its value.
    /// </summary>
    public void Remove(INode node)
    {
        if (node is PlayerNode10)
        {
            PlayerNode10 player = node as PlayerNode10;
            if (player.Health.IsLocalPlayer())
            {
                player.Inventory.GetHealthObserver().subscribers -= this.OnHealthChanged;
                return;
            }
        }
        else
        {
            if (node is PlayerEntityNode3)
            {
                PlayerEntityNode3 entity = node as PlayerEntityNode3;
                if (entity.PlayerId.IsLocal())
                {
                    entity.ep.GetActivationEvent().subscribers -= this.OnModuleEquipped;
                }
            }
        }
    }

    /// <summary>
    /// Any health change reveals the local player if it is hidden; the state and id arguments are
    /// not read.
    /// </summary>
    void OnHealthChanged(IHealthState state, int id)
    {
        this.RevealLocalPlayer();
    }

    void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        // New delegate instances still detach the earlier handlers, because delegate equality
        // compares target and method.
        this.EventDispatcher.RemoveHitConfirmed(new Action<TargetingContext>(this.OnHitConfirmed));
        this.zoomObserver.RemoveAction(new ObserverAction<float>(OnZoomChanged));
        this.primaryObserver.RemoveAction(new ObserverAction<int>(OnPrimaryIdChanged));
        this.secondaryObserver.RemoveAction(new ObserverAction<int>(OnSecondaryIdChanged));
    }

    /// <summary>
    /// Reveals only when the local player is the shooter or the target, for example when sourceId
    /// equals the local owner id.
    /// </summary>
    void OnHitConfirmed(TargetingContext context)
    {
        PlayerNode10 player;
        if (this.GetNodeDB().TryQueryNode<PlayerNode10>(this.localPlayerId, out player))
        {
            int targetId = this.TargetResolver.GetOwnerId(TargetType.Player, this.localPlayerId);
            if (context.sourceId == targetId || context.targetId == targetId)
            {
                this.RevealLocalPlayer();
            }
        }
    }

    void OnZoomChanged(ref float zoom)
    {
        this.RevealLocalPlayer();
    }

    /// <summary>
    /// Passes false, so a primary id change hides the named remote player, while a secondary id
    /// change shows one.
    /// </summary>
    public void OnPrimaryIdChanged(ref int id)
    {
        this.UpdateRemoteVisibility(id, false);
    }

    public void OnSecondaryIdChanged(ref int id)
    {
        this.UpdateRemoteVisibility(id, true);
    }

    /// <summary>
    /// GetTargetId turns the observed id into a node id; if no PlayerNode10 has that id, nothing
    /// changes. Only the first entity with a matching machine id gets its object pair swapped: the
    /// first object is active when hidden, the second when shown.
    /// </summary>
    void UpdateRemoteVisibility(int targetId, bool visible)
    {
        int playerId = this.TargetResolver.GetTargetId(TargetType.Player, targetId);
        int i;
        PlayerNode10 player;
        if (this.GetNodeDB().TryQueryNode<PlayerNode10>(playerId, out player))
        {
            if (visible)
            {
                this.MaterialSwapper.Hide(player.Controls.GetSecondControl(), playerId);
            }
            else
            {
                this.MaterialSwapper.Show(player.Controls.GetFirstControl(), playerId, this.remoteMaterialSwap);
            }
            // Position's enabled flag is the visibility state that RevealLocalPlayer and
            // OnModuleEquipped read.
            player.Position.SetEnabled(visible);
            PlayerEntityNode3 entity;
            IGameObjectPair objects;
            FasterReadOnlyListCast<INode, PlayerEntityNode3> entities = this.GetNodeDB().QueryNodes<PlayerEntityNode3>();
            for (i = 0; i < entities.Count; i++)
            {
                entity = entities[i];
                if (entity.PlayerId.GetMachineId() == playerId)
                {
                    objects = entity.aao;
                    objects.GetFirstObject().SetActive(!visible);
                    objects.GetSecondObject().SetActive(visible);
                    break;
                }
            }
        }
    }

    void RevealLocalPlayer()
    {
        PlayerNode10 player;
        // The enabled check makes later damage, hits or zooms do nothing after the first reveal,
        // so no second visible broadcast is sent.
        if (this.GetNodeDB().TryQueryNode<PlayerNode10>(this.localPlayerId, out player) && !player.Position.IsEnabled())
        {
            this.MakeVisible(player);
            player.Position.EnabledChanged().Dispatch(ref this.localPlayerId);
        }
    }

    /// <summary>
    /// Works as a toggle. A visible player turns invisible and Activated fires; a hidden one turns
    /// visible and EnabledChanged fires. The entity is first resolved to its owning player through
    /// its machine id.
    /// </summary>
    void OnModuleEquipped(ModuleEquipEvent equipEvent, int entityId)
    {
        PlayerEntityNode3 entity;
        if (this.GetNodeDB().TryQueryNode<PlayerEntityNode3>(entityId, out entity))
        {
            int playerId = entity.PlayerId.GetMachineId();
            PlayerNode10 player;
            if (this.GetNodeDB().TryQueryNode<PlayerNode10>(playerId, out player))
            {
                if (player.Position.IsEnabled())
                {
                    this.MakeInvisible(player);
                    player.Position.Activated().Dispatch(ref playerId);
                    return;
                }
                else
                {
                    this.MakeVisible(player);
                    player.Position.EnabledChanged().Dispatch(ref playerId);
                }
            }
        }
    }

    void MakeInvisible(PlayerNode10 player)
    {
        this.SetLocalVisibility(player, false);
    }

    void MakeVisible(PlayerNode10 player)
    {
        this.SetLocalVisibility(player, true);
    }

    /// <summary>
    /// The steps run in a fixed order: the broadcast and material swap, then the object pair, then
    /// the drain snapshot, and SetEnabled last. Because SetEnabled comes last, drain listeners
    /// still read the previous enabled state.
    /// </summary>
    void SetLocalVisibility(PlayerNode10 player, bool visible)
    {
        // countData is refilled with the local target id on every call instead of being
        // reallocated.
        this.countData.SetCount(this.SlotProvider.GetLocalTargetId());
        if (!visible)
        {
            this.NetworkEvents.DispatchCommandOne(NetworkEvent.BroadcastInvisible, this.countData);
            this.MaterialSwapper.Show(player.Controls.GetFirstControl(), this.localPlayerId, this.localMaterialSwap);
        }
        else
        {
            this.NetworkEvents.DispatchCommandOne(NetworkEvent.BroadcastVisible, this.countData);
            this.MaterialSwapper.Hide(player.Controls.GetSecondControl(), this.localPlayerId);
        }
        int i;
        PlayerEntityNode3 entity;
        // Stays 0 when no entity matches localPlayerId.
        float value = 0f;
        IGameObjectPair objects;
        bool invisible;
        FasterReadOnlyListCast<INode, PlayerEntityNode3> entities = this.GetNodeDB().QueryNodes<PlayerEntityNode3>();
        for (i = 0; i < entities.Count; i++)
        {
            entity = entities[i];
            if (entity.PlayerId.GetMachineId() == this.localPlayerId)
            {
                objects = entity.aao;
                objects.GetFirstObject().SetActive(!visible);
                objects.GetSecondObject().SetActive(visible);
                value = entity.blh.GetValue();
                break;
            }
        }
        invisible = !visible;
        // snapshot is a field passed by ref, so its storage is reused on every call.
        this.snapshot.Set(invisible, this.localPlayerId, value);
        player.Inventory.GetDrainObservable().Dispatch(ref this.snapshot);
        player.Position.SetEnabled(visible);
    }

    /// <summary>
    /// The local swap always copies from the set's first material, whatever the quality level.
    /// </summary>
    void ApplyLocalMaterial(Material material, int playerId)
    {
        FasterReadOnlyListCast<INode, PlayerEntityNode3> entities = this.GetNodeDB().QueryNodes<PlayerEntityNode3>();
        for (int i = 0; i < entities.Count; i++)
        {
            PlayerEntityNode3 entity = entities[i];
            if (entity.PlayerId.GetMachineId() == playerId)
            {
                Material source = entity.yj.GetMaterialOne();
                if (material.HasProperty(StringLookup.Lookup(1458817684)))
                {
                    material.shader = entity.yj.GetShaderOne();
                }
                else
                {
                    material.shader = entity.yj.GetShaderTwo();
                }
                TargetVisibilityEngine.CopyMaterialProperties(material, source);
                return;
            }
        }
    }

    /// <summary>
    /// Chooses by quality threshold. At quality level 2 with GetRenderQueue returning 3, it returns
    /// the third material; at level 4 it returns the second.
    /// </summary>
    static Material SelectMaterial(IMaterialSet materials)
    {
        int qualityLevel = QualitySettings.GetQualityLevel();
        if (qualityLevel <= materials.GetRenderQueue())
        {
            return materials.GetMaterialThree();
        }
        return materials.GetMaterialTwo();
    }

    /// <summary>
    /// Copies two textures with their scales, six floats and one color by fixed property names, so
    /// the target takes whatever the source holds under each name.
    /// </summary>
    static void CopyMaterialProperties(Material target, Material source)
    {
        target.SetTexture(StringLookup.Lookup(1458817787), source.GetTexture(StringLookup.Lookup(1458817787)));
        target.SetTextureScale(StringLookup.Lookup(1458817787), source.GetTextureScale(StringLookup.Lookup(1458817787)));
        target.SetTexture(StringLookup.Lookup(1458817761), source.GetTexture(StringLookup.Lookup(1458817761)));
        target.SetTextureScale(StringLookup.Lookup(1458817761), source.GetTextureScale(StringLookup.Lookup(1458817761)));
        target.SetFloat(StringLookup.Lookup(1458817745), source.GetFloat(StringLookup.Lookup(1458817745)));
        target.SetFloat(StringLookup.Lookup(1458817728), source.GetFloat(StringLookup.Lookup(1458817728)));
        target.SetFloat(StringLookup.Lookup(1458817578), source.GetFloat(StringLookup.Lookup(1458817578)));
        target.SetFloat(StringLookup.Lookup(1458817552), source.GetFloat(StringLookup.Lookup(1458817552)));
        target.SetFloat(StringLookup.Lookup(1458817656), source.GetFloat(StringLookup.Lookup(1458817656)));
        target.SetFloat(StringLookup.Lookup(1458817632), source.GetFloat(StringLookup.Lookup(1458817632)));
        target.SetColor(StringLookup.Lookup(1458817608), source.GetColor(StringLookup.Lookup(1458817608)));
    }

    IEngineNodeDB GetNodeDB()
    {
        return this.nodeDB;
    }

    public IEngineNodeDB nodesDB
    {
        set
        {
            this.nodeDB = value;
        }
    }

    TargetLockTracker slotProvider;

    TargetRegistryService targetResolver;

    HitRegistrar eventDispatcher;

    INetworkCommandDispatcher networkEvents;

    IServiceRequestFactory requestFactory;

    WeaponFadeController materialSwapper;

    /// <summary>
    /// Swap callbacks handed to MaterialSwapper.Show: the first is for the local player, the second
    /// finds remote players by id.
    /// </summary>
    Action<Material, int> localMaterialSwap;

    Action<Material, int> remoteMaterialSwap;

    IntObserver4 primaryObserver;

    ObservableIntObserver secondaryObserver;

    ZoomObserver zoomObserver;

    /// <summary>
    /// Reused for every visibility broadcast.
    /// </summary>
    CountData countData = new CountData();

    IEngineNodeDB nodeDB;

    /// <summary>
    /// Node id of the local player, set in Add; local hide, show, reveal and hit checks look the
    /// player up with it.
    /// </summary>
    int localPlayerId;

    ValueSnapshot snapshot = default(ValueSnapshot);
}
