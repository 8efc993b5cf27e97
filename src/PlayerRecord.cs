/// <summary>
/// Holds two Photon service requests and two data holders. Each request builds an empty operation
/// request with a fixed code, parses the response into a value and keeps it in a GlobalState field;
/// later executions answer from that field and skip the server. PlayerRecord bundles readonly
/// descriptive fields with three replaceable values: a weapon-order simulation, a byte payload and
/// an integer state. SteamProfile wraps keys, values and metadata that are set only at
/// construction.
/// </summary>
internal sealed class LoadPlayerStatsRequest : CompletableOperation<PlayerStats>, IPlayerStatsRequest2, Svelto.ServiceLayer.IServiceRequest, Svelto.ServiceLayer.IAnswerOnComplete<PlayerStats>, Svelto.Tasks.ITask, Svelto.Tasks.IAbstractTask {
    public LoadPlayerStatsRequest() : base(StringLookup.Lookup(1458746903), StringLookup.Lookup(1458807767), 3) {
    }
    protected override byte GetOperationCode() {
        return 113;
    }
    public override void Execute() {
        // With stats already in GlobalState.SaveGame, the success handler, if both the answer and
        // its handler are set, gets a new PlayerStats built from the cache, and the request
        // finishes without contacting the server.
        if (IsCached()) {
            if (GetAnswer() != null && GetAnswer().succeed != null) {
                GetAnswer().succeed.Invoke(CreateFromCache());
            }
            Finish();
        } else {
            base.Execute();
        }
    }
    protected override ExitGames.Client.Photon.OperationRequest CreateOperationRequest() {
        // No parameters are sent; the operation code alone identifies the request.
        return new ExitGames.Client.Photon.OperationRequest(){Parameters = new System.Collections.Generic.Dictionary<byte, object>(), OperationCode = GetOperationCode()};
    }
    protected override PlayerStats ParseResponse(ExitGames.Client.Photon.OperationResponse response) {
        // The four settings are read in a fixed order and passed to PlayerStats in that order, so
        // the key order here decides which slot each one fills.
        DisplaySettings first = ReadDisplaySettings(response, StringLookup.Lookup(1458758816));
        DisplaySettings second = ReadDisplaySettings(response, StringLookup.Lookup(1458807354));
        DisplaySettings third = ReadDisplaySettings(response, StringLookup.Lookup(1458807340));
        DisplaySettings fourth = ReadDisplaySettings(response, StringLookup.Lookup(1458807323));
        PlayerStats stats = new PlayerStats(first, second, third, fourth);
        // Caching before returning sends the next Execute down the cached branch; the caller gets
        // a new instance built from the cache, not the cached object.
        GlobalState.SaveGame = stats;
        return CreateFromCache();
    }
    private DisplaySettings ReadDisplaySettings(ExitGames.Client.Photon.OperationResponse response, string key) {
        // Parameter 1 must hold a string-to-Hashtable dictionary; a wrong type fails the cast and
        // a missing key throws KeyNotFoundException from the dictionary indexer.
        ExitGames.Client.Photon.Hashtable settings = ((System.Collections.Generic.Dictionary<string, ExitGames.Client.Photon.Hashtable>)response.Parameters[1])[key];
        float firstValue = System.Convert.ToSingle(settings[StringLookup.Lookup(1458807310)]);
        float secondValue = System.Convert.ToSingle(settings[StringLookup.Lookup(1458807400)]);
        // This third key is stored as MinLevel through the initializer, while the fourth value is
        // the constructor's third argument.
        int minLevel = System.Convert.ToInt32(settings[StringLookup.Lookup(1458807382)]);
        int thirdValue = System.Convert.ToInt32(settings[StringLookup.Lookup(1458807366)]);
        return new DisplaySettings(firstValue, secondValue, thirdValue){MinLevel = minLevel};
    }
    private bool IsCached() {
        return !(GlobalState.SaveGame == null);
    }
    private PlayerStats CreateFromCache() {
        return new PlayerStats(GlobalState.SaveGame);
    }
}
internal sealed class PlayerRecord {
    /// <summary>
    /// Simulation, payload and state are the only members that can change after construction,
    /// through the Get/Set pairs below; every other field is readonly.
    /// </summary>
    private Services.Simulation.WeaponOrderSimulation _simulation;
    private byte[] _payload;
    private int _state;
    public readonly string Name;
    public readonly string Description;
    public readonly string Label;
    public readonly int Amount;
    public readonly bool IsEnabled;
    public readonly byte[] Data;
    public readonly int Priority;
    public readonly FlagCountMessage Category;
    public readonly string Tag;
    public readonly bool IsLocked;
    public readonly double OffsetX;
    public readonly double OffsetY;
    public readonly int Level;
    /// <summary>
    /// Optional arguments default to zero offsets and to no simulation or payload; a simulation is
    /// built only when weaponOrder is given.
    /// </summary>
    public PlayerRecord(string name, string description, byte[] data, uint amount, bool isEnabled, string label, int priority, int level, FlagCountMessage category, string tag, bool isLocked, double offsetX = 0d, double offsetY = 0d, int[] weaponOrder = null, byte[] payload = null) {
        Category = category;
        Tag = tag;
        IsLocked = isLocked;
        OffsetX = offsetX;
        OffsetY = offsetY;
        Name = name;
        Description = description;
        Data = data;
        // amount is cast without a range check, so values above int.MaxValue wrap negative; for
        // example, 3000000000 becomes -1294967296.
        Amount = (int)amount;
        IsEnabled = isEnabled;
        Services.Simulation.WeaponOrderSimulation simulation;
        if (weaponOrder != null) {
            simulation = new Services.Simulation.WeaponOrderSimulation(weaponOrder);
        } else {
            simulation = null;
        }
        SetSimulation(simulation);
        SetPayload(payload);
        Label = label;
        Priority = priority;
        // Every record starts with state 255 until SetState replaces it.
        SetState(255);
        Level = level;
    }
    public Services.Simulation.WeaponOrderSimulation GetSimulation() {
        return _simulation;
    }
    public void SetSimulation(Services.Simulation.WeaponOrderSimulation simulation) {
        _simulation = simulation;
    }
    public byte[] GetPayload() {
        return _payload;
    }
    public void SetPayload(byte[] payload) {
        _payload = payload;
    }
    public override string ToString() {
        return StringLookup.Lookup(1458731090) + Name;
    }
    public int GetState() {
        return _state;
    }
    public void SetState(int state) {
        _state = state;
    }
}
/// <summary>
/// The setters are private, so the three references are fixed at construction; the getters return
/// the stored array and dictionaries themselves, so callers share them.
/// </summary>
internal sealed class SteamProfile {
    private string[] _keys;
    private System.Collections.Generic.Dictionary<string, object> _values;
    private System.Collections.Generic.Dictionary<string, object> _metadata;
    public SteamProfile(string[] keys, System.Collections.Generic.Dictionary<string, object> values, System.Collections.Generic.Dictionary<string, object> metadata) {
        SetKeys(keys);
        SetValues(values);
        SetMetadata(metadata);
    }
    public string[] GetKeys() {
        return _keys;
    }
    private void SetKeys(string[] keys) {
        _keys = keys;
    }
    public System.Collections.Generic.Dictionary<string, object> GetValues() {
        return _values;
    }
    private void SetValues(System.Collections.Generic.Dictionary<string, object> values) {
        _values = values;
    }
    public System.Collections.Generic.Dictionary<string, object> GetMetadata() {
        return _metadata;
    }
    private void SetMetadata(System.Collections.Generic.Dictionary<string, object> metadata) {
        _metadata = metadata;
    }
}
internal sealed class LoadCrateCountsRequest : ServiceRequestBase9<IntArrayHolder>, IStatsRequest2, Svelto.ServiceLayer.IServiceRequest, Svelto.ServiceLayer.IAnswerOnComplete<IntArrayHolder> {
    public LoadCrateCountsRequest() : base(StringLookup.Lookup(1458746903), StringLookup.Lookup(1458810907), 0) {
    }
    protected override byte GetOperationCode() {
        return 7;
    }
    /// <summary>
    /// A value already in GlobalState.Lobby is handed straight to the success handler; the server
    /// is queried only when that field is null.
    /// </summary>
    public override void Execute() {
        if (GlobalState.Lobby == null) {
            base.Execute();
        } else {
            GetAnswer().succeed.Invoke(GlobalState.Lobby);
        }
    }
    protected override ExitGames.Client.Photon.OperationRequest CreateOperationRequest() {
        return new ExitGames.Client.Photon.OperationRequest(){Parameters = new System.Collections.Generic.Dictionary<byte, object>(), OperationCode = GetOperationCode()};
    }
    protected override IntArrayHolder ParseResponse(ExitGames.Client.Photon.OperationResponse response) {
        // Parameter 75 must be a string-to-object dictionary of counts keyed by category name.
        System.Collections.Generic.Dictionary<string, object> countsByKey = (System.Collections.Generic.Dictionary<string, object>)response.Parameters[75];
        // The array is sized to hold every category (or the server's key count if larger) and is
        // indexed by enum value; missing categories stay 0.
        int[] counts = new int[System.Math.Max(countsByKey.Count, System.Enum.GetValues(typeof(Loot.CrateCategory)).Length)];
        foreach (Loot.CrateCategory category in System.Enum.GetValues(typeof(Loot.CrateCategory))) {
            object value;
            // Each category's key is looked up, and a value that is found is converted with
            // Convert.ToInt32 into the slot at the category's numeric value.
            if (countsByKey.TryGetValue(GetCategoryKey(category), out value)) {
                counts[(int)category] = System.Convert.ToInt32(value);
            }
        }
        // The parsed counts are cached, so later executions answer from GlobalState.Lobby.
        GlobalState.Lobby = new IntArrayHolder(counts);
        return GlobalState.Lobby;
    }
    /// <summary>
    /// Maps each of the six listed categories to its response key; any other value gets
    /// string.Empty.
    /// </summary>
    private string GetCategoryKey(Loot.CrateCategory category) {
        switch (category) {
        case Loot.CrateCategory.Rusty:
            return StringLookup.Lookup(1458810985);
        case Loot.CrateCategory.Bronze:
            return StringLookup.Lookup(1458810980);
        case Loot.CrateCategory.Silver:
            return StringLookup.Lookup(1458810963);
        case Loot.CrateCategory.Gold:
            return StringLookup.Lookup(1458810958);
        case Loot.CrateCategory.Diamond:
            return StringLookup.Lookup(1458811835);
        case Loot.CrateCategory.Protonium:
            return StringLookup.Lookup(1458811817);
        default:
            return string.Empty;
        }
    }
}
