/*
 * Runs a community shop screen for submitted items. Once dependencies are injected, a coroutine
 * loads the CPU curve points, the cube rarities and the distinct weapon and movement descriptors,
 * and builds the filter strings. Each time the menu opens, earnings are reloaded and pages of
 * items are fetched, filtered, sorted and handed to the list view. The two Bind methods attach the
 * views, whose events drive selection, searching, paging and server requests. paginationData is
 * the shared query state: UpdateSearchParameters writes it, and GetSubmittedItems and the paging
 * coroutine reset or advance it. The selection handlers index itemDisplayList with
 * currentSelection, so that index must be valid for the list currently shown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Achievements;
using Authentication;
using Mothership;
using Svelto.Command;
using Svelto.Context;
using Svelto.DataStructures;
using Svelto.ES.Legacy;
using Svelto.IoC;
using Svelto.ServiceLayer;

internal sealed class RobotShopPresenter : IInitialize, ComponentBase3, IWaitForFrameworkDestruction, ICharacterInputListener, IComponent
{
    /// <summary>
    /// The container sets these properties before OnDependenciesInjected runs. Their getters are
    /// private, so only this class reads them.
    /// </summary>
    [Inject] internal IServiceRequestFactory ServiceRequests { private get; set; }
    [Inject] internal NetworkEvents ScreenState { private get; set; }
    [Inject] internal LoadingScreenController LoadingIndicator { private get; set; }
    [Inject] internal ITimestampListener Wallet { private get; set; }
    [Inject] internal AppConfig CubeCounts { private get; set; }
    [Inject] internal CubeCatalog CubeDatabase { private get; set; }
    [Inject] internal BrawlService RobotLimits { private get; set; }
    [Inject] internal LocalizationListener FrameworkEvents { private get; set; }
    [Inject] internal ListRefreshService ShopState { private get; set; }
    [Inject] internal ICommandFactory Commands { private get; set; }
    [Inject] internal RobotCostCalculator CostCalculator { private get; set; }
    [Inject] internal CpuBudgetCalculator RobitsConverter { private get; set; }
    [Inject] internal IAchievementManager AchievementManager { private get; set; }
    /// <summary>
    /// Holds every item shown so far, including items added by later "show more" pages.
    /// GetSubmittedItems replaces it with a new list, and selection indexes from the view point
    /// into it.
    /// </summary>
    FasterList<CommunityItemState> itemDisplayList = null;
    /// <summary>
    /// Holds the ids already placed in itemDisplayList. It drops repeats across pages and lets
    /// ProcessSuccesfullyLoadedData skip AugmentItemWithData for ids it has already seen.
    /// </summary>
    HashSet<int> LoadedItems = null;
    /// <summary>
    /// Set when one load yields fewer than 50 sorted items. It is passed negated to DisplayItems as
    /// the flag that more items may follow.
    /// </summary>
    bool AllItemsLoaded = false;
    int currentSelection;
    RobotShopCommunityListView communityListView = null;
    RobotShopModelView modelView = null;
    /// <summary>
    /// Stays null until the second request in LoadVisuals completes. GetSubmittedItems reads it
    /// without a null check.
    /// </summary>
    IDictionary<uint, CubeRarityData> cubeRarities;
    /// <summary>
    /// Query sent with every refresh. Its min level serves as the page counter: GetSubmittedItems
    /// resets it to 1, and each fetched page or "show more" request raises it by one.
    /// </summary>
    ItemSearchFilter paginationData = new ItemSearchFilter();
    /// <summary>
    /// Points of the CPU curve. A RarityId of k in UpdateSearchParameters selects the band that
    /// ends at point k-1.
    /// </summary>
    List<IndexHolder> cpuFilters = new List<IndexHolder>();
    /// <summary>
    /// Distinct descriptors in catalog order. Position p in this list is matched by TypeId p+1 in
    /// UpdateSearchParameters.
    /// </summary>
    List<ItemDescriptor> weaponFilters = new List<ItemDescriptor>();
    /// <summary>
    /// Distinct descriptors in catalog order. Position p in this list is matched by CategoryId p+1
    /// in UpdateSearchParameters.
    /// </summary>
    List<ItemDescriptor> movementFilters = new List<ItemDescriptor>();
    ItemListTextBuilder filterAndSortSchema = new ItemListTextBuilder();

    /// <summary>
    /// Does nothing while the list view is not active in the hierarchy. A nonzero QUIT axis during
    /// a pending refresh cancels that refresh and hides the loading indicator.
    /// </summary>
    public void HandleEditingInput(AxisValueBuffer inputValues)
    {
        if (!communityListView.gameObject.activeInHierarchy)
            return;

        if (inputValues[EditingInputAxis.QUIT] != 0 && ShopState.IsLoading())
        {
            ShopState.Cancel();
            LoadingIndicator.Hide(StringLookup.Lookup(1458707160));
        }
    }

    /// <summary>
    /// Each handler added here is removed in OnFrameworkDestroyed. LoadVisuals runs as a coroutine,
    /// so the filter lists and cubeRarities fill in only after its two requests complete.
    /// </summary>
    void IInitialize.OnDependenciesInjected()
    {
        ScreenState.AddConnectedHandler(OnMenuOpened);
        ScreenState.AddDisconnectedHandler(OnMenuClosed);
        ScreenState.AddFailedHandler(OnItemReselected);
        FrameworkEvents.localizeCallback += SchemaLoaded;

        TaskRunner.Instance.Run(LoadVisuals);
    }

    /// <summary>
    /// The view subscriptions are removed only when a view was bound, because either Bind method
    /// may never have been called.
    /// </summary>
    void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        ScreenState.RemoveConnectedHandler(OnMenuOpened);
        ScreenState.RemoveDisconnectedHandler(OnMenuClosed);
        ScreenState.RemoveFailedHandler(OnItemReselected);
        FrameworkEvents.localizeCallback -= SchemaLoaded;
        if (communityListView != null)
        {
            communityListView.OnRobotPreviewEvent -= OnItemSelected;
            communityListView.OnSearchParametersUpdatedEvent -= UpdateSearchParameters;
            communityListView.OnTextSearchStringUpdatedEvent -= UpdateSearchTextString;
            communityListView.ShowMoreEvent -= ShowMoreItems;
            communityListView.OnClaimCommunityShopEarningsEvent -= OnClaimEarningsFromShop;
        }
        if (modelView != null)
        {
            modelView.OnDevOnlySetFeaturedRequestedEvent -= SetItemAsFeatured;
            modelView.OnDevOnlyHideFeaturedRequestedEvent -= HideItemAsFeatured;
            modelView.OnDevOnlyRestoreFeaturedRequestedEvent -= RestoreItemAsFeatured;
            modelView.OnRemovePlayerShopSubmissionRequestedEvent -= RemovePlayerShopSubmission;
            modelView.OnReportAbuseRequestedEvent -= OnReportAbuse;
            modelView.OnPreviousRobotRequestedEvent -= OnPreviousRobotRequested;
            modelView.OnNextRobotRequestedEvent -= OnNextRobotRequested;
            modelView.OnCopyRobotRequestedEvent -= CopyRobotRequested;
            modelView.OnForgeAndCopyRobotRequestedEvent -= ForgeAndCopyRobotRequested;
        }
    }

    /// <summary>
    /// The earnings, load and close paths use communityListView without null checks, so this
    /// binding must happen before those paths run.
    /// </summary>
    public void BindCommunityView(RobotShopCommunityListView view)
    {
        communityListView = view;
        communityListView.OnRobotPreviewEvent += OnItemSelected;
        communityListView.OnSearchParametersUpdatedEvent += UpdateSearchParameters;
        communityListView.OnTextSearchStringUpdatedEvent += UpdateSearchTextString;
        communityListView.ShowMoreEvent += ShowMoreItems;
        communityListView.OnClaimCommunityShopEarningsEvent += OnClaimEarningsFromShop;
    }

    /// <summary>
    /// Subscribes the model view's item actions. Every handler here acts on
    /// itemDisplayList[currentSelection].
    /// </summary>
    public void BindModelView(RobotShopModelView view)
    {
        modelView = view;
        modelView.OnDevOnlySetFeaturedRequestedEvent += SetItemAsFeatured;
        modelView.OnDevOnlyHideFeaturedRequestedEvent += HideItemAsFeatured;
        modelView.OnDevOnlyRestoreFeaturedRequestedEvent += RestoreItemAsFeatured;
        modelView.OnRemovePlayerShopSubmissionRequestedEvent += RemovePlayerShopSubmission;
        modelView.OnReportAbuseRequestedEvent += OnReportAbuse;
        modelView.OnPreviousRobotRequestedEvent += OnPreviousRobotRequested;
        modelView.OnNextRobotRequestedEvent += OnNextRobotRequested;
        modelView.OnCopyRobotRequestedEvent += CopyRobotRequested;
        modelView.OnForgeAndCopyRobotRequestedEvent += ForgeAndCopyRobotRequested;
    }

    /// <summary>
    /// Runs two requests one after another. Each is wrapped in a TaskWaitSequence that shows the
    /// loading indicator while waiting and hides it afterwards. It then scans the cube catalog for
    /// distinct weapon and movement descriptors. Catalog order is kept because
    /// UpdateSearchParameters maps list positions back into these lists.
    /// </summary>
    IEnumerator LoadVisuals()
    {
        IPhotonRequest3 cpuCurveRequest = ServiceRequests.Create<IPhotonRequest3>();
        TaskService<CurveData> cpuCurveTask = new TaskService<CurveData>(cpuCurveRequest);
        yield return new TaskWaitSequence(cpuCurveTask,
            () => LoadingIndicator.Show(StringLookup.Lookup(1458707160), false),
            () => LoadingIndicator.Hide(StringLookup.Lookup(1458707160))).GetEnumerator();

        // The curve's points become the CPU filter bands used by InitialiseFilterStrings,
        // SchemaLoaded and UpdateSearchParameters.
        cpuFilters = cpuCurveTask.result.GetPoints();

        CubeRaritiesRequest rarityRequest = ServiceRequests.Create<CubeRaritiesRequest>();
        TaskService<ReadOnlyDictionary<uint, CubeRarityData>> rarityTask = new TaskService<ReadOnlyDictionary<uint, CubeRarityData>>(rarityRequest);
        yield return new TaskWaitSequence(rarityTask,
            () => LoadingIndicator.Show(StringLookup.Lookup(1458707160), false),
            () => LoadingIndicator.Hide(StringLookup.Lookup(1458707160))).GetEnumerator();

        // The read-only result is stored through the IDictionary interface for the TryGetValue
        // lookups in GetSubmittedItems.
        cubeRarities = (IDictionary<uint, CubeRarityData>)rarityTask.result;

        if (CubeDatabase.GetCubeTypeIds() == null || CubeDatabase.GetCubeTypeIds().Count < 0)
        {
            yield return null;
        }

        List<CubeTypeID> cubeList = CubeDatabase.GetCubeTypeIds();

        // Many cube types can share one descriptor, so the Contains checks keep one entry per
        // descriptor.
        for (int i = 0; i < cubeList.Count; i++)
        {
            CubeTypeID id = cubeList[i];

            CubeTypeData cubeTypeData = CubeDatabase.GetCubeTypeData(id);

            ItemDescriptor itemDescriptor = cubeTypeData.cubeData.itemDescriptor;

            // Item types other than Weapon and Movement add no filter entry.
            switch (cubeTypeData.cubeData.itemType)
            {
                case ItemType.Weapon:
                    if (weaponFilters.Contains(itemDescriptor) == false)
                    {
                        weaponFilters.Add(itemDescriptor);
                    }
                    break;

                case ItemType.Movement:
                    if (movementFilters.Contains(itemDescriptor) == false)
                    {
                        movementFilters.Add(itemDescriptor);
                    }
                    break;
            }
        }

        if (communityListView == null)
        {
            yield return null;
        }

        // Fills the view's filter dropdowns. This needs communityListView to be bound.
        InitialiseFilterStrings();
    }

    /// <summary>
    /// Sends one line list for each filter type. The weapon, movement and CPU lines are built from
    /// the same lists that UpdateSearchParameters indexes into.
    /// </summary>
    void InitialiseFilterStrings()
    {
        FasterList<string> weaponList = filterAndSortSchema.FormatWeaponFilterLines(weaponFilters);
        communityListView.InitialiseFilterString(FilterType.Weapons, weaponList);
        FasterList<string> movementList = filterAndSortSchema.FormatMovementFilterLines(movementFilters);
        communityListView.InitialiseFilterString(FilterType.Movements, movementList);
        FasterList<string> cpuList = filterAndSortSchema.FormatValueLines(cpuFilters);
        communityListView.InitialiseFilterString(FilterType.CPU, cpuList);
        FasterList<string> itemSortModeList = filterAndSortSchema.GetItemSortModeNames();
        communityListView.InitialiseFilterString(FilterType.SortBy, itemSortModeList);
        FasterList<string> searchTypeList = filterAndSortSchema.GetTextSearchFieldNames();
        communityListView.InitialiseFilterString(FilterType.SearchBy, searchTypeList);
    }

    /// <summary>
    /// Connected handler: each opening of the menu starts a fresh earnings load and a full item
    /// reload.
    /// </summary>
    void OnMenuOpened()
    {
        RefreshShop();
    }

    void OnMenuClosed()
    {
        communityListView.Hide();
    }

    /// <summary>
    /// Failed handler: it selects the current item again with IsLocalPlayer true, which makes
    /// OnItemSelected call Execute2 before sending the request.
    /// </summary>
    void OnItemReselected()
    {
        Utility.Console.Log(StringLookup.Lookup(1458724130) + currentSelection);
        OnItemSelected(currentSelection, true);
    }

    /// <summary>
    /// The earnings request runs on its own through its callbacks. The item load starts at once and
    /// does not wait for it.
    /// </summary>
    void RefreshShop()
    {
        UpdateEarningsBox();
        GetSubmittedItems();
    }

    /// <summary>
    /// Shared failure handler for the item, claim and unsubmit requests. It hides the indicator,
    /// sets an empty alternative behaviour with a localized message, and gives ErrorReporter a
    /// callback that shows the indicator again.
    /// </summary>
    void OnServiceFailed(ServiceBehaviour behaviour)
    {
        LoadingIndicator.Hide(StringLookup.Lookup(1458707160));
        behaviour.SetAlternativeBehaviour(() => { }, StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458747609)));
        ErrorReporter.pdf(behaviour, () => LoadingIndicator.Show(StringLookup.Lookup(1458707160), false));
    }

    /// <summary>
    /// Clears the accumulated results and restarts paging at level 1, with an upper bound of 150.
    /// It then builds tag strings from the forgeable cubes in the changed counts. Cubes missing
    /// from the catalog or from the rarity table are logged and skipped. Movement and weapon keys
    /// are deduplicated, so two forgeable cubes with the same descriptor add one key.
    /// </summary>
    void GetSubmittedItems()
    {
        itemDisplayList = new FasterList<CommunityItemState>();
        LoadedItems = new HashSet<int>();
        AllItemsLoaded = false;
        paginationData.SetMinLevel(1u);
        paginationData.SetMaxLevel(150u);

        Dictionary<uint, uint> cubeCounts = CubeCounts.GetChangedCounts();
        FasterList<string> movementKeys = new FasterList<string>();
        FasterList<string> weaponKeys = new FasterList<string>();

        foreach (KeyValuePair<uint, uint> cubeCount in cubeCounts)
        {
            uint cubeId = cubeCount.Key;
            CubeTypeData cubeTypeData = CubeDatabase.GetCubeTypeData((CubeTypeID)cubeId);

            if (cubeTypeData == null)
            {
                Utility.Console.LogError(string.Format(StringLookup.Lookup(1458724223), cubeId.ToString(StringLookup.Lookup(1458751918))));
            }
            else
            {
                CubeRarityData rarity;
                if (cubeRarities.TryGetValue(cubeId, out rarity))
                {
                    // Only cubes whose rarity marks them as forgeable add a key. Other forgeable
                    // item types add nothing.
                    if (rarity.canBeForged)
                    {
                        if (cubeTypeData.cubeData.itemType == ItemType.Movement)
                        {
                            string movementKey = ItemKeys.ToItemKey(cubeTypeData.cubeData.itemDescriptor).ToString();
                            if (!movementKeys.Contains(movementKey))
                            {
                                movementKeys.Add(movementKey);
                            }
                        }
                        else if (cubeTypeData.cubeData.itemType == ItemType.Weapon)
                        {
                            string weaponKey = ItemKeys.ToItemKey(cubeTypeData.cubeData.itemDescriptor).ToString();
                            if (!weaponKeys.Contains(weaponKey))
                            {
                                weaponKeys.Add(weaponKey);
                            }
                        }
                    }
                }
                else
                {
                    Utility.Console.LogError(string.Format(StringLookup.Lookup(1458724195), cubeId.ToString(StringLookup.Lookup(1458751918))));
                }
            }
        }

        // The source tag is empty when max cost is -1, which UpdateSearchParameters stores when
        // CategoryId is past the end of movementFilters. Otherwise it joins the movement keys.
        if (paginationData.GetMaxCost() == -1)
        {
            paginationData.SetSourceTag(string.Empty);
        }
        else
        {
            paginationData.SetSourceTag(string.Join(StringLookup.Lookup(1458709787), movementKeys.ToArray()));
        }

        // The same rule applies to the target tag, using min cost, TypeId and weaponFilters, and
        // joining the weapon keys.
        if (paginationData.GetMinCost() == -1)
        {
            paginationData.SetTargetTag(string.Empty);
        }
        else
        {
            paginationData.SetTargetTag(string.Join(StringLookup.Lookup(1458709787), weaponKeys.ToArray()));
        }

        // Starts the paging coroutine on the reset state.
        ShowSubmittedItems();
    }

    /// <summary>
    /// Disables the earnings button before requesting. On failure it passes an empty IntBounds to
    /// the view so the box still shows, then reports the error.
    /// </summary>
    void UpdateEarningsBox()
    {
        communityListView.earningButton.isEnabled = false;

        LoadEarningsRequest earningsRequest = ServiceRequests.Create<LoadEarningsRequest>();
        earningsRequest.SetAnswer(new ServiceAnswer<IntBounds>(OnEarningsLoaded, behaviour =>
        {
            IntBounds emptyEarnings = new IntBounds();
            communityListView.LoadEarnings(emptyEarnings);
            ErrorReporter.pdf(behaviour);
        }));
        earningsRequest.Execute();
    }

    void OnEarningsLoaded(IntBounds earnings)
    {
        communityListView.LoadEarnings(earnings);
    }

    /// <summary>
    /// Shows the indicator. OnEarningsClaimed or OnServiceFailed hides it, depending on the result.
    /// </summary>
    void OnClaimEarningsFromShop()
    {
        LoadingIndicator.Show(StringLookup.Lookup(1458707160), false);

        CollectEarningsRequest collectRobotShopEarningsCommand = ServiceRequests.Create<CollectEarningsRequest>();
        collectRobotShopEarningsCommand.SetAnswer(new ServiceAnswer<IntBounds>(OnEarningsClaimed, OnServiceFailed));
        collectRobotShopEarningsCommand.Execute();
    }

    /// <summary>
    /// After a claim it shows both bounds in a popup, reloads the earnings box and refreshes the
    /// wallet timestamp. Analytics gets both values, while the achievement gets MinValue only.
    /// </summary>
    void OnEarningsClaimed(IntBounds earnings)
    {
        LoadingIndicator.Hide(StringLookup.Lookup(1458707160));
        communityListView.ShowCollectedEarningsPopup(earnings.MinValue, earnings.MaxValue);
        UpdateEarningsBox();
        Wallet.RefreshTimestamp(null);
        AnalyticsEvents.SendCrfCollectedEarnings(earnings.MinValue, earnings.MaxValue);
        AchievementManager.EarnRobitsFromCRF(earnings.MinValue);
    }

    /// <summary>
    /// Advances the page and loads again without resetting. New items are appended to
    /// itemDisplayList, and LoadedItems drops the ones already shown.
    /// </summary>
    void ShowMoreItems()
    {
        paginationData.SetMinLevel(paginationData.GetMinLevel() + 1u);
        ShowSubmittedItems();
    }

    void ShowSubmittedItems()
    {
        TaskRunner.Instance.Run(PollLoadAllSubmittedItems);
    }

    /// <summary>
    /// Fetches at most 5 pages. It stops early when a page keeps no items after filtering or when
    /// the total reaches 50. It polls every frame until the refresh callback fills a list or sets
    /// failed. For pages of 20, 20 and 15 filtered items, min level goes 1 to 2 to 3, the third
    /// page brings the total to 55 and the loop breaks with min level still 3, so the next "show
    /// more" request starts at 4.
    /// </summary>
    IEnumerator PollLoadAllSubmittedItems()
    {
        LoadingIndicator.Show(StringLookup.Lookup(1458707160), false);

        List<CommunityItemState> loadedItems = new List<CommunityItemState>();

        for (int page = 0; page < 5; page++)
        {
            List<CommunityItemState> items = null;
            List<CommunityItemState> extraItems = null;
            bool failed = false;

            ShopState.Refresh(paginationData, (first, second) =>
            {
                items = first;
                extraItems = second;
            }, e =>
            {
                failed = true;
                LoadingIndicator.Hide(StringLookup.Lookup(1458707160));
                Utility.Console.LogException(e);
                DialogOptions dialogData = new DialogOptions(StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458724175)), StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458724023)));
                ErrorReporter.pdg(dialogData, null, true);
            });

            // The error callback sets neither list, so after a failed refresh the coroutine ends
            // here; the loading indicator is hidden by that callback instead.
            while (items == null && extraItems == null && !failed)
            {
                yield return null;
            }

            if (failed)
            {
                yield break;
            }

            // Appends the second callback list into the first. This changes the list object that
            // the callback supplied.
            items.AddRange(extraItems);

            List<CommunityItemState> filteredItems = ProcessSuccesfullyLoadedData(items);

            // An empty filtered page stops the loop without advancing min level.
            if (filteredItems.Count == 0)
            {
                break;
            }

            loadedItems.AddRange(filteredItems);

            if (loadedItems.Count >= 50)
            {
                break;
            }

            paginationData.SetMinLevel(paginationData.GetMinLevel() + 1u);
        }

        // Sorting happens once over all fetched pages. A result under 50 items marks the end of
        // the available items.
        List<CommunityItemState> sortedItems = FilterItems(loadedItems);

        if (sortedItems.Count < 50)
        {
            AllItemsLoaded = true;
        }

        // Skips ids already shown and expired items. The remaining ids are recorded so later pages
        // do not repeat them.
        for (int i = 0; i < sortedItems.Count; i++)
        {
            CommunityItemState item = sortedItems[i];
            if (!LoadedItems.Contains(Convert.ToInt32(item.GetItem().GetId())) && !item.IsExpired())
            {
                LoadedItems.Add(item.GetItem().GetId());
                itemDisplayList.Add(item);
            }
        }

        // Passes the whole accumulated list. The second argument stays true while more items may
        // exist.
        communityListView.DisplayItems(itemDisplayList, !AllItemsLoaded);
        LoadingIndicator.Hide(StringLookup.Lookup(1458707160));
    }

    /// <summary>
    /// Augments items not seen before, then keeps an item when it is active, or when it is visible
    /// or selected and inside the CPU bounds. Because &amp;&amp; binds tighter than ||, an active
    /// item passes no matter what the other conditions say. A rank of -1 turns that bound off. When
    /// min stars equals the base capacity and max stars is above it, minCpu goes up by one: with a
    /// base of 1000, min 1000 and max 1500, only sort orders from 1001 to 1500 pass. At most 50
    /// items are kept.
    /// </summary>
    List<CommunityItemState> ProcessSuccesfullyLoadedData(List<CommunityItemState> items)
    {
        if (items.Count == 0)
        {
            return items;
        }

        List<CommunityItemState> filteredItems = new List<CommunityItemState>();
        int minCpu = paginationData.GetMinStars();
        int maxCpu = paginationData.GetMaxStars();

        if (paginationData.GetMinStars() == RobotLimits.BaseCapacity() && paginationData.GetMaxStars() > RobotLimits.BaseCapacity())
        {
            minCpu++;
        }

        for (int i = 0; i < items.Count; ++i)
        {
            CommunityItemState item = items[i];

            // Items whose id is already in LoadedItems keep whatever selected, visible and
            // sort-order values they carry.
            if (LoadedItems.Contains(Convert.ToInt32(item.GetItem().GetId())) == false)
            {
                AugmentItemWithData(item);
            }

            if (item.GetItem().GetIsActive() ||
                (item.IsVisible() || item.IsSelected()) &&
                (paginationData.GetMinRank() == -1 || item.GetSortOrder() >= minCpu) &&
                (paginationData.GetMaxRank() == -1 || item.GetSortOrder() <= maxCpu) &&
                item.GetSortOrder() <= RobotLimits.BonusCapacity())
            {
                filteredItems.Add(item);
            }

            if (filteredItems.Count == 50)
            {
                break;
            }
        }

        return filteredItems;
    }

    /// <summary>
    /// Returns the current user's active item first, then the forgeable items, then the rest, with
    /// each group ordered by SortCost. Only index 0 is checked for the active item, and it is
    /// removed from the input list. An item goes to the second group when it is not first in queue
    /// or when it is selected.
    /// </summary>
    List<CommunityItemState> FilterItems(List<CommunityItemState> itemsToFilter)
    {
        if (itemsToFilter.Count == 0)
        {
            return itemsToFilter;
        }
        CommunityItemState currentUserFreeRobit = null;

        if (itemsToFilter[0].GetItem().GetIsActive())
        {
            currentUserFreeRobit = itemsToFilter[0];
            itemsToFilter.RemoveAt(0);
        }

        List<CommunityItemState> forgeableItems = new List<CommunityItemState>();
        List<CommunityItemState> obsolete = new List<CommunityItemState>();

        for (int i = 0; i < itemsToFilter.Count; ++i)
        {
            var item = itemsToFilter[i];

            if (item.IsFirstInQueue() == false || item.IsSelected())
            {
                obsolete.Add(item);
            }
            else
            {
                forgeableItems.Add(item);
            }
        }

        forgeableItems.Sort(SortCost);
        obsolete.Sort(SortCost);

        var sortedItems = new List<CommunityItemState>();

        if (currentUserFreeRobit != null)
        {
            sortedItems.Add(currentUserFreeRobit);
        }

        sortedItems.AddRange(forgeableItems);
        sortedItems.AddRange(obsolete);

        return sortedItems;
    }

    /// <summary>
    /// Every mode sorts in descending order except COST. COST orders by queue position ascending,
    /// and queue position holds the forge cost from AugmentItemWithData; equal costs fall back to
    /// wins descending. For example, costs 300 and 200 put 200 first, and two items costing 200
    /// with 5 and 9 wins put 9 first. An unknown mode returns 0, and List.Sort is not stable, so
    /// the order is then unspecified.
    /// </summary>
    int SortCost(CommunityItemState left, CommunityItemState right)
    {
        switch (paginationData.GetSortMode())
        {
            case ItemSortMode.ADDED:
                return right.GetItem().GetLevel().CompareTo(left.GetItem().GetLevel());
            case ItemSortMode.COMBAT_RATING:
                return right.GetItem().GetRating().CompareTo(left.GetItem().GetRating());
            case ItemSortMode.COSMETIC_RATING:
                return right.GetItem().GetPower().CompareTo(left.GetItem().GetPower());
            case ItemSortMode.COST:
                return (left.GetQueuePosition() == right.GetQueuePosition()) ? (right.GetItem().GetWins().CompareTo(left.GetItem().GetWins())) : (left.GetQueuePosition().CompareTo(right.GetQueuePosition()));
            case ItemSortMode.CPU:
                return right.GetSortOrder().CompareTo(left.GetSortOrder());
            case ItemSortMode.MOST_BOUGHT:
                return right.GetItem().GetLosses().CompareTo(left.GetItem().GetLosses());
            default:
                return 0;
        }
    }

    /// <summary>
    /// Selected means the item's region equals the current username. Pinned means the excess CPU is
    /// above the base capacity. Visible means the forge cost could be calculated, and that cost
    /// becomes the queue position.
    /// </summary>
    void AugmentItemWithData(CommunityItemState itemDisplay)
    {
        // Mark the item as owned/obsolete and compute its CPU value.
        itemDisplay.SetSelected(itemDisplay.GetItem().GetRegion().Equals(User.Instance().Username));
        itemDisplay.SetSortOrder(RobitsConverter.CalculateExcessCpu(itemDisplay.GetItem().GetStats()));

        itemDisplay.SetPinned(itemDisplay.GetSortOrder() > RobotLimits.BaseCapacity());

        Dictionary<CubeTypeID, LootCubeData> BonusItems;
        uint Cost = 0;
        itemDisplay.SetVisible(CostCalculator.TryCalculateForgeCost(itemDisplay.GetItem().GetStats(), out BonusItems, out Cost));

        itemDisplay.SetQueuePosition(Cost);
    }

    /// <summary>
    /// Entry point for the view's preview event, which always uses IsLocalPlayer false.
    /// </summary>
    void OnItemSelected(int index)
    {
        currentSelection = index;
        OnItemSelected(itemDisplayList[currentSelection], false);
    }

    void OnItemSelected(int index, bool IsLocalPlayer)
    {
        currentSelection = index;
        OnItemSelected(itemDisplayList[currentSelection], IsLocalPlayer);
    }

    /// <summary>
    /// Shows the indicator and requests the full data for the item id. When IsLocalPlayer is true,
    /// Execute2 runs before the answer is set. On success ShowSelectedItem hides the indicator; on
    /// failure OnServiceFailed does.
    /// </summary>
    void OnItemSelected(CommunityItemState itemDisplay, bool IsLocalPlayer)
    {
        LoadingIndicator.Show(StringLookup.Lookup(1458707160), false);

        IIntRequest itemRequest = ServiceRequests.Create<IIntRequest, int>(itemDisplay.GetItem().GetId());

        if (IsLocalPlayer)
        {
            itemRequest.Execute2();
        }

        itemRequest.SetAnswer(new ServiceAnswer<ItemDataResult>(result => ShowSelectedItem(itemDisplay, result), OnServiceFailed));
        itemRequest.Execute();
    }

    /// <summary>
    /// Copies the item at currentSelection, which was last set by a selection handler.
    /// </summary>
    void CopyRobotRequested()
    {
        CommunityItemState itemDisplay = itemDisplayList[currentSelection];
        Commands.Build<CopyRobotCommand>().Inject(itemDisplay).Execute();
    }

    /// <summary>
    /// Starts a purchase command for the item at currentSelection.
    /// </summary>
    void ForgeAndCopyRobotRequested()
    {
        CommunityItemState itemDisplay = itemDisplayList[currentSelection];
        Commands.Build<RobotPurchaseCommand>().Inject(itemDisplay).Execute();
    }

    void SetItemAsFeatured()
    {
        SetItemAsFeatured(currentSelection);
    }

    /// <summary>
    /// Sends the feature request for the item at currentSelection. The hide and restore variants
    /// below follow the same steps with their own request types, and all three finish in
    /// ResultCallback or OnFeatureFailed.
    /// </summary>
    void SetItemAsFeatured(int index)
    {
        LoadingIndicator.Show(StringLookup.Lookup(1458707160), false);

        int id = itemDisplayList[currentSelection].GetItem().GetId();

        OperationRequestMarker emptyUserRobotShopItem = ServiceRequests.Create<OperationRequestMarker, int>(id);
        emptyUserRobotShopItem.SetAnswer(new ServiceAnswer(ResultCallback, OnFeatureFailed));
        emptyUserRobotShopItem.Execute();
    }

    void HideItemAsFeatured()
    {
        HideItemAsFeatured(currentSelection);
    }

    void HideItemAsFeatured(int index)
    {
        LoadingIndicator.Show(StringLookup.Lookup(1458707160), false);

        int id = itemDisplayList[currentSelection].GetItem().GetId();

        UnfeaturedItemState emptyUserRobotShopItem = ServiceRequests.Create<UnfeaturedItemState, int>(id);
        emptyUserRobotShopItem.SetAnswer(new ServiceAnswer(ResultCallback, OnFeatureFailed));
        emptyUserRobotShopItem.Execute();
    }

    void RestoreItemAsFeatured()
    {
        RestoreItemAsFeatured(currentSelection);
    }

    void RestoreItemAsFeatured(int index)
    {
        LoadingIndicator.Show(StringLookup.Lookup(1458707160), false);

        int id = itemDisplayList[currentSelection].GetItem().GetId();

        IOperationRequest4 emptyUserRobotShopItem = ServiceRequests.Create<IOperationRequest4, int>(id);
        emptyUserRobotShopItem.SetAnswer(new ServiceAnswer(ResultCallback, OnFeatureFailed));
        emptyUserRobotShopItem.Execute();
    }

    /// <summary>
    /// Hides the indicator and raises the left event. The list is reloaded only when it is visible.
    /// </summary>
    void ResultCallback()
    {
        LoadingIndicator.Hide(StringLookup.Lookup(1458707160));
        ScreenState.RaiseLeft();
        UpdateInventory();
    }

    void OnFeatureFailed(ServiceBehaviour behaviour)
    {
        LoadingIndicator.Hide(StringLookup.Lookup(1458707160));
        ErrorReporter.pdf(behaviour);
    }

    /// <summary>
    /// Raises the packet event with the robot and colour data plus the item's name, id and sort
    /// order. hasOtherItems is true only when there is more than one item, so previous and next
    /// have somewhere to go.
    /// </summary>
    void ShowSelectedItem(CommunityItemState itemDisplay, ItemDataResult result)
    {
        ScreenState.RaisePacketReceived(result.robotData, result.colourData, itemDisplay.GetItem().GetName(), itemDisplay.GetItem().GetId(), itemDisplay.GetSortOrder());
        bool hasOtherItems = 1 < itemDisplayList.Count;
        modelView.ShowItem(itemDisplay, hasOtherItems);
        LoadingIndicator.Hide(StringLookup.Lookup(1458707160));
    }

    /// <summary>
    /// Wraps around to the end of the list: with 4 items and currentSelection 0, the previous item
    /// is index 3.
    /// </summary>
    void OnPreviousRobotRequested()
    {
        int PreviousSelection;

        if (currentSelection == 0)
        {
            PreviousSelection = itemDisplayList.Count - 1;
        }
        else
        {
            PreviousSelection = currentSelection - 1;
        }

        OnItemSelected(PreviousSelection);
    }

    /// <summary>
    /// Wraps around to the start: with 4 items and currentSelection 3, the next item is index 0.
    /// </summary>
    void OnNextRobotRequested()
    {
        int nextSelection;

        if (currentSelection == itemDisplayList.Count - 1)
        {
            nextSelection = 0;
        }
        else
        {
            nextSelection = currentSelection + 1;
        }

        OnItemSelected(nextSelection);
    }

    /// <summary>
    /// Only stores the text. No reload happens until UpdateSearchParameters or another path calls
    /// GetSubmittedItems.
    /// </summary>
    void UpdateSearchTextString(ItemFilterSettings NewFilterInfo)
    {
        paginationData.SetSearchText(NewFilterInfo.SearchText);
    }

    /// <summary>
    /// CategoryId 0 stores 0, values from 1 to Count store the item key at position CategoryId-1,
    /// and anything larger stores -1. With three movement filters, CategoryId 2 stores the key of
    /// movementFilters[1], while CategoryId 4 stores -1. These values decide whether
    /// GetSubmittedItems fills or empties the tags.
    /// </summary>
    void UpdateSearchParameters(ItemFilterSettings NewParameterInfo)
    {
        paginationData.SetSortMode(NewParameterInfo.SortMode);

        int movementType = 0;
        uint movementIndex = NewParameterInfo.CategoryId;
        if (movementIndex > movementFilters.Count)
        {
            movementType = -1;
        }
        else if (movementIndex > 0)
        {
            movementType = ItemKeys.ToItemKey(movementFilters[(int)movementIndex - 1]);
        }
        paginationData.SetMaxCost(movementType);

        // Maps TypeId onto weaponFilters by the same rule and stores the result through
        // SetMinCost.
        int weaponType = 0;
        uint weaponIndex = NewParameterInfo.TypeId;
        if (weaponIndex > weaponFilters.Count)
        {
            weaponType = -1;
        }
        else if (weaponIndex > 0)
        {
            weaponType = ItemKeys.ToItemKey(weaponFilters[(int)weaponIndex - 1]);
        }
        paginationData.SetMinCost(weaponType);

        // Both rank bounds start disabled, and only a nonzero RarityId sets a CPU band.
        paginationData.SetMinRank(-1);
        paginationData.SetMaxRank(-1);

        // RarityId k selects cpuFilters[k-1] as the upper point and the point before it, or 0 for
        // the first band, as the lower point. For curve values 500, 1000 and 1500, RarityId 2
        // gives stars from 500 to 1000, and ranks from 500 to 1000 plus the cosmetic capacity.
        if (NewParameterInfo.RarityId != 0)
        {
            int cpuIndex = (int)NewParameterInfo.RarityId - 1;

            IndexHolder Selection = cpuFilters[cpuIndex];

            paginationData.SetMaxStars(Selection.GetValue());
            paginationData.SetMinStars(cpuIndex != 0 ? cpuFilters[cpuIndex - 1].GetValue() : 0);
            paginationData.SetMaxRank(Selection.GetValue() + (int)RobotLimits.CosmeticCapacity());
            paginationData.SetMinRank(cpuIndex != 0 ? cpuFilters[cpuIndex - 1].GetValue() : 0);

            // When the band starts exactly at the base capacity and extends above it, both lower
            // bounds move up by one.
            if (paginationData.GetMinStars() == RobotLimits.BaseCapacity() && paginationData.GetMaxStars() > RobotLimits.BaseCapacity())
            {
                paginationData.SetMinRank(paginationData.GetMinRank() + 1);
                paginationData.SetMinStars(paginationData.GetMinStars() + 1);
            }
        }

        // Copies these flags from the settings as they stand, then reloads.
        paginationData.SetShowLocked(NewParameterInfo.IsDefault());
        paginationData.SetOwnedOnly(NewParameterInfo.ShowOwned);
        paginationData.SetExcludeOwned(NewParameterInfo.ShowLocked);
        paginationData.SetFavoritesOnly(NewParameterInfo.ShowUnavailable);
        paginationData.SetSearchText(NewParameterInfo.SearchText);
        paginationData.SetSearchField(NewParameterInfo.SearchField);
        UpdateInventory();
    }

    /// <summary>
    /// Reloads only while the list view is active in the hierarchy.
    /// </summary>
    void UpdateInventory()
    {
        if (communityListView.gameObject.activeInHierarchy)
        {
            GetSubmittedItems();
        }
    }

    /// <summary>
    /// Unsubmits the item at currentSelection. On success it shows the returned earnings in a
    /// popup, then refreshes the earnings box, the wallet timestamp and the list; on failure
    /// OnServiceFailed runs.
    /// </summary>
    void RemovePlayerShopSubmission()
    {
        LoadingIndicator.Show(StringLookup.Lookup(1458707160), false);

        int id = itemDisplayList[currentSelection].GetItem().GetId();

        IPlayerStatsRequest unsubmitCommand = ServiceRequests.Create<IPlayerStatsRequest, int>(id);
        unsubmitCommand.SetAnswer(new ServiceAnswer<IntBounds>(
                                          (result) =>
                                          {
                                              LoadingIndicator.Hide(StringLookup.Lookup(1458707160));
                                              ScreenState.RaiseJoined();
                                              communityListView.ShowCollectedEarningsPopup(result.MinValue, result.MaxValue);
                                              UpdateEarningsBox();
                                              Wallet.RefreshTimestamp(null);
                                              UpdateInventory();
                                          },
                                          OnServiceFailed));
        unsubmitCommand.Execute();
    }

    /// <summary>
    /// The report uses the selected item's id and the given text. Success and failure both go to
    /// OnReportAbuseCompleted, so the indicator is hidden either way.
    /// </summary>
    void OnReportAbuse(string param)
    {
        LoadingIndicator.Show(StringLookup.Lookup(1458707160), false);

        var data = new PlayerInfo()
        {
            Id = itemDisplayList[currentSelection].GetItem().GetId(),
            Name = param
        };

        DevAddReportToItem reportCommand = ServiceRequests.Create<DevAddReportToItem, PlayerInfo>(data);
        reportCommand.SetAnswer(new ServiceAnswer(OnReportAbuseCompleted, behaviour => OnReportAbuseCompleted()));
        reportCommand.Execute();
    }

    void OnReportAbuseCompleted()
    {
        LoadingIndicator.Hide(StringLookup.Lookup(1458707160));
        ScreenState.RaiseJoined();
        UpdateInventory();
    }

    /// <summary>
    /// Called through the localization callback. Only the CPU lines are rebuilt here before the
    /// view refreshes all its filter strings.
    /// </summary>
    void SchemaLoaded()
    {
        communityListView.UpdateFilterStrings(FilterType.CPU, filterAndSortSchema.FormatValueLines(cpuFilters));
        communityListView.RefreshFilterStrings();
    }
}
