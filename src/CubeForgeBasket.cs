/// <summary>
/// Keeps a basket of cube types and counts, with a total computed from per-cube prices, and
/// notifies subscribers on server time and on purchase confirm or commit. Every change to the
/// counts ends in RecalculateTotal. Synchronize is the main path: it shows a loading screen and
/// refreshes a server value through the timestamp listener. If the total does not exceed that
/// value, it sends the counts in a cube update request. On success the returned counts are applied,
/// analytics are reported, the basket is cleared and the stored callback runs; on failure a retry
/// dialog is shown.
/// </summary>
internal sealed class CubeForgeBasket {
    private System.Action<long> _serverTimeHandlers;
    private System.Action<uint, long> _inventoryHandlers;
    private System.Action _readyHandlers;
    /// <summary>
    /// Counts per cube type; RemoveItems drops an entry once its count reaches zero.
    /// </summary>
    private System.Collections.Generic.Dictionary<CubeTypeID, uint> _cubeCounts;
    private UnityEngine.GameObject _loadingScreen;
    private long _totalValue;
    /// <summary>
    /// Set by Synchronize and invoked only after a successful forge response has cleared the
    /// basket.
    /// </summary>
    private System.Action _onSynchronized;
    public CubeForgeBasket() {
        // The three handler lists start as no-op delegates so every Invoke works without a null
        // check; outside code holds no reference to these lambdas and cannot unsubscribe them.
        _serverTimeHandlers = new System.Action<long>((long serverTime) => {
        } );
        _inventoryHandlers = new System.Action<uint, long>((uint count, long value) => {
        } );
        _readyHandlers = new System.Action(() => {
        } );
        _cubeCounts = new System.Collections.Generic.Dictionary<CubeTypeID, uint>();
        _totalValue = 0L;
    }
    [Svelto.IoC.InjectAttribute]
    internal CubeCatalog Persistence { private get; set; }
    [Svelto.IoC.InjectAttribute]
    internal ICubeForgeService Prices { private get; set; }
    [Svelto.IoC.InjectAttribute]
    internal AppConfig Items { private get; set; }
    [Svelto.IoC.InjectAttribute]
    internal Svelto.ServiceLayer.IServiceRequestFactory Requests { private get; set; }
    [Svelto.IoC.InjectAttribute]
    internal ITimestampListener Sync { private get; set; }
    [Svelto.IoC.InjectAttribute]
    internal Svelto.Factories.IGameObjectFactory GameObjects { private get; set; }
    public long GetTotalValue() {
        return _totalValue;
    }
    public void SubscribeServerTime(System.Action<long> handler) {
        _serverTimeHandlers += handler;
    }
    public void UnsubscribeServerTime(System.Action<long> handler) {
        _serverTimeHandlers -= handler;
    }
    public void SubscribeInventory(System.Action<uint, long> handler) {
        _inventoryHandlers += handler;
    }
    public void UnsubscribeInventory(System.Action<uint, long> handler) {
        _inventoryHandlers -= handler;
    }
    public void SubscribeReady(System.Action handler) {
        _readyHandlers += handler;
    }
    public void UnsubscribeReady(System.Action handler) {
        _readyHandlers -= handler;
    }
    public void ForEachItem(System.Action<CubeTypeID, uint> visitor) {
        foreach (System.Collections.Generic.KeyValuePair<CubeTypeID, uint> entry in _cubeCounts) {
            visitor.Invoke(entry.Key, entry.Value);
        }
    }
    /// <summary>
    /// Removing more than is held ends at zero. With 3 held and 5 removed, the unsigned subtraction
    /// wraps to 4294967294, which as an int is -2 and clamps to 0, so the entry is dropped. Unknown
    /// types are ignored, but the total is still recomputed.
    /// </summary>
    public void RemoveItems(CubeTypeID cubeType, uint amount) {
        if (_cubeCounts.ContainsKey(cubeType)) {
            uint current = _cubeCounts[cubeType];
            uint remaining = (uint)UnityEngine.Mathf.Clamp((int)(current - amount), 0, int.MaxValue);
            _cubeCounts[cubeType] = remaining;
            if (_cubeCounts[cubeType] == 0u) {
                _cubeCounts.Remove(cubeType);
            }
        }
        RecalculateTotal();
    }
    /// <summary>
    /// Returns what the total would become after adding amount of this type, without changing the
    /// basket.
    /// </summary>
    public long CalculateValue(CubeTypeID cubeType, uint amount) {
        long added = Prices.GetCubePrice(cubeType) * amount;
        return _totalValue + added;
    }
    public void AddItems(CubeTypeID cubeType, uint amount) {
        if (!_cubeCounts.ContainsKey(cubeType)) {
            _cubeCounts.Add(cubeType, amount);
        } else {
            _cubeCounts[cubeType] += amount;
        }
        RecalculateTotal();
    }
    /// <summary>
    /// The callback runs when the listener answers and gets true only when the value it reports is
    /// strictly below the current total.
    /// </summary>
    public void CompareWithServer(System.Action<bool> resultCallback) {
        Sync.RequestTimestamp(new System.Action<long>((long serverTime) => {
            if (serverTime < _totalValue) {
                resultCallback.Invoke(true);
            } else {
                resultCallback.Invoke(false);
            }
        } ));
    }
    /// <summary>
    /// Rebuilds the total from scratch as price times count for each type; for example, 3 cubes at
    /// price 40 plus 2 at price 15 gives 150.
    /// </summary>
    private void RecalculateTotal() {
        _totalValue = 0L;
        foreach (System.Collections.Generic.KeyValuePair<CubeTypeID, uint> entry in _cubeCounts) {
            uint count = entry.Value;
            CubeTypeID cubeType = entry.Key;
            _totalValue += Prices.GetCubePrice(cubeType) * count;
        }
    }
    public uint GetItemCount() {
        uint total = 0u;
        foreach (System.Collections.Generic.KeyValuePair<CubeTypeID, uint> entry in _cubeCounts) {
            total += entry.Value;
        }
        return total;
    }
    public uint GetCountOf(CubeTypeID cubeType) {
        if (_cubeCounts.ContainsKey(cubeType)) {
            return _cubeCounts[cubeType];
        }
        return 0u;
    }
    /// <summary>
    /// Builds a new loading screen object on each call; HideLoadingScreen destroys it, so calls to
    /// the two must stay paired.
    /// </summary>
    private void ShowLoadingScreen() {
        _loadingScreen = GameObjects.Build(StringLookup.Lookup(1458751991));
        _loadingScreen.name = StringLookup.Lookup(1458711012);
        _loadingScreen.SetActive(true);
        _loadingScreen.GetComponent<GenericLoadingScreen>().text = StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458754758));
    }
    private void HideLoadingScreen() {
        UnityEngine.Object.Destroy(_loadingScreen);
        _loadingScreen = null;
    }
    private void ShowFatalError(Svelto.ServiceLayer.ServiceBehaviour behaviour) {
        ErrorReporter.pdg(new DialogOptions(behaviour.errorTitle, behaviour.errorBody, StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458736218)), new System.Action(UnityEngine.Application.Quit)), null, true);
    }
    public void RaiseServerTime(long serverTime) {
        _serverTimeHandlers.Invoke(serverTime);
    }
    /// <summary>
    /// An empty basket only plays the error sound; otherwise the ready handlers run with no
    /// arguments.
    /// </summary>
    public void ConfirmPurchase() {
        uint count = GetItemCount();
        if (count == 0u) {
            Fabric.EventManager.Instance.PostEvent(AudioFabricEvent.Name(AudioFabricGameEvents.UIButtonError));
        } else {
            _readyHandlers.Invoke();
        }
    }
    public void CommitPurchase() {
        uint count = GetItemCount();
        // The total is recomputed before it is passed on, so inventory handlers receive the item
        // count with the total at current prices.
        RecalculateTotal();
        if (count == 0u) {
            Fabric.EventManager.Instance.PostEvent(AudioFabricEvent.Name(AudioFabricGameEvents.UIButtonError));
        } else {
            _inventoryHandlers.Invoke(count, _totalValue);
        }
    }
    public void ClearItems() {
        Utility.Console.Log(StringLookup.Lookup(1458710976));
        _cubeCounts.Clear();
        RecalculateTotal();
    }
    /// <summary>
    /// When the recomputed total exceeds the refreshed server value, the loading screen is hidden
    /// and a line is logged, and onSynchronized is not called on that path.
    /// </summary>
    public void Synchronize(System.Action onSynchronized) {
        _onSynchronized = onSynchronized;
        ShowLoadingScreen();
        Sync.RefreshTimestamp(new System.Action<long>((long serverValue) => {
            RecalculateTotal();
            if (_totalValue > serverValue) {
                HideLoadingScreen();
                Utility.Console.Log(StringLookup.Lookup(1458710830));
                return;
            }
            SendForgeRequest();
        } ));
    }
    private void SendForgeRequest() {
        // Cube type IDs are flattened to their raw uint IDs for the request payload.
        System.Collections.Generic.Dictionary<uint, uint> counts = new System.Collections.Generic.Dictionary<uint, uint>();
        CubeUpdateRequest request;
        foreach (System.Collections.Generic.KeyValuePair<CubeTypeID, uint> entry in _cubeCounts) {
            counts[entry.Key.ID] = entry.Value;
        }
        request = Requests.Create<CubeUpdateRequest, System.Collections.Generic.Dictionary<uint, uint>>(counts);
        request.SetAnswer(new Svelto.ServiceLayer.ServiceAnswer<PlayerSlotMapping>(new System.Action<PlayerSlotMapping>((PlayerSlotMapping result) => {
            HideLoadingScreen();
            try {
                ApplyResult(result);
                // ReportForged must run before ClearItems, because it reads the basket counts and
                // total that ClearItems wipes.
                ReportForged();
            } catch (System.Exception exception) {
                Utility.Console.LogError(StringLookup.Lookup(1458710865) + exception.Message);
                Utility.Console.LogError(exception.StackTrace);
                Svelto.ServiceLayer.ServiceBehaviour behaviour = new Svelto.ServiceLayer.ServiceBehaviour(StringLookup.Lookup(1458746903), StringLookup.Lookup(1458710711));
                ShowFatalError(behaviour);
                return;
            }
            ClearItems();
            _onSynchronized.Invoke();
        } ), new System.Action<Svelto.ServiceLayer.ServiceBehaviour>(OnForgeFailed)));
        request.Execute();
    }
    /// <summary>
    /// Sums every basket count and sends that sum with the current total as the forged analytics
    /// event.
    /// </summary>
    private void ReportForged() {
        uint count = 0u;
        System.Collections.Generic.Dictionary<CubeTypeID, uint>.Enumerator enumerator = _cubeCounts.GetEnumerator();
        while (enumerator.MoveNext()) {
            System.Collections.Generic.KeyValuePair<CubeTypeID, uint> entry = enumerator.Current;
            count += entry.Value;
        }
        AnalyticsEvents.SendCubesForged(_totalValue, count);
    }
    private void ApplyResult(PlayerSlotMapping result) {
        Sync.RefreshTimestamp(null);
        // The answer gives each type's new total, which the request has already put in the shared
        // counts; the total is set, so it is not added twice.
        foreach (System.Collections.Generic.KeyValuePair<uint, uint> entry in result.slots) {
            Items.SetCubeCount(new CubeTypeID(entry.Key), entry.Value);
        }
    }
    /// <summary>
    /// The loading screen is removed and a dialog offers retry or the behaviour's alternative;
    /// retry shows a fresh loading screen, then runs the behaviour's main action.
    /// </summary>
    private void OnForgeFailed(Svelto.ServiceLayer.ServiceBehaviour behaviour) {
        HideLoadingScreen();
        string retryText = StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458751941));
        ErrorReporter.pdg(new DialogOptions(behaviour.errorTitle, behaviour.errorBody, retryText, behaviour.alternativeText, new System.Action(() => {
            ShowLoadingScreen();
            behaviour.MainBehaviour.Invoke();
        } ), behaviour.Alternative), null, true);
    }
    /// <summary>
    /// Types not yet in the basket always pass. Otherwise the held count plus cube.Index must stay
    /// at or below 1000, so 995 held with an Index of 5 passes and 996 fails.
    /// </summary>
    public bool CanAfford(CubeInfo cube) {
        CubeTypeID cubeType = cube.CubeType;
        if (!_cubeCounts.ContainsKey(cubeType)) {
            return true;
        }
        return _cubeCounts[cubeType] + cube.Index <= 1000u;
    }
}
