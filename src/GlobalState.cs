/// <summary>
/// Process-wide static slots shared by the rest of the program. Only PendingIds, EntityById and the
/// two buffer indexers are created up front, and LastTimestamp starts at 0. Every other reference
/// field starts null and every nullable field starts without a value, so readers must check before
/// use.
/// </summary>
internal static class GlobalState {
    internal static CurveData Session;
    internal static uint[] ItemIds = null;
    /// <summary>
    /// PendingIds and EntityById exist from type initialization, so they can take entries without a
    /// null check, unlike most of the collections here.
    /// </summary>
    internal static Svelto.DataStructures.FasterList<int> PendingIds = new Svelto.DataStructures.FasterList<int>();
    internal static System.Collections.Generic.Dictionary<uint, ControlSettingsHolder> EntityById = new System.Collections.Generic.Dictionary<uint, ControlSettingsHolder>();
    /// <summary>
    /// The send and receive sides use separate indexer instances, each built with 20, so entries on
    /// one side do not affect the other.
    /// </summary>
    internal static Svelto.DataStructures.CircularBufferIndexer<int, byte[]> SendBuffers = new Svelto.DataStructures.CircularBufferIndexer<int, byte[]>(20);
    internal static Svelto.DataStructures.CircularBufferIndexer<int, byte[]> ReceiveBuffers = new Svelto.DataStructures.CircularBufferIndexer<int, byte[]>(20);
    internal static byte[] ScratchBytes = null;
    internal static long LastTimestamp = 0L;
    internal static System.Collections.Generic.Dictionary<CubeTypeID, ItemDefinition2> CubeHandlers = null;
    internal static System.Collections.Generic.Dictionary<uint, PageInfo> NodeLookup = null;
    /// <summary>
    /// Each nullable field reports HasValue as false until it is set. Reading Value before that
    /// throws InvalidOperationException, so callers should use HasValue or GetValueOrDefault.
    /// </summary>
    internal static System.Nullable<uint> PendingUserId = default(System.Nullable<uint>);
    internal static System.Nullable<float> ReconnectDelay = default(System.Nullable<float>);
    /// <summary>
    /// IdRemap and IdAliases are separate uint-to-uint maps. Both stay null until assigned, so
    /// every lookup must check for null first.
    /// </summary>
    internal static System.Collections.Generic.Dictionary<uint, uint> IdRemap = null;
    internal static QueryFilter Network = null;
    internal static System.Nullable<FlagPair> ActiveState = default(System.Nullable<FlagPair>);
    internal static System.Collections.Generic.Dictionary<uint, uint> IdAliases = null;
    internal static System.Collections.Generic.Dictionary<string, ExitGames.Client.Photon.Hashtable> RoomProperties = null;
    internal static IntArrayHolder Lobby = null;
    internal static System.Nullable<bool> IsConnecting = default(System.Nullable<bool>);
    internal static System.Nullable<uint> SelectedSlot = default(System.Nullable<uint>);
    internal static System.Nullable<uint> SelectedCharacter = default(System.Nullable<uint>);
    internal static System.Nullable<ClanFlags> PendingRegion = default(System.Nullable<ClanFlags>);
    internal static System.Collections.Generic.HashSet<string> BlockedNames = null;
    internal static TimingData ChatService = null;
    internal static PlayerStats SaveGame = null;
    internal static ColorTable Profile = null;
    internal static AutoRegenHealthSettingsData AutoRegenSettings = null;
    internal static System.Collections.Generic.Dictionary<int, WeaponStatsData> WeaponStats = null;
    internal static ProfileData2 Economy = null;
    internal static System.Collections.Generic.Dictionary<uint, CubeRarityData> CubeRarities = null;
    /// <summary>
    /// cubeCounts and PendingCubeCounts are separate maps keyed by cube type. Both start null and
    /// are assigned independently.
    /// </summary>
    internal static System.Collections.Generic.Dictionary<CubeTypeID, uint> cubeCounts = null;
    internal static System.Collections.Generic.Dictionary<CubeTypeID, uint> PendingCubeCounts = null;
    internal static System.Collections.Generic.List<CrateDefinition> PendingOffers = null;
    internal static System.Nullable<uint> RequestedSlot = default(System.Nullable<uint>);
    internal static System.Nullable<uint> LastOrderId = default(System.Nullable<uint>);
    internal static System.Nullable<uint> LastPurchaseId = default(System.Nullable<uint>);
    internal static System.Nullable<bool> IsSyncing = default(System.Nullable<bool>);
    internal static FlagCountMessage FlagCounts = null;
    internal static StatsSnapshot LastStats = null;
    internal static System.Collections.Generic.List<int> CachedIdList = null;
    internal static string[] CachedNames = null;
    internal static System.Nullable<int> PendingIndex = default(System.Nullable<int>);
    internal static ValidationResult Telemetry = null;
}
