/*
 * Holds several unrelated client types. A paged list presenter places collapsible header rows
 * among its data rows, and works out each row's meaning by walking the data from the start. An ECS
 * engine picks and drives a vehicle engine sound from the weapon nodes that share the vehicle's
 * machine id. A few injectable commands and handlers pass a stored payload on to a bus, a network
 * dispatcher or a provider. A list item factory, an image presenter and a coroutine pair two
 * service results into a slice index and a progress value.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Robocraft.GUI;
using Svelto.DataStructures;
using Svelto.ECS;
using Svelto.IoC;
using UnityEngine;

/// <summary>
/// Lays pages out by walking data items from index 0. Each header in headerData takes one row just
/// before the item whose index equals its positionInData. Items under a collapsed header take no
/// row but still advance the data index, so every page query repeats the same walk.
/// </summary>
internal class ExpandableListPresenter<T0> : PagedListPresenter<T0>
{
    /// <summary>
    /// Source of header entries, read with GetData(index, 0); the walks only compare the next
    /// unconsumed header, so headers must be ordered by ascending positionInData.
    /// </summary>
    BrawlInfo headerData;
    /// <summary>
    /// Maps a data index to its row on the current page; RefreshItem fills it and rebuilds clear
    /// it, so progress updates only reach items that are on screen.
    /// </summary>
    System.Collections.Generic.Dictionary<int, int> rowByDataIndex = new System.Collections.Generic.Dictionary<int, int>();
    /// <summary>
    /// Header texts the user collapsed, kept by text so the state can be put back on freshly
    /// supplied header data at every rebuild.
    /// </summary>
    System.Collections.Generic.HashSet<System.String> collapsedHeaders = new System.Collections.Generic.HashSet<System.String>();
    protected BrawlInfo GetHeaderData()
    {
        return headerData;
    }
    public override void SetView(ComponentView view)
    {
        listView = view as GenericListComponentView;
    }
    public void SetHeaderData(BrawlInfo data)
    {
        headerData = data;
    }
    protected override void OnCompleted()
    {
        // Cleared before the rebuild so progress events arriving meanwhile do not write into rows
        // that are about to be replaced.
        rowByDataIndex.Clear();
        AdjustItemCount();
    }
    protected override void OnProgressChanged(int dataIndex, int value)
    {
        T0 item = GetTarget().GetData<T0>(dataIndex, 0);
        // Items on other pages, or hidden under a collapsed header, have no entry and are skipped.
        if (rowByDataIndex.ContainsKey(dataIndex))
        {
            int row = rowByDataIndex[dataIndex];
            listView.SetListData<T0>(row, item);
        }
    }
    public override void Activate()
    {
        // A new set on each activation, so collapsed state does not survive deactivation.
        collapsedHeaders = new HashSet<System.String>();
        base.Activate();
    }
    protected override void AdjustItemCount()
    {
        int n;
        // Removing from a HashSet while enumerating it would break the enumerator, so after each
        // removal the loop breaks and scans again; texts with no matching header are dropped, and
        // the others are collapsed again.
        bool restart = true;
        while (restart)
        {
            restart = false;
            foreach (string header in collapsedHeaders)
            {
                bool found = SetHeaderExpanded(header, false);
                if (!found)
                {
                    collapsedHeaders.Remove(header);
                    restart = true;
                    break;
                }
            }
        }

        listView.ForceRefreshContents();
        listView.Clear();
        rowByDataIndex.Clear();
        // Row kinds must be decided before filling, because header rows and item rows are created
        // with different prefab calls.
        int count = CountRowsOnPage(pageIndex, GetPageSize());
        for (n = 0; n < count; n++)
        {
            // Each IsHeaderRow call walks from the first item again, so building a page costs rows
            // times items.
            if (IsHeaderRow(n, pageIndex, GetPageSize()))
            {
                ((GenericExpandeableListComponentView) listView).AddNewHeaderItemAtBottom();
            }
            else
            {
                listView.AddItemAtBottom();
            }
        }

        // Fills the rows just created; this also repopulates rowByDataIndex.
        RefreshAllItems();
        listView.RepositionToTop();
    }
    protected override void RefreshAllItems()
    {
        for (int n = 0; n < listView.CurrentItemCount; n++)
        {
            RefreshItem(n);
        }
    }
    /// <summary>
    /// Example: headers at 0 (expanded) and 3 (collapsed), five items, page size 4. Page 0 holds
    /// the header, then items 0 to 2, which gives 4 rows. Page 1 holds only header 1, since items 3
    /// and 4 are hidden, which gives 1 row. A page past the end returns 0, and so does empty data.
    /// </summary>
    int CountRowsOnPage(int page, int pageSize)
    {
        int itemCount = GetTarget().GetCount(0);
        int encounteredSoFar = 0;
        int currentPage = 0;
        int dataIndex = 0;
        int headerIndex = 0;
        bool searching = true;
        // Not reset between pages, so a collapsed section that spans a page break stays hidden on
        // the next page.
        bool isCollapsed = false;
        while (searching)
        {
            // The walk stops once dataIndex reaches itemCount, so a header whose positionInData
            // equals the item count never gets a row.
            while ((encounteredSoFar < pageSize) && (dataIndex < itemCount))
            {
                if ((headerIndex < headerData.GetCount(0)) && (GetHeader(headerIndex).positionInData == dataIndex))
                {
                    isCollapsed = !GetHeader(headerIndex).expandedStatus;
                    encounteredSoFar++;
                    headerIndex++;
                }
                else
                {
                    if (!isCollapsed)
                    {
                        encounteredSoFar++;
                    }

                    dataIndex++;
                }
            }

            if (currentPage == page)
            {
                return encounteredSoFar;
            }

            if (dataIndex >= itemCount)
            {
                searching = false;
            }

            encounteredSoFar = 0;
            currentPage++;
        }

        return 0;
    }
    ExpandeableListHeaderData GetHeader(int index)
    {
        return headerData.GetData<ExpandeableListHeaderData>(index, 0);
    }
    /// <summary>
    /// Uses the same walk as CountRowsOnPage so the two agree. A header row returns -1 with
    /// isHeader true; a visible item returns its data index; a row that is not found returns -1
    /// with isHeader false. Example with the data above: page 0, row 2 is item 1.
    /// </summary>
    int GetDataIndex(int row, int page, int pageSize, out bool isHeader)
    {
        isHeader = false;
        int rowInPage = 0;
        int currentPage = 0;
        int dataIndex = 0;
        int headerIndex = 0;
        int itemCount = GetTarget().GetCount(0);
        bool searching = true;
        bool isCollapsed = false;
        while (searching)
        {
            while ((rowInPage < pageSize) && (dataIndex < itemCount))
            {
                if ((headerData.GetCount(0) > headerIndex) && (GetHeader(headerIndex).positionInData == dataIndex))
                {
                    if ((row == rowInPage) && (page == currentPage))
                    {
                        isHeader = true;
                        return -1;
                    }

                    rowInPage++;
                    isCollapsed = !GetHeader(headerIndex).expandedStatus;
                    headerIndex++;
                }
                else
                {
                    // The collapsed check stops a hidden item from matching the row number that
                    // the next visible row will use.
                    if ((row == rowInPage) && (page == currentPage) && !isCollapsed)
                    {
                        return dataIndex;
                    }

                    if (!isCollapsed)
                    {
                        rowInPage++;
                    }

                    dataIndex++;
                }
            }

            if (dataIndex >= itemCount)
            {
                searching = false;
            }

            currentPage++;
            rowInPage = 0;
        }

        return -1;
    }
    internal bool IsHeaderRow(int row, int page, int pageSize)
    {
        bool isHeader;
        GetDataIndex(row, page, pageSize, out isHeader);
        return isHeader;
    }
    /// <summary>
    /// Same walk again, returning the header object at the row, or null if the row is an item or
    /// lies past the data.
    /// </summary>
    ExpandeableListHeaderData GetHeaderAt(int row, int page, int pageSize)
    {
        int rowInPage = 0;
        int currentPage = 0;
        int dataIndex = 0;
        int headerIndex = 0;
        int itemCount = GetTarget().GetCount(0);
        bool isCollapsed = false;
        while (true)
        {
            while ((rowInPage < pageSize) && (dataIndex < itemCount))
            {
                if ((headerIndex < headerData.GetCount(0)) && (GetHeader(headerIndex).positionInData == dataIndex))
                {
                    if ((row == rowInPage) && (page == currentPage))
                    {
                        return GetHeader(headerIndex);
                    }

                    rowInPage++;
                    isCollapsed = !GetHeader(headerIndex).expandedStatus;
                    headerIndex++;
                }
                else
                {
                    if (!isCollapsed)
                    {
                        rowInPage++;
                    }

                    dataIndex++;
                }
            }

            // Once every header has been consumed, later pages can contain no header, so the
            // search stops early.
            if (headerIndex == headerData.GetCount(0))
            {
                return null;
            }

            if (dataIndex >= itemCount)
            {
                return null;
            }

            currentPage++;
            rowInPage = 0;
        }
    }
    /// <summary>
    /// Changes only the first header whose text matches and reports whether one was found;
    /// AdjustItemCount uses false to forget stale collapsed texts.
    /// </summary>
    internal bool SetHeaderExpanded(string headerText, bool expanded)
    {
        for (int n = 0; n < headerData.GetCount(0); n++)
        {
            ExpandeableListHeaderData header = GetHeader(n);
            if (header.headerText.Equals(headerText))
            {
                GetHeader(n).expandedStatus = expanded;
                return true;
            }
        }

        return false;
    }
    /// <summary>
    /// The row must be a header row, because GetHeaderAt gives null for item rows; HandleMessage
    /// checks this before calling. The set is updated so the next rebuild's replay keeps this
    /// choice.
    /// </summary>
    internal void ToggleHeader(int row)
    {
        ExpandeableListHeaderData header = GetHeaderAt(row, pageIndex, GetPageSize());
        header.expandedStatus = !header.expandedStatus;
        if (!header.expandedStatus)
        {
            collapsedHeaders.Add(header.headerText);
        }
        else
        {
            collapsedHeaders.Remove(header.headerText);
        }

        // Collapsing changes how many rows each page has, so the whole page is rebuilt rather than
        // one row refreshed.
        AdjustItemCount();
    }
    public override void HandleMessage(GenericComponentMessage message)
    {
        MessageType messagetype = message.Message;
        switch (messagetype)
        {
            case MessageType.ButtonWithinListClicked:
                // Clicks on objects from other lists are neither consumed nor passed to the base
                // class; only this list's own rows are handled here.
                var data = message.Data.UnpackData<ListEntryDataContainer.EntryData>();
                if (listView.IsThisGameObjectOneOfMine(data.view))
                {
                    // Consumed before handling so other listeners of the same message do not act
                    // on it as well.
                    message.Consume();
                    int index = listView.GetIndexOfGameObjectInList(data.view);
                    if (IsHeaderRow(index, pageIndex, GetPageSize()))
                    {
                        ToggleHeader(index);
                    }
                    else
                    {
                        base.HandleMessage(message);
                    }
                }

                break;
            default:
                base.HandleMessage(message);
                break;
        }
    }
    /// <summary>
    /// Header rows get a ListHeaderInfo built from the header's text, colour index and expanded
    /// state. Item rows get their data item and record the row for later progress updates.
    /// </summary>
    protected override void RefreshItem(int row)
    {
        if (IsHeaderRow(row, pageIndex, GetPageSize()))
        {
            ExpandeableListHeaderData header = GetHeaderAt(row, pageIndex, GetPageSize());
            ListHeaderInfo info = new ListHeaderInfo(header.headerText, header.colorIndex, header.expandedStatus);
            listView.SetListData<ListHeaderInfo>(row, info);
        }
        else
        {
            bool isHeader;
            int dataIndex = GetDataIndex(row, pageIndex, GetPageSize(), out isHeader);
            T0 item = GetTarget().GetData<T0>(dataIndex, 0);
            rowByDataIndex[dataIndex] = row;
            listView.SetListData<T0>(row, item);
        }
    }
}

/// <summary>
/// Builds each audio node's weapon list once, when the node is added. PhysicsTick works out a speed
/// ratio from that list and starts or stops the sound. Tick sends the ratio to the audio event as a
/// parameter whenever it has changed.
/// </summary>
internal sealed class VehicleAudioEngine : SingleNodeEngine<AudioNode>, Svelto.Ticker.Legacy.ITickable, Svelto.Ticker.Legacy.IPhysicallyTickable, IQueryableNodeEngine
{
    IEngineNodeDB engineNodesDB;
    /// <summary>
    /// Weapon nodes per audio node ID, created in Add and removed in Remove; an audio node without
    /// an entry is ignored by PhysicsTick.
    /// </summary>
    System.Collections.Generic.Dictionary<int, FasterList<PlayerNode14>> weaponsByNodeId = new System.Collections.Generic.Dictionary<int, FasterList<PlayerNode14>>(
                20);
    public VehicleAudioEngine()
    {
    }
    IEngineNodeDB GetNodesDB()
    {
        return engineNodesDB;
    }
    /// <summary>
    /// Set by the framework; Add, Tick and PhysicsTick query it, so it must be assigned before any
    /// node arrives.
    /// </summary>
    public IEngineNodeDB nodesDB
    {
        set
        {
            engineNodesDB = value;
        }
    }
    /// <summary>
    /// A weapon belongs to this audio node when its machine id equals the node's ID. Weapons that
    /// appear after this call are never added, and a node with no weapons gets no entry and no
    /// sound.
    /// </summary>
    protected override void Add(AudioNode node)
    {
        int stationId = node.ID;
        var stationCannons = GetNodesDB().QueryNodes<PlayerNode14>();
        FasterList<PlayerNode14> cannons = new FasterList<PlayerNode14>();
        for (int n = 0; n < stationCannons.Count; n++)
        {
            var stationCannon = stationCannons[n];
            if (stationCannon.Identity.GetMachineId() == stationId)
            {
                cannons.Add(stationCannon);
            }
        }

        if (cannons.Count > 0)
        {
            weaponsByNodeId[node.ID] = cannons;
            SelectEngineSound(node, cannons);
        }
    }
    protected override void Remove(AudioNode node)
    {
        if (weaponsByNodeId.ContainsKey(node.ID))
        {
            weaponsByNodeId.Remove(node.ID);
        }
    }
    public void Tick(float dt)
    {
        var nodes = GetNodesDB().QueryNodes<AudioNode>();
        for (int n = 0; n < nodes.Count; n++)
        {
            UpdateEngineParameter(nodes[n]);
        }
    }
    public void PhysicsTick(float dt)
    {
        var nodes = GetNodesDB().QueryNodes<AudioNode>();
        for (int n = 0; n < nodes.Count; n++)
        {
            var node = nodes[n];
            FasterList<PlayerNode14> cannons;
            if (weaponsByNodeId.TryGetValue(node.ID, out cannons))
            {
                int cannonsAttached = 0;
                // Reset every physics tick so the value always reflects only the weapons active in
                // this tick.
                node.speedRatioComponent.maxSpeedRatio = 0f;
                var rb = node.movementComponent.rb;
                // Angular velocity projected onto the body's up axis, which is the turn rate about
                // that axis, signed.
                var maxTurnRate = Vector3.Dot(rb.angularVelocity, rb.transform.up);
                for (int i = 0; i < cannons.Count; i++)
                {
                    var cannon = cannons[i];
                    if (!cannon.Movement.disabled && cannon.Team.inRange)
                    {
                        // Example: trackSpeed -6 and maxSpeed 12 give 0.5; a turn rate of 1.5 and
                        // maxTurnRateStopped of 3 give 0.5; the node keeps the largest ratio over
                        // all active weapons.
                        float speedRatio = Mathf.Abs(cannon.Loadout.trackSpeed) / cannon.Weapons.maxSpeed;
                        float turnRatio = Mathf.Abs(maxTurnRate) / cannon.Damage.maxTurnRateStopped;
                        node.speedRatioComponent.maxSpeedRatio = Mathf.Max(node.speedRatioComponent.maxSpeedRatio, speedRatio, turnRatio);
                        ++cannonsAttached;
                    }
                }

                // The audioPlaying flag keeps play and stop events from being posted again every
                // tick; the sound stops only when no weapon is enabled and in range.
                if (cannonsAttached == 0 && node.audioStateComponent.audioPlaying)
                {
                    StopEngineSound(node);
                }
                else if (cannonsAttached > 0 && !node.audioStateComponent.audioPlaying)
                {
                    PlayEngineSound(node);
                }
            }
        }
    }
    /// <summary>
    /// Picks the weapon whose level is closest to the truncated integer average. With levels 1, 2
    /// and 4, the sum is 7, the average is 2, and the level 2 weapon wins. The strict comparison
    /// keeps the earliest weapon when two are equally close.
    /// </summary>
    void SelectEngineSound(AudioNode station, FasterList<PlayerNode14> cannonEC)
    {
        int count = cannonEC.Count;
        if (count == 0)
        {
            return;
        }

        var avgLvl = 0;
        for (int i = 0; i < cannonEC.Count; i++)
        {
            avgLvl += cannonEC[i].Health.level;
        }

        var actualAvgLvl = avgLvl / cannonEC.Count;

        PlayerNode14 cannon = cannonEC[0];
        for (int i = 0; i < count; i++)
        {
            PlayerNode14 currentCannon = cannonEC[i];
            if (Mathf.Abs(currentCannon.Health.level - actualAvgLvl) < Mathf.Abs(cannon.Health.level - actualAvgLvl))
            {
                cannon = currentCannon;
            }
        }

        // The chosen event is stored before any play call, since play, stop and the parameter
        // update all post to it.
        station.audioEventComponent.audioEvent = cannon.Transform.audioEvent;
    }
    void PlayEngineSound(AudioNode node)
    {
        Fabric.EventManager.Instance.PostEvent(node.audioEventComponent.audioEvent, Fabric.EventAction.PlaySound, null, node.audioOwnerComponent.audioGO);
        node.audioStateComponent.audioPlaying = true;
    }
    void StopEngineSound(AudioNode node)
    {
        Fabric.EventManager.Instance.PostEvent(node.audioEventComponent.audioEvent, Fabric.EventAction.StopSound, null, node.audioOwnerComponent.audioGO);
        node.audioStateComponent.audioPlaying = false;
    }
    void UpdateEngineParameter(AudioNode node)
    {
        // Exact float comparison; the parameter is sent only when the ratio has changed since the
        // last send.
        if (!node.speedRatioComponent.prevMaxSpeedRatio.Equals(node.speedRatioComponent.maxSpeedRatio))
        {
            Fabric.EventManager.Instance.SetParameter(node.audioEventComponent.audioEvent, StringLookup.Lookup(1458818137), node.speedRatioComponent.maxSpeedRatio,
                        node.audioOwnerComponent.audioGO);
            node.speedRatioComponent.prevMaxSpeedRatio = node.speedRatioComponent.maxSpeedRatio;
        }
    }
}

/// <summary>
/// Inject must run before Execute, because Execute reads the stored label holder; Execute is
/// reachable only through the ICommand interface.
/// </summary>
internal sealed class ForwardCommand : Svelto.Command.IInjectableCommand<LabelHolder>
{
    [Inject] internal IFsmRegistry CommandBus
    {
        private get;
        set;
    }
    LabelHolder labelHolder;
    public ForwardCommand()
    {
    }
    void Svelto.Command.ICommand.Execute()
    {
        // Broadcasts the stored label as a Command input event on the injected registry.
        CommandBus.BroadcastEvent(InputEventKind.Command, labelHolder.label);
    }
    public Svelto.Command.ICommand Inject(LabelHolder value)
    {
        labelHolder = value;
        return this;
    }
}

/// <summary>
/// Components the vehicle audio engine reads. movementComponent supplies the rigidbody for the turn
/// rate, and speedRatioComponent carries the ratio from PhysicsTick to Tick.
/// </summary>
internal sealed class AudioNode : Svelto.ECS.NodeWithID
{
    public MovementData2 movementComponent;
    public TransformData audioEventComponent;
    public IAudioOwner audioOwnerComponent;
    public IAudioPlayback audioStateComponent;
    public ISpeedRatio speedRatioComponent;
    public AudioNode()
    {
    }
}

internal sealed class MultipleFireMissesCommand2 : Svelto.Command.IInjectableCommand<WeaponSnapshot>
{
    [Inject] public INetworkCommandDispatcher NetworkService
    {
        private get;
        set;
    }
    [Inject] public WeaponTargetMap EventService
    {
        private get;
        set;
    }
    WeaponSnapshot snapshot;
    public MultipleFireMissesCommand2()
    {
    }
    /// <summary>
    /// Stores the snapshot and returns itself so the command can be chained straight into Execute.
    /// </summary>
    public Svelto.Command.ICommand Inject(WeaponSnapshot value)
    {
        snapshot = value;
        return this;
    }
    public void Execute()
    {
        // Sends the stored snapshot as a MultipleFireMisses network event through the injected
        // dispatcher.
        NetworkService.DispatchCommandTwo(RCNetwork.Events.NetworkEvent.MultipleFireMisses, snapshot);
    }
}

internal sealed class DispatchRequestCommand : Svelto.Command.Dispatcher.IDispatchableCommandWithDependency
{
    [Inject] internal IInventoryProvider Dispatcher
    {
        private get;
        set;
    }
    StatusPayload payload;
    public DispatchRequestCommand()
    {
    }
    /// <summary>
    /// An argument that is not a StatusPayload becomes null through the as cast, and Execute then
    /// fails on it.
    /// </summary>
    public Svelto.Command.Dispatcher.IDispatchableCommand Inject(object value)
    {
        payload = value as StatusPayload;
        return this;
    }
    public void Execute()
    {
        // The payload's second value goes first and its first value second.
        Dispatcher.HandleStatChanged(payload.GetSecondValue(), payload.GetFirstValue());
    }
}

internal sealed class PlatoonLeaderChangedHandler : SocialEventCommand<string>, PlatoonLeaderChangedEvent
{
    public PlatoonLeaderChangedHandler()
    {
    }
    public override SocialServiceLayer.Photon.SocialEventCode EventCode()
    {
        return SocialServiceLayer.Photon.SocialEventCode.PlatoonLeaderChanged;
    }
    protected override void HandleEvent(ExitGames.Client.Photon.EventData eventData)
    {
        // Parameter 17 of the event is read as the leader name string.
        string leaderName = (string)eventData.Parameters[17];
        // The cache is updated before dispatch and before publishing, so handlers that read the
        // cache see the new name.
        SessionCache.serviceCache.SetName(leaderName);
        Dispatch(leaderName);
        // Publishes what Clone returns on the global bus, typed as a RosterList.
        GlobalEventBus.Instance().Publish<ChatMessageEvent, RosterList>((RosterList) SessionCache.serviceCache.Clone());
    }
}

internal sealed class PlatoonInviteItemFactory : IListSelectionHandler
{
    [Inject] internal GuiComponentFactory ViewFactory
    {
        private get;
        set;
    }
    [Inject] internal IContainer Container
    {
        private get;
        set;
    }
    public PlatoonInviteItemFactory()
    {
    }
    /// <summary>
    /// Instantiates the item view under tr and creates a presenter with its dependencies injected.
    /// View and presenter are then bound both ways, and the invite button is wrapped in an
    /// activated button component that is reparented to the button's current parent. The presenter
    /// is returned as the item's index setter.
    /// </summary>
    public IIndexSetter Spawn(UnityEngine.GameObject w, UnityEngine.Transform tr)
    {
        UnityEngine.GameObject invitablePlayerItemGO = GuiViewFactory.InstantiateView(w, tr, StringLookup.Lookup(1458715814));
        Mothership.GUI.Party.InvitablePlayerItemView invitablePlayerItemView = invitablePlayerItemGO.GetComponent<Mothership.GUI.Party.InvitablePlayerItemView>();
        InvitablePlayerPresenter invitablePlayerItemPresenter = Container.Inject<InvitablePlayerPresenter>(new InvitablePlayerPresenter());
        invitablePlayerItemPresenter.BindView(invitablePlayerItemView);
        invitablePlayerItemView.SetPresenter(invitablePlayerItemPresenter);
        PlayerViewEntry entry = ViewFactory.BuildComponent(Robocraft.GUI.GUIComponentType.Button, null, invitablePlayerItemView.inviteButton, false);
        entry.component.SetViewName(StringLookup.Lookup(1458715776));
        entry.component.Activate();
        entry.view.ReparentOnly(invitablePlayerItemView.inviteButton.transform.parent);
        return invitablePlayerItemPresenter;
    }
}

internal sealed class ChsObserver : Svelto.Observer.IntraNamespace.Observer<chs>
{
    public ChsObserver(auc observable) : base((Svelto.Observer.Observable<chs>) observable)
    {
    }
}

internal static class GameModeChecks
{
    internal static bool IsNormalMode(GameModeType mode)
    {
        return mode == GameModeType.Normal;
    }
}

/// <summary>
/// Shows the texture at imageIndex from its data target, refreshing on RefreshData messages, on
/// progress for that index and on completion.
/// </summary>
internal sealed class ImageComponentPresenter : GuiComponentBase
{
    GenericImageComponentView view;
    int imageIndex;
    public ImageComponentPresenter()
    {
    }
    public override ComponentView GetView()
    {
        return view;
    }
    public override void HandleMessage(Robocraft.GUI.GenericComponentMessage message)
    {
        MessageType messageType = message.Message;
        switch (messageType)
        {
            case MessageType.RefreshData:
                UpdateImage();
                break;
        }

        // Runs for every message, including RefreshData, so base handling always follows the image
        // update.
        base.HandleMessage(message);
    }
    void UpdateImage()
    {
        // Skips the update while the target has no items; it does not check that imageIndex is
        // below the count.
        if (GetTarget().GetCount(0) != default(int))
        {
            var clanImage = GetTarget().GetData<UnityEngine.Texture2D>(imageIndex, 0);
            view.SetImage(clanImage);
        }
    }
    public void SetImageIndex(int index)
    {
        imageIndex = index;
    }
    protected override void OnCompleted()
    {
        // Routes completion through OnProgressChanged with its own index so the index check always
        // passes.
        OnProgressChanged(imageIndex, default(int));
    }
    protected override void OnProgressChanged(int index, int value)
    {
        if (index == imageIndex)
        {
            UpdateImage();
        }
    }
    public override void SetView(ComponentView componentView)
    {
        view = componentView as GenericImageComponentView;
    }
}

internal sealed class CurveSampler
{
    /// <summary>
    /// Coroutine that makes two service requests in sequence. Each wait gets a logging callback and
    /// one that calls onFailure, and the routine stops after a request that did not succeed.
    /// onSuccess runs only when both requests succeed, and receives the slice index and progress
    /// for the first element of the first result.
    /// </summary>
    public static System.Collections.IEnumerator

            LoadCurveRoutine(Svelto.ServiceLayer.IServiceRequestFactory serviceFactory, System.Action<TimedId> onSuccess, System.Action
            onFailure)
    {
        {
            BattleIdsServiceRequest request = serviceFactory.Create<BattleIdsServiceRequest>();
            TaskService<uint[]> taskService = new TaskService<uint[]>(request);
            yield return new TaskWaitSequence(taskService, () => Utility.Console.Log(
                                    StringLookup.Lookup(1458722077)), () => onFailure()).GetEnumerator();

            if (!taskService.succeeded)
            {
                yield break;
            }

            int requestedSongId = (int) taskService.result[0];
            LevelThresholdsRequest curveRequest = serviceFactory.Create<LevelThresholdsRequest>();
            TaskService<System.Collections.Generic.IDictionary<uint, uint>> taskService1 = new
                    TaskService<System.Collections.Generic.IDictionary<uint, uint>>(curveRequest);
            yield return new TaskWaitSequence(taskService1, () => Utility.Console.Log(
                                    StringLookup.Lookup(1458722150)), () => onFailure()).GetEnumerator();

            if (!taskService1.succeeded)
            {
                yield break;
            }

            System.Collections.Generic.IDictionary<uint, uint> dataResponse = taskService1.result;
            int sliceIndex = GetSliceIndex(dataResponse, requestedSongId);
            float trackProgress = GetProgress(dataResponse, requestedSongId);
            onSuccess(new TimedId((System.UInt32) sliceIndex, trackProgress));
        }
    }
    /// <summary>
    /// Finds the first boundary above the id and returns its position between that boundary and the
    /// previous one. With boundaries 0, 100, 250 and id 180, this is InverseLerp(100, 250, 180),
    /// about 0.53. An id at or past every boundary returns 0.999999.
    /// </summary>
    static float GetProgress(System.Collections.Generic.IDictionary<uint, uint> dataResponse, int
                                                                                       requestedSongId)
    {
        for (uint i = 1; i < dataResponse.Count; i++)
        {
            if (requestedSongId < dataResponse[i])
            {
                System.UInt32 nextSongBoundary = dataResponse[i];
                System.UInt32 prevSongBoundary = dataResponse[i - 1];
                float curSongTrackProgress = UnityEngine.Mathf.InverseLerp(prevSongBoundary, nextSongBoundary,
                            requestedSongId);
                return curSongTrackProgress;
            }
        }

        return .999999f;
    }
    /// <summary>
    /// Counts the boundaries from key 1 onward that the id has reached or passed. With boundaries
    /// 0, 100, 250, id 180 gives 1, and id 300 gives 2. The keys must run from 0 to Count - 1,
    /// because the dictionary indexer throws on a missing key.
    /// </summary>
    static int GetSliceIndex(System.Collections.Generic.IDictionary<uint, uint> dataResponse, int
                                                                                      requestedSongId)
    {
        int songIdToTime = 0;
        for (uint i = 1; i < dataResponse.Count; i++)
        {
            if (requestedSongId < dataResponse[i])
            {
                return songIdToTime;
            }

            songIdToTime++;
        }

        return songIdToTime;
    }
}
