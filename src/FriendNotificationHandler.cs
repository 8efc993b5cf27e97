/// <summary>
/// Groups several independent client types: a fixed eight-slot GameObject cache, a handler that
/// turns chat, platoon, friend and clan events into on-screen text, two network messages that pack
/// into byte arrays, ECS node and descriptor holders, a weapon command that dispatches one
/// descriptor per hit, a periodic ping sampler, a clan-creation form presenter and a season-XP
/// service request. The notification handler and the clan presenter receive their services by
/// Svelto property injection. The handler does all of its wiring in OnDependenciesInjected, once
/// those properties are set. Each message class must keep Serialize and Deserialize in the same
/// field order and widths, because the byte arrays carry no field tags.
/// </summary>
internal sealed class SlotCache
{
    public SlotCache()
    {
        for (var i = 0; i < 8; ++i)
        {
            this.slots[i] = null;
        }
    }

    /// <summary>
    /// Clears all eight slots back to null, so GetSlot returns null for each index until SetSlot
    /// fills it again; the constructor does the same on a fresh array.
    /// </summary>
    public void Reset()
    {
        for (var i = 0; i < 8; ++i)
        {
            this.slots[i] = null;
        }
    }

    public UnityEngine.GameObject GetSlot(int index)
    {
        return this.slots[index];
    }

    public void SetSlot(int index, UnityEngine.GameObject slotObject)
    {
        this.slots[index] = slotObject;
    }

    /// <summary>
    /// Fixed at eight entries; GetSlot and SetSlot index it directly, so an index outside 0 to 7
    /// throws IndexOutOfRangeException rather than growing the cache.
    /// </summary>
    private UnityEngine.GameObject[] slots = new UnityEngine.GameObject[8];
}

/// <summary>
/// Every handler here ends in ShowMessage, which feeds one shared ForwardStringCommand.
/// CommandFactory, ClientProvider and SocialServiceFactory must all be set before
/// OnDependenciesInjected runs, because it reads them at once.
/// </summary>
internal sealed class FriendNotificationHandler : Svelto.IoC.IInitialize, Svelto.Context.IWaitForFrameworkDestruction
{
    public FriendNotificationHandler()
    {
    }

    [Svelto.IoC.Inject]
    internal Svelto.Command.ICommandFactory CommandFactory
    {
        private get
        {
            return this.commandFactory;
        }

        set
        {
            this.commandFactory = value;
        }
    }

    [Svelto.IoC.Inject]
    internal ChatServiceProvider SocialServiceFactory
    {
        private get
        {
            return this.socialServiceFactory;
        }

        set
        {
            this.socialServiceFactory = value;
        }
    }

    [Svelto.IoC.Inject]
    internal ServiceContext RequestFactory
    {
        get
        {
            return this.requestFactory;
        }

        private set
        {
            this.requestFactory = value;
        }
    }

    [Svelto.IoC.Inject]
    internal ApplicationContextProvider ClientProvider
    {
        private get
        {
            return this.clientProvider;
        }

        set
        {
            this.clientProvider = value;
        }
    }

    /// <summary>
    /// Builds the message command first, since every subscribed handler relies on it. When chat is
    /// not yet connected, OnChatReady is hooked so the invite and friend-list requests wait for it;
    /// when chat is already connected at this point, the hook is skipped and those requests are not
    /// sent from here.
    /// </summary>
    public void OnDependenciesInjected()
    {
        this.messageCommand = this.CommandFactory.Build<ForwardStringCommand>();
        this.chatConnection = this.ClientProvider.GetContext();
        if (!this.chatConnection.IsChatConnected())
        {
            var connection = this.chatConnection;
            // The event is read, combined with the new handler and written back; OnChatReady later
            // removes itself the same way.
            connection.SetDisconnectedEvent(connection.GetDisconnectedEvent() + new System.Action(this.OnChatReady));
        }

        // Every subscription below goes through this one dispatcher, which OnFrameworkDestroyed
        // later disposes.
        this.eventDispatcher = this.SocialServiceFactory.GetRecord();
        // Loaded and unloaded on this dispatcher map to the connected and disconnected notices.
        this.eventDispatcher.AddLoaded(new System.Action(this.OnChatConnected));
        this.eventDispatcher.AddUnloaded(new System.Action(this.OnChatDisconnected));
        this.eventDispatcher.Subscribe<InviteAcceptedEvent, string, InviteResult>(new System.Action<string, InviteResult>(this.OnInviteAccepted), null);
        // Declines put the player's name into the localized template; the status argument is not
        // read.
        this.eventDispatcher.Subscribe<InviteDeclinedEvent, string, PlayerQueueEntry.PlayerStatus>(new System.Action<string, PlayerQueueEntry.PlayerStatus>((playerName, status) => this.ShowMessage(StringTableBase<StringTable>.Instance.GetReplaceString(StringLookup.Lookup(1458828415), StringLookup.Lookup(1458703191), playerName))), null);
        this.eventDispatcher.Subscribe<PlatoonMemberLeftEvent, string>(new System.Action<string>(this.OnPlatoonMemberLeft), null);
        this.eventDispatcher.Subscribe<PlatoonDisbandedEvent>(new System.Action(this.OnPlatoonDisbanded), null);
        this.eventDispatcher.Subscribe<InviteReceivedEvent, InviteRequestResponse>(new System.Action<InviteRequestResponse>(this.OnInviteReceived), null);
        // Subscribed with no payload, so each notification of this type shows the same fixed text.
        this.eventDispatcher.Subscribe<IPlatoonListener>(new System.Action(() => this.ShowMessage(StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458828311)))), null);
        this.eventDispatcher.Subscribe<FriendListUpdatedEvent, FriendListEntry>(new System.Action<FriendListEntry>(this.OnFriendListUpdated), null);
        this.eventDispatcher.Subscribe<FriendAddedEvent, Friend, System.Collections.Generic.IList<Friend>>(new System.Action<Friend, System.Collections.Generic.IList<Friend>>(this.OnFriendStatusChanged), null);
        this.eventDispatcher.Subscribe<FriendAddedEvent2, FriendListEntry>(new System.Action<FriendListEntry>(this.OnFriendAdded), null);
        // Fills two placeholders, the invite's name and host, the same template shape
        // OnClanInvitesLoaded uses for the invites it fetches.
        this.eventDispatcher.Subscribe<InvitesLoadedSignal, ServerEndpoint, ServerEndpoint[]>(new System.Action<ServerEndpoint, ServerEndpoint[]>((invite, invites) => this.ShowMessage(Localization.Get(StringLookup.Lookup(1458829156), true).Replace(StringLookup.Lookup(1458828434), invite.name).Replace(StringLookup.Lookup(1458829120), invite.host))), null);
        this.eventDispatcher.Subscribe<ClanMemberListSortedEvent, ClanMemberEntry[], CubeQueryParams>(new System.Action<ClanMemberEntry[], CubeQueryParams>(this.OnClanMemberListSorted), null);
        this.eventDispatcher.Subscribe<ClanMembersLoadedEvent, ClanMemberEntry[], ClanMemberEntry>(new System.Action<ClanMemberEntry[], ClanMemberEntry>(this.OnClanMembersLoaded), null);
        // Unlike OnClanMembersLoaded, this handler checks the member for null and shows nothing in
        // that case.
        this.eventDispatcher.Subscribe<ClanMemberChangedEvent, ClanMemberEntry[], ClanMemberEntry>(delegate(ClanMemberEntry[] members, ClanMemberEntry member)
        {
            if (member != null)
            {
                this.ShowMessage(Localization.Get(StringLookup.Lookup(1458828957), true).Replace(StringLookup.Lookup(1458829068), member.Name));
            }
        }, null);
    }

    /// <summary>
    /// The null check and reset make a second call do nothing instead of disposing twice.
    /// </summary>
    public void OnFrameworkDestroyed()
    {
        if (this.eventDispatcher != null)
        {
            this.eventDispatcher.Dispose();
            this.eventDispatcher = null;
        }
    }

    /// <summary>
    /// One command instance is reused: the text is set and the command run at once, so each message
    /// is carried before the next call overwrites the name.
    /// </summary>
    private void ShowMessage(string text)
    {
        this.messageCommand.WithName(text);
        this.messageCommand.Execute();
    }

    /// <summary>
    /// Removes itself first, so the requests below go out once even if the event fires again. The
    /// clan-invite and friend-list requests are independent and neither waits on the other, so
    /// their messages may appear in either order.
    /// </summary>
    private void OnChatReady()
    {
        var connection = this.chatConnection;
        connection.SetDisconnectedEvent(connection.GetDisconnectedEvent() - new System.Action(this.OnChatReady));
        ((Svelto.ServiceLayer.IAnswerOnComplete<ServerEndpoint[]>)((Svelto.ServiceLayer.IServiceRequestFactory)this.RequestFactory).Create<ClanInvitesRequest>()).SetAnswer(new Svelto.ServiceLayer.ServiceAnswer<ServerEndpoint[]>(new System.Action<ServerEndpoint[]>(this.OnClanInvitesLoaded), new System.Action<Svelto.ServiceLayer.ServiceBehaviour>(this.OnClanInvitesFailed))).Execute();
        var friendListRequest = ((Svelto.ServiceLayer.IServiceRequestFactory)this.RequestFactory).Create<FriendListRequest2>();
        friendListRequest.SetIsReady(false);
        friendListRequest.SetAnswer(new Svelto.ServiceLayer.ServiceAnswer<FriendListHolder>(this.OnFriendListLoaded, this.OnFriendListFailed));
        friendListRequest.Execute();
    }

    /// <summary>
    /// Shows one message per friend whose invite is still pending; other statuses and an empty list
    /// produce nothing. Example: friends A pending, B accepted, C pending give two messages, for A
    /// and then C.
    /// </summary>
    private void OnFriendListLoaded(FriendListHolder friendList)
    {
        for (var i = 0; i < friendList.Friends.Count; ++i)
        {
            var friend = friendList.Friends[i];
            if (friend.InviteStatus == FriendInviteStatus.InvitePending)
            {
                this.ShowMessage(Localization.Get(StringLookup.Lookup(1458828471), true).Replace(StringLookup.Lookup(1458828434), friend.Name));
            }
        }
    }

    /// <summary>
    /// A failed friend-list load is only logged; no message reaches the player.
    /// </summary>
    private void OnFriendListFailed(Svelto.ServiceLayer.ServiceBehaviour behaviour)
    {
        Utility.Console.Log(StringLookup.Lookup(1458828418));
    }

    private void OnChatDisconnected()
    {
        this.ShowMessage(StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458828515)));
    }

    private void OnChatConnected()
    {
        this.ShowMessage(StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458828493)));
    }

    private void OnInviteReceived(InviteRequestResponse invite)
    {
        this.ShowMessage(StringTableBase<StringTable>.Instance.GetReplaceString(StringLookup.Lookup(1458828340), StringLookup.Lookup(1458703191), invite.Name));
    }

    private void OnInviteAccepted(string playerName, InviteResult result)
    {
        // Both conditions must hold: the player was invited and is now Ready. Any other
        // combination is silent.
        if (result.ResultCode == PlayerQueueEntry.PlayerStatus.Invited && result.Status == PlayerQueueEntry.PlayerStatus.Ready)
        {
            this.ShowMessage(StringTableBase<StringTable>.Instance.GetReplaceString(StringLookup.Lookup(1458828390), StringLookup.Lookup(1458703191), playerName));
        }
    }

    private void OnPlatoonDisbanded()
    {
        this.ShowMessage(StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458828355)));
    }

    /// <summary>
    /// Compares the leaver with the logged-in username: another player's leave shows their name,
    /// while the local player's own leave shows a separate fixed text with no name.
    /// </summary>
    private void OnPlatoonMemberLeft(string playerName)
    {
        if (playerName != Authentication.User.Instance().Username)
        {
            this.ShowMessage(StringTableBase<StringTable>.Instance.GetReplaceString(StringLookup.Lookup(1458829211), StringLookup.Lookup(1458703191), playerName));
        }
        else
        {
            this.ShowMessage(StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458829190)));
        }
    }

    private void OnFriendAdded(FriendListEntry entry)
    {
        this.ShowMessage(StringTableBase<StringTable>.Instance.GetReplaceString(StringLookup.Lookup(1458829284), StringLookup.Lookup(1458703191), entry.name));
    }

    private void OnFriendListUpdated(FriendListEntry entry)
    {
        this.ShowMessage(Localization.Get(StringLookup.Lookup(1458829115), true).Replace(StringLookup.Lookup(1458828434), entry.name));
    }

    /// <summary>
    /// Picks the online or offline template by IsOnline and fills in the friend's name; the list
    /// argument is not read.
    /// </summary>
    private void OnFriendStatusChanged(Friend friend, System.Collections.Generic.IList<Friend> friends)
    {
        if (friend.IsOnline)
        {
            this.ShowMessage(Localization.Get(StringLookup.Lookup(1458829094), true).Replace(StringLookup.Lookup(1458829068), friend.Name));
        }
        else
        {
            this.ShowMessage(Localization.Get(StringLookup.Lookup(1458829183), true).Replace(StringLookup.Lookup(1458829068), friend.Name));
        }
    }

    /// <summary>
    /// Expects member to be non-null, since its Name is read directly.
    /// </summary>
    private void OnClanMembersLoaded(ClanMemberEntry[] members, ClanMemberEntry member)
    {
        this.ShowMessage(Localization.Get(StringLookup.Lookup(1458828979), true).Replace(StringLookup.Lookup(1458829068), member.Name));
    }

    /// <summary>
    /// Shows one message per invite in array order, with the name and host placeholders filled; an
    /// empty array shows nothing.
    /// </summary>
    private void OnClanInvitesLoaded(ServerEndpoint[] invites)
    {
        for (var i = 0; i < invites.Length; ++i)
        {
            var invite = invites[i];
            this.ShowMessage(Localization.Get(StringLookup.Lookup(1458828933), true).Replace(StringLookup.Lookup(1458828434), invite.name).Replace(StringLookup.Lookup(1458829120), invite.host));
        }
    }

    /// <summary>
    /// Failure is logged as an error only; the player sees no message.
    /// </summary>
    private void OnClanInvitesFailed(Svelto.ServiceLayer.ServiceBehaviour behaviour)
    {
        Utility.Console.LogError(StringLookup.Lookup(1458829038));
    }

    /// <summary>
    /// Events about the local player are ignored. With no promotion value nothing is shown; true
    /// selects the promotion text, false the demotion text.
    /// </summary>
    private void OnClanMemberListSorted(ClanMemberEntry[] members, CubeQueryParams query)
    {
        // Constant true that the nullable promotion flag is compared against below.
        var t = true;
        if (query.flightName.Equals(Authentication.User.Instance().Username))
        {
            return;
        }

        if (query.useLeftHand.HasValue)
        {
            // HasValue is already known true here, so the test reduces to whether the flag is
            // true.
            var promoted = query.useLeftHand;
            if (promoted.GetValueOrDefault() == t && promoted.HasValue)
            {
                this.ShowMessage(Localization.Get(StringLookup.Lookup(1458828850), true).Replace(StringLookup.Lookup(1458829068), query.flightName));
            }
            else
            {
                this.ShowMessage(Localization.Get(StringLookup.Lookup(1458828828), true).Replace(StringLookup.Lookup(1458829068), query.flightName));
            }
        }
    }

    private Svelto.Command.ICommandFactory commandFactory;

    private ChatServiceProvider socialServiceFactory;

    private ServiceContext requestFactory;

    private ApplicationContextProvider clientProvider;

    /// <summary>
    /// Created once in OnDependenciesInjected and reused by ShowMessage for every notification.
    /// </summary>
    private ForwardStringCommand messageCommand;

    /// <summary>
    /// Holds every subscription made at injection; set to null after disposal so teardown runs
    /// once.
    /// </summary>
    private EventDispatcher4 eventDispatcher;

    /// <summary>
    /// Kept so OnChatReady can detach itself from the same connection it was attached to.
    /// </summary>
    private IChatConnection chatConnection;
}

/// <summary>
/// The byte constructor hands data to the base. Serialize and Deserialize share one layout: two
/// single bytes, then three 16-bit packed rotation parts, eight bytes in all.
/// </summary>
internal sealed class SpawnPointData2 : MessageBase
{
    public SpawnPointData2(int slot, int index, UnityEngine.Quaternion orientation)
    {
        this.Slot = slot;
        this.Index = index;
        this.Orientation = orientation;
    }

    public SpawnPointData2(byte[] data) : base(data)
    {
    }

    public override byte[] Serialize()
    {
        using (var bw = new System.IO.BinaryWriter(new System.IO.MemoryStream()))
        {
            // Slot and Index are narrowed to one byte each, so only 0 to 255 survive a round trip;
            // for example Slot 300 is written as 44 and read back as 44.
            bw.Write((byte)this.Slot);
            bw.Write((byte)this.Index);
            // The quaternion is packed at high precision into three parts; Deserialize passes the
            // same precision so the unpacked rotation matches.
            var vector = Compression.CompressRotation(this.Orientation, Compression.FloatPrecision.High);
            bw.Write(vector.x);
            bw.Write(vector.y);
            bw.Write(vector.z);
            return ((System.IO.MemoryStream)bw.BaseStream).ToArray();
        }
    }

    public override void Deserialize(byte[] data)
    {
        using (var binaryReader = new System.IO.BinaryReader(new System.IO.MemoryStream(data)))
        {
            // Reads in exactly the write order; swapping any two reads would mix up fields, since
            // the bytes carry no tags.
            this.Slot = (int)binaryReader.ReadByte();
            this.Index = (int)binaryReader.ReadByte();
            this.Orientation = Compression.DecompressRotation(new Compression.PackedRotation
            {
                x = binaryReader.ReadInt16(),
                y = binaryReader.ReadInt16(),
                z = binaryReader.ReadInt16()
            }, Compression.FloatPrecision.High);
        }
    }

    public int Slot;
    public int Index;
    public UnityEngine.Quaternion Orientation;
}

/// <summary>
/// Node grouping the clan model, settings and counters for one entity; the fields are filled from
/// outside and hold no logic here.
/// </summary>
internal sealed class ClanViewContext : VehicleNode3
{
    public ClanViewContext()
    {
    }

    public ClanModel clanModel;

    public ClanSettings clanSettings;

    public IIntCounters clanState;
}

internal sealed class TierTable
{
    public TierTable()
    {
    }

    /// <summary>
    /// Scans tiers in list order and returns the first whose value is at least the given value, so
    /// the list is expected in ascending order. Example: tiers 100, 500, 1000 and value 250 return
    /// the 500 tier; 1000 returns the third; 1500 matches none, so the method logs an error with
    /// the value and falls back to the last tier. The list must hold at least one tier for that
    /// fallback.
    /// </summary>
    public static IndexHolder FindTierForValue(System.Collections.Generic.List<IndexHolder> tiers, uint value)
    {
        for (var i = 0; i < tiers.Count; ++i)
        {
            // value is widened to long so the whole uint range compares without wrapping.
            if ((long)value <= tiers[i].GetValue())
            {
                return tiers[i];
            }
        }

        Utility.Console.LogError(StringLookup.Lookup(1458724593) + value);
        return tiers[tiers.Count - 1];
    }
}

/// <summary>
/// Describes an entity built from eight node types; the constructor pairs that fixed list with the
/// implementors of one instance.
/// </summary>
internal sealed class GameEntityDescriptor2 : Svelto.ECS.EntityDescriptor
{
    /// <summary>
    /// Runs once for the type, so every descriptor instance shares this same array of builders.
    /// </summary>
    static GameEntityDescriptor2()
    {
        nodesToBuild = new Svelto.ECS.INodeBuilder[]
        {
            new Svelto.ECS.NodeBuilder<EntityRemovalNode>(),
            new Svelto.ECS.NodeBuilder<GameNodeComponents>(),
            new Svelto.ECS.NodeBuilder<PlayerDataNode>(),
            new Svelto.ECS.NodeBuilder<DataNode>(),
            new Svelto.ECS.NodeBuilder<MachineEntityNode>(),
            new Svelto.ECS.NodeBuilder<ItemNode2>(),
            new Svelto.ECS.NodeBuilder<PlayerNode8>(),
            new Svelto.ECS.NodeBuilder<PlayerNode6>()
        };
    }

    public GameEntityDescriptor2(object[] implementors) : base(nodesToBuild, implementors)
    {
    }

    private static readonly Svelto.ECS.INodeBuilder[] nodesToBuild;
}

/// <summary>
/// The payload is 16 bytes: four 4-byte little-endian integers, as BinaryWriter writes them and
/// BinaryReader reads them, in the same order.
/// </summary>
internal sealed class PlayerStatsData2 : MessageBase
{
    public PlayerStatsData2(int firstValue, int secondValue, int thirdValue, int fourthValue)
    {
        this.FirstValue = firstValue;
        this.SecondValue = secondValue;
        this.ThirdValue = thirdValue;
        this.FourthValue = fourthValue;
    }

    public PlayerStatsData2(byte[] data) : base(data)
    {
    }

    public override byte[] Serialize()
    {
        using (var bw = new System.IO.BinaryWriter(new System.IO.MemoryStream()))
        {
            bw.Write(this.FirstValue);
            bw.Write(this.SecondValue);
            bw.Write(this.ThirdValue);
            bw.Write(this.FourthValue);
            return ((System.IO.MemoryStream)bw.BaseStream).ToArray();
        }
    }

    /// <summary>
    /// The data must hold at least 16 bytes; a shorter array makes a read throw
    /// EndOfStreamException.
    /// </summary>
    public override void Deserialize(byte[] data)
    {
        using (var binaryReader = new System.IO.BinaryReader(new System.IO.MemoryStream(data)))
        {
            this.FirstValue = binaryReader.ReadInt32();
            this.SecondValue = binaryReader.ReadInt32();
            this.ThirdValue = binaryReader.ReadInt32();
            this.FourthValue = binaryReader.ReadInt32();
        }
    }

    public int FirstValue;
    public int SecondValue;
    public int ThirdValue;
    public int FourthValue;
}

/// <summary>
/// Node grouping ammo data, weapon config and the item holder for one entity ID; plain fields only.
/// </summary>
internal sealed class PlayerNode7 : Svelto.ECS.NodeWithID
{
    public PlayerNode7()
    {
    }

    public AmmoData model;

    public WeaponConfig stats;

    public IItemHolder owner;
}

/// <summary>
/// Inject stores the weapon snapshot, then Execute checks that the snapshot's player target is
/// known and, if so, sends one spawn descriptor per hit to the injected observable.
/// </summary>
internal sealed class FireWeaponCommand3 : Svelto.Command.Dispatcher.IDispatchableCommandWithDependency, Svelto.Command.Dispatcher.IDispatchableCommand, Svelto.Command.ICommand
{
    public FireWeaponCommand3()
    {
    }

    [Svelto.IoC.Inject]
    public TargetLockTracker TargetLookup
    {
        private get
        {
            return this.targetLookup;
        }

        set
        {
            this.targetLookup = value;
        }
    }

    [Svelto.IoC.Inject]
    public TargetIdIndex WeaponState
    {
        private get
        {
            return this.weaponState;
        }

        set
        {
            this.weaponState = value;
        }
    }

    [Svelto.IoC.Inject]
    public TargetRegistryService WeaponQuery
    {
        private get
        {
            return this.weaponQuery;
        }

        set
        {
            this.weaponQuery = value;
        }
    }

    [Svelto.IoC.Inject]
    public ClanSeasonObservable EventDispatcher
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

    /// <summary>
    /// Stores the dependency through an as-cast, so any other type leaves snapshot null; returns
    /// itself so Execute can follow in a chain.
    /// </summary>
    public Svelto.Command.Dispatcher.IDispatchableCommand Inject(object dependency)
    {
        this.snapshot = (dependency as WeaponSnapshot);
        return this;
    }

    public void Execute()
    {
        // ZoneCount is the key for the player lookup; if no player is registered under it, nothing
        // is dispatched.
        var flag = this.WeaponQuery.IsRegistered(Simulation.Hardware.Weapons.TargetType.Player, this.snapshot.ZoneCount);
        if (!flag)
        {
            return;
        }

        var index = this.WeaponQuery.GetTargetId(Simulation.Hardware.Weapons.TargetType.Player, this.snapshot.ZoneCount);
        // A registered ID with no tracked target also exits without dispatching.
        if (this.WeaponState.HasTarget(Simulation.Hardware.Weapons.TargetType.Player, index))
        {
            // Computed once for all hits: true when the target is not in the local player's group.
            var isEnemy = !this.TargetLookup.IsSameGroupAsLocal(Simulation.Hardware.Weapons.TargetType.Player, index);
            // Walks hits from last to first, so dispatch order is reversed: HitCount 3 sends
            // entries 2, 1, then 0. TargetTypes, PrimaryFlags, SecondaryFlags, Positions and
            // Directions must each hold at least HitCount entries.
            for (var n = this.snapshot.HitCount - 1; n >= 0; --n)
            {
                var descriptor = new SpawnDescriptor(this.snapshot.TargetTypes[n], this.snapshot.Descriptor, isEnemy, this.snapshot.PrimaryFlags[n], this.snapshot.SecondaryFlags[n], this.snapshot.Positions[n], UnityEngine.Quaternion.identity, this.snapshot.Directions[n], false, false, false, null, 0, true, true);
                // Passed by reference; a new descriptor is built on each pass.
                this.EventDispatcher.Dispatch(ref descriptor);
            }
        }
    }

    private TargetLockTracker targetLookup;

    private TargetIdIndex weaponState;

    private TargetRegistryService weaponQuery;

    private ClanSeasonObservable eventDispatcher;

    private WeaponSnapshot snapshot;
}

/// <summary>
/// Samples round-trip time about every ten seconds from Tick and passes each reading, with the
/// server address and port, to the registered listeners.
/// </summary>
internal sealed class PingMonitor : Svelto.Ticker.Legacy.ITickable, Svelto.Context.IWaitForFrameworkInitialization, Svelto.Ticker.Legacy.ITickableBase
{
    public PingMonitor()
    {
        // Starting the clock at construction delays the first check by ten seconds.
        this.lastCheckTime = System.DateTime.UtcNow;
    }

    [Svelto.IoC.Inject]
    public Svelto.Factories.IGameObjectFactory GameObjectFactory
    {
        private get
        {
            return this.gameObjectFactory;
        }

        set
        {
            this.gameObjectFactory = value;
        }
    }

    /// <summary>
    /// Lock-free add: combines the listener with the delegate just read and swaps it in only if the
    /// field still holds that value; if another thread changed it in between, the loop retries with
    /// the newer value.
    /// </summary>
    public void AddPingListener(System.Action<string, int, int> listener)
    {
        var current = this.pingListeners;
        System.Action<string, int, int> previous;
        do
        {
            previous = current;
            var value = (System.Action<string, int, int>)System.Delegate.Combine(previous, listener);
            current = System.Threading.Interlocked.CompareExchange<System.Action<string, int, int>>(ref this.pingListeners, value, previous);
        }
        while (current != previous);
    }

    /// <summary>
    /// Same compare-and-swap retry as AddPingListener, removing one occurrence of the listener;
    /// removing one that is not present leaves the delegate unchanged.
    /// </summary>
    public void RemovePingListener(System.Action<string, int, int> listener)
    {
        var current = this.pingListeners;
        System.Action<string, int, int> previous;
        do
        {
            previous = current;
            var value = (System.Action<string, int, int>)System.Delegate.Remove(previous, listener);
            current = System.Threading.Interlocked.CompareExchange<System.Action<string, int, int>>(ref this.pingListeners, value, previous);
        }
        while (current != previous);
    }

    void Svelto.Context.IWaitForFrameworkInitialization.OnFrameworkInitialized()
    {
        this.GameObjectFactory.Build(StringLookup.Lookup(1458816994));
    }

    /// <summary>
    /// Uses wall-clock UTC time, not deltaTime, so the interval does not depend on frame rate.
    /// Example: with lastCheckTime at 0 s, a tick at 10.0 s does nothing, while one at 10.2 s
    /// passes the strictly-greater test, checks and resets the clock.
    /// </summary>
    public void Tick(float deltaTime)
    {
        if ((System.DateTime.UtcNow - this.lastCheckTime).TotalSeconds > 10.0)
        {
            this.CheckPing();
            // Reset after the check, so the next interval starts once CheckPing returns.
            this.lastCheckTime = System.DateTime.UtcNow;
        }
    }

    /// <summary>
    /// Runs only while a client is active and reads the first entry of allClients, so at least one
    /// client must exist at that moment.
    /// </summary>
    private void CheckPing()
    {
        if (UnityEngine.Networking.NetworkClient.active)
        {
            var networkClient = UnityEngine.Networking.NetworkClient.allClients[0];
            var rtt = networkClient.GetRTT();
            if (this.pingListeners != null)
            {
                this.pingListeners(networkClient.serverIp, networkClient.serverPort, rtt);
            }

            // Running count and total of the RTT samples taken while a client was active.
            ++this.sampleCount;
            this.totalRtt += rtt;
        }
    }

    private Svelto.Factories.IGameObjectFactory gameObjectFactory;

    private System.Action<string, int, int> pingListeners;

    private System.DateTime lastCheckTime;

    private int totalRtt;

    private int sampleCount;
}

internal sealed partial class CreateClanPresenter : ClanSectionPresenter
{
    public CreateClanPresenter()
    {
    }

    [Svelto.IoC.Inject]
    internal ServiceContext PanelFactory
    {
        private get
        {
            return this.panelFactory;
        }

        set
        {
            this.panelFactory = value;
        }
    }

    [Svelto.IoC.Inject]
    internal LoadingScreenController ClanService
    {
        private get
        {
            return this.clanService;
        }

        set
        {
            this.clanService = value;
        }
    }

    [Svelto.IoC.Inject]
    internal ErrorLabelPresenter ViewRouter
    {
        private get
        {
            return this.viewRouter;
        }

        set
        {
            this.viewRouter = value;
        }
    }

    [Svelto.IoC.Inject]
    internal Svelto.Command.ICommandFactory CommandFactory
    {
        private get
        {
            return this.commandFactory;
        }

        set
        {
            this.commandFactory = value;
        }
    }

    [Svelto.IoC.Inject]
    internal TrieTextFilter TextFilter
    {
        private get
        {
            return this.textFilter;
        }

        set
        {
            this.textFilter = value;
        }
    }

    [Svelto.IoC.Inject]
    internal ImageLoader RequestBuilder
    {
        private get
        {
            return this.requestBuilder;
        }

        set
        {
            this.requestBuilder = value;
        }
    }

    public override Mothership.ClanSectionType SectionType()
    {
        return Mothership.ClanSectionType.CreateClan;
    }

    /// <summary>
    /// Handles the create button and the form's change messages. Each change updates a status field
    /// at once, and the button creates the clan only when the name is Valid, an avatar is set and
    /// the description status is Normal; otherwise ShowValidationError reports one reason.
    /// </summary>
    public override void HandleSocialMessage(Mothership.SocialMessage message)
    {
        if (message.messageDispatched == Mothership.SocialMessageType.CreateClanButtonClicked)
        {
            if (this.nameStatus == CreateClanPresenter.ClanNameStatus.Valid && this.avatarData != null && this.descriptionStatus == CreateClanPresenter.ClanDescriptionStatus.Normal)
            {
                this.CreateClan();
            }
            else
            {
                this.ShowValidationError();
            }
        }
        else if (message.messageDispatched == Mothership.SocialMessageType.CreateClanNameChanged)
        {
            this.clanName = message.extraDetails;
            // Starts at Valid and each check below may overwrite it; the checks run in order and
            // stop at the first failure.
            this.nameStatus = CreateClanPresenter.ClanNameStatus.Valid;
            if (StringExtensions.IsBlank(this.clanName))
            {
                this.nameStatus = CreateClanPresenter.ClanNameStatus.EmptyName;
            }
            else if (this.clanName.Length < 6)
            {
                this.nameStatus = CreateClanPresenter.ClanNameStatus.TooShort;
            }
            else if (this.clanName.Length > 32)
            {
                this.nameStatus = CreateClanPresenter.ClanNameStatus.TooLong;
            }
            else
            {
                // The pattern is built anew on every name change and only reached by names that
                // passed the length checks.
                var regex = new System.Text.RegularExpressions.Regex(StringLookup.Lookup(1458707497));
                if (!regex.IsMatch(this.clanName))
                {
                    this.nameStatus = CreateClanPresenter.ClanNameStatus.InvalidCharacters;
                }
                else if (this.TextFilter.Filter(this.clanName) != this.clanName)
                {
                    this.nameStatus = CreateClanPresenter.ClanNameStatus.ContainsProfanity;
                }
            }
        }
        else if (message.messageDispatched == Mothership.SocialMessageType.CreateClanDescriptionChanged)
        {
            this.clanDescription = message.extraDetails;
            // Same filter comparison as for the name; the description has no length rule here.
            if (this.TextFilter.Filter(this.clanDescription) != this.clanDescription)
            {
                this.descriptionStatus = CreateClanPresenter.ClanDescriptionStatus.ContainsProfanity;
            }
            else
            {
                this.descriptionStatus = CreateClanPresenter.ClanDescriptionStatus.Normal;
            }
        }
        else if (message.messageDispatched == Mothership.SocialMessageType.CreateClanTypeChanged)
        {
            // Index 0 maps to Open and 1 to Closed; any other index leaves clanType as it was.
            var typeIndex = (int)message.extraData;
            if (typeIndex == 0)
            {
                this.clanType = SocialServiceLayer.ClanType.Open;
            }
            else if (typeIndex == 1)
            {
                this.clanType = SocialServiceLayer.ClanType.Closed;
            }
        }
        else if (message.messageDispatched == Mothership.SocialMessageType.CreateClanAvatarChanged)
        {
            // Data that is not a byte array yields null, which blocks creation until a valid
            // avatar arrives.
            this.avatarData = (message.extraData as byte[]);
        }
    }

    private void CreateClan()
    {
        var data = new ClanData(this.clanName, this.clanDescription, this.clanType, this.avatarData);
        // Shows the loading screen under one key; OnClanCreated and OnClanCreationFailed both hide
        // it with the same key.
        this.ClanService.Show(StringLookup.Lookup(1458702417), false);
        var request = ((Svelto.ServiceLayer.IServiceRequestFactory)this.PanelFactory).Create<ICreateNewClanRequest>();
        request.Inject(data);
        request.SetAnswer(new Svelto.ServiceLayer.ServiceAnswer(new System.Action(this.OnClanCreated), new System.Action<Svelto.ServiceLayer.ServiceBehaviour>(this.OnClanCreationFailed)));
        request.Execute();
    }

    public override void OnHidden()
    {
    }

    public override void SetView(Mothership.ClanSectionViewBase sectionView)
    {
        base.SetView(sectionView);
        // A view of another type becomes null here, and ShowValidationError and
        // OnClanCreationFailed then use it, so this presenter needs a CreateClanView.
        this.view = (sectionView as Mothership.CreateClanView);
        this.ViewRouter.ShowErrorLabel(this.view);
    }

    public override void HandleGenericMessage(Robocraft.GUI.GenericComponentMessage message)
    {
    }

    /// <summary>
    /// Checks in a fixed priority: invalid characters, profanity in name or description, too short,
    /// empty, too long, then missing avatar. Each way the create button can fail matches one
    /// branch, so errorData holds a fresh message before the two view messages show the error label
    /// and fill it.
    /// </summary>
    private void ShowValidationError()
    {
        if (this.nameStatus == CreateClanPresenter.ClanNameStatus.InvalidCharacters)
        {
            this.errorData.PackData<string>(StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458707580)));
        }
        else if (this.nameStatus == CreateClanPresenter.ClanNameStatus.ContainsProfanity || this.descriptionStatus == CreateClanPresenter.ClanDescriptionStatus.ContainsProfanity)
        {
            this.errorData.PackData<string>(StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458707543)));
        }
        else if (this.nameStatus == CreateClanPresenter.ClanNameStatus.TooShort)
        {
            this.errorData.PackData<string>(StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458708398)));
        }
        else if (this.nameStatus == CreateClanPresenter.ClanNameStatus.EmptyName)
        {
            this.errorData.PackData<string>(StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458708359)));
        }
        else if (this.nameStatus == CreateClanPresenter.ClanNameStatus.TooLong)
        {
            // The literal 32 mirrors the length limit in HandleSocialMessage; the two must change
            // together.
            this.errorData.PackData<string>(StringTableBase<StringTable>.Instance.GetReplaceString(StringLookup.Lookup(1458708443), StringLookup.Lookup(1458708273), "32"));
        }
        else if (this.avatarData == null)
        {
            this.errorData.PackData<string>(StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458708258)));
        }

        this.view.DispatchGenericMessage(new Robocraft.GUI.GenericComponentMessage(Robocraft.GUI.MessageType.Show, string.Empty, StringLookup.Lookup(1458708344)));
        this.view.DispatchGenericMessage(new Robocraft.GUI.GenericComponentMessage(Robocraft.GUI.MessageType.SetData, StringLookup.Lookup(1458708324), string.Empty, this.errorData));
    }

    /// <summary>
    /// On success, tells the clan screen to load its data and switch to the YourClan tab, bubbles
    /// ClanCreated, dispatches an empty item list holder, shows the clan name, hides the loading
    /// screen, sends the analytics event and starts loading the clan image.
    /// </summary>
    private void OnClanCreated()
    {
        var message = new Mothership.SocialMessage(Mothership.SocialMessageType.ConfigureYourClanData, string.Empty, null);
        SectionDispatcher.SendToClanScreen(message);
        message = new Mothership.SocialMessage(Mothership.SocialMessageType.ChangeTabTypeAndSelect, string.Empty, new Mothership.ChangeTabTypeData(0, Mothership.ClanSectionType.YourClan));
        SectionDispatcher.SendToClanScreen(message);
        SocialController.BubbleMessage(new Mothership.SocialMessage(Mothership.SocialMessageType.ClanCreated, string.Empty, null));
        SectionDispatcher.DispatchSignal<ItemListHolder>(new ItemListHolder(null));
        this.CommandFactory.Build<ShowMessageCommand>().Inject(this.clanName).Execute();
        this.ClanService.Hide(StringLookup.Lookup(1458702417));
        AnalyticsEvents.SendClanEvent(DeltaDNAEventName.clanCreated, this.clanName);
        this.RequestBuilder.StartLoadImage(ClanAction.Clan, this.clanName);
    }

    private void OnClanCreationFailed(Svelto.ServiceLayer.ServiceBehaviour behaviour)
    {
        // Unexpected errors and any unlisted code share the same text, so the player always gets a
        // message.
        switch ((SocialReason)behaviour.errorCode)
        {
            case SocialReason.STR_SOCIAL_REASON_CLAN_ALREADY_EXISTS:
            {
                this.errorData.PackData<string>(StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458708289)));
                break;
            }
            case SocialReason.STR_SOCIAL_REASON_INVALID_CLAN_NAME:
            {
                this.errorData.PackData<string>(StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458736319)));
                break;
            }
            case SocialReason.STR_SOCIAL_REASON_UNEXPECTED_ERROR:
            {
                this.errorData.PackData<string>(StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458708125)));
                break;
            }
            default:
            {
                this.errorData.PackData<string>(StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458708125)));
                break;
            }
        }

        // Uses the same two view messages as ShowValidationError, then hides the loading screen
        // opened by CreateClan.
        this.view.DispatchGenericMessage(new Robocraft.GUI.GenericComponentMessage(Robocraft.GUI.MessageType.Show, string.Empty, StringLookup.Lookup(1458708344)));
        this.view.DispatchGenericMessage(new Robocraft.GUI.GenericComponentMessage(Robocraft.GUI.MessageType.SetData, StringLookup.Lookup(1458708324), string.Empty, this.errorData));
        this.ClanService.Hide(StringLookup.Lookup(1458702417));
    }

    private ServiceContext panelFactory;

    private LoadingScreenController clanService;

    private ErrorLabelPresenter viewRouter;

    private Svelto.Command.ICommandFactory commandFactory;

    private TrieTextFilter textFilter;

    private ImageLoader requestBuilder;

    /// <summary>
    /// Starts empty; only name-change messages set it.
    /// </summary>
    private string clanName = string.Empty;

    private string clanDescription = string.Empty;

    private SocialServiceLayer.ClanType clanType;

    /// <summary>
    /// Null until an avatar message supplies a byte array; while null, creation is blocked.
    /// </summary>
    private byte[] avatarData;

    private Mothership.CreateClanView view;

    private GenericDataContainer errorData = new GenericDataContainer(string.Empty);

    /// <summary>
    /// Starts as EmptyName, so pressing create before typing a name reports the empty-name error.
    /// </summary>
    private CreateClanPresenter.ClanNameStatus nameStatus = CreateClanPresenter.ClanNameStatus.EmptyName;

    /// <summary>
    /// Starts as Normal, so an untouched description does not block creation.
    /// </summary>
    private CreateClanPresenter.ClanDescriptionStatus descriptionStatus = CreateClanPresenter.ClanDescriptionStatus.Normal;
}

/// <summary>
/// Sends a serialized ServiceRelation under operation code 17 and parses the season XP from the
/// reply; isDone lets a task runner poll for completion.
/// </summary>
internal sealed class SaveSeasonXpRequest : RequestCommandBase<SaveSeasonXPRequestResponse>, ApplySeasonXpRequest, Svelto.ServiceLayer.IServiceRequest<ServiceRelation>, Svelto.ServiceLayer.IAnswerOnComplete<SaveSeasonXPRequestResponse>, Svelto.ServiceLayer.IServiceRequest, Svelto.Tasks.ITask, Svelto.Tasks.IAbstractTask
{
    public SaveSeasonXpRequest() : base(StringLookup.Lookup(1458746903), StringLookup.Lookup(1458827870), 0)
    {
    }

    protected override byte GetOperationCode()
    {
        return 17;
    }

    public bool isDone
    {
        get
        {
            return this.done;
        }
    }

    private void SetDone(bool value)
    {
        this.done = value;
    }

    /// <summary>
    /// Must be called before the request is built, since CreateOperationRequest serializes the
    /// relation directly.
    /// </summary>
    public void Inject(ServiceRelation relation)
    {
        this.serviceRelation = relation;
    }

    /// <summary>
    /// Marks done after the base finishes, which also covers replies where ParseResponse returned
    /// early without setting it.
    /// </summary>
    protected override void OnRequestFinished()
    {
        base.OnRequestFinished();
        this.SetDone(true);
    }

    /// <summary>
    /// Returns null when key 14 is absent. A positive value gives a response tied to the logged-in
    /// username with that amount, and zero or a negative value gives an empty response. Example:
    /// 250 yields the username with 250, while 0 yields the default response.
    /// </summary>
    protected override SaveSeasonXPRequestResponse ParseResponse(ExitGames.Client.Photon.OperationResponse response)
    {
        if (!response.Parameters.ContainsKey((byte)14))
        {
            return null;
        }

        // The cast expects a boxed int under key 14; any other type throws InvalidCastException.
        var num = (int)response.Parameters[(byte)14];
        SaveSeasonXPRequestResponse result;
        if (num > 0)
        {
            result = new SaveSeasonXPRequestResponse(Authentication.User.Instance().Username, num);
        }
        else
        {
            result = new SaveSeasonXPRequestResponse();
        }

        this.SetDone(true);
        return result;
    }

    protected override ExitGames.Client.Photon.OperationRequest CreateOperationRequest()
    {
        // The relation travels under key 13; the reply's XP comes back under key 14.
        return new ExitGames.Client.Photon.OperationRequest
        {
            OperationCode = this.GetOperationCode(),
            Parameters = new System.Collections.Generic.Dictionary<byte, object>
            {
                {
                    (byte)13,
                    this.serviceRelation.Relation.Serialize()
                }
            }
        };
    }

    private bool done;

    private ServiceRelation serviceRelation;
}
