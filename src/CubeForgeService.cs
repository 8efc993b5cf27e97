/// <summary>
/// Tracks, per cube type, the forge cost, the rarity and whether the cube can be forged, merging
/// two service loads into one dictionary. Cube types are requested at injection time and answered
/// by callback. Rarities are fetched only when a caller runs GetCubeEnumerator, after the league
/// score arrives. Either load creates missing entries, so the two can land in either order, but
/// forge state is computed only when rarities are applied.
/// </summary>
internal sealed class CubeForgeService : Svelto.IoC.IInitialize, ICubeForgeService {
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private Svelto.ServiceLayer.IServiceRequestFactory serviceRequestFactory;

    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private LoadingScreenController cubeLoadCoordinator;
    private bool cubeTypesLoaded;
    private System.Collections.Generic.Dictionary<CubeTypeID, CubeForgeService.CubeInfo> cubeInfos;
    /// <summary>
    /// Rank and progress come from the score entry's GetKills and GetDeaths, and hasRankData comes
    /// from GetIsAlive. Only MeetsRankRequirement reads them.
    /// </summary>
    private uint playerRank;
    private uint playerRankProgress;
    private bool hasRankData;
    private bool raritiesLoaded;

    [Svelto.IoC.InjectAttribute]
    internal Svelto.ServiceLayer.IServiceRequestFactory ServiceRequestFactory {
        private get {
            return serviceRequestFactory;
        }
        set {
            serviceRequestFactory = value;
        }
    }

    [Svelto.IoC.InjectAttribute]
    internal LoadingScreenController CubeLoadCoordinator {
        private get {
            return cubeLoadCoordinator;
        }
        set {
            cubeLoadCoordinator = value;
        }
    }

    [System.Runtime.CompilerServices.SpecialName]
    public bool HasCubes() {
        return raritiesLoaded && cubeTypesLoaded;
    }

    /// <summary>
    /// The league score must arrive before rarities are loaded, because league-badge forge state is
    /// decided from the rank while rarities are applied. If the league request fails, rarities are
    /// never loaded and HasCubes stays false.
    /// </summary>
    public System.Collections.IEnumerator GetCubeEnumerator() {
        LeagueRequest leagueRequest = ServiceRequestFactory.Create<LeagueRequest>();
        TaskService<ScoreEntry> leagueTask = new TaskService<ScoreEntry>(leagueRequest);
        leagueRequest.Refresh();
        // The loading screen is shown before the wait and hidden at the end whether or not either
        // request succeeded. TaskWaitSequence also receives show and hide callbacks for the
        // duration of the wait.
        CubeLoadCoordinator.Show(StringLookup.Lookup(1458710679), false);
        yield return new TaskWaitSequence(leagueTask, () => CubeLoadCoordinator.Show(StringLookup.Lookup(1458710679), false), () => CubeLoadCoordinator.Hide(StringLookup.Lookup(1458710679))).GetEnumerator();
        if (leagueTask.succeeded) {
            yield return LoadRarities(leagueTask.result);
        }
        CubeLoadCoordinator.Hide(StringLookup.Lookup(1458710679));
    }

    public CubeForgeState GetCubeDefinition(CubeTypeID cubeType) {
        // Throws KeyNotFoundException for a cube type that neither load has seen. GetCubeRarity below
        // checks the key first.
        return cubeInfos[cubeType].ForgeState;
    }

    /// <summary>
    /// A type known only from the type load returns the default cost of -1.
    /// </summary>
    public long GetCubePrice(CubeTypeID cubeType) {
        return cubeInfos[cubeType].ForgeCost;
    }

    public Loot.CubeRarity GetCubeRarity(CubeTypeID cubeType) {
        if (cubeInfos.ContainsKey(cubeType)) {
            return cubeInfos[cubeType].Rarity;
        }
        return Loot.CubeRarity.Undefined;
    }

    void Svelto.IoC.IInitialize.OnDependenciesInjected() {
        // The getters above rely on injection having run, because the dictionary is created only
        // here.
        cubeInfos = new System.Collections.Generic.Dictionary<CubeTypeID, CubeForgeService.CubeInfo>();
        CubeTypesRequest request = ServiceRequestFactory.Create<CubeTypesRequest>();
        ((Svelto.ServiceLayer.IAnswerOnComplete<Svelto.DataStructures.ReadOnlyDictionary<CubeTypeID, ItemDefinition2>>)request).SetAnswer(new Svelto.ServiceLayer.ServiceAnswer<Svelto.DataStructures.ReadOnlyDictionary<CubeTypeID, ItemDefinition2>>(OnCubeTypesLoaded));
        ((Svelto.ServiceLayer.IServiceRequest)request).Execute();
    }

    private System.Collections.IEnumerator LoadRarities(ScoreEntry scoreEntry) {
        // Rank data is stored before the rarity request, so it stays set even if that request
        // fails.
        hasRankData = scoreEntry.GetIsAlive();
        playerRank = scoreEntry.GetKills();
        playerRankProgress = scoreEntry.GetDeaths();
        CubeRaritiesRequest raritiesRequest = ServiceRequestFactory.Create<CubeRaritiesRequest>();
        TaskService<Svelto.DataStructures.ReadOnlyDictionary<uint, CubeRarityData>> raritiesTask = new TaskService<Svelto.DataStructures.ReadOnlyDictionary<uint, CubeRarityData>>(raritiesRequest);
        yield return new TaskWaitSequence(raritiesTask, () => CubeLoadCoordinator.Show(StringLookup.Lookup(1458710679), false), () => CubeLoadCoordinator.Hide(StringLookup.Lookup(1458710679))).GetEnumerator();
        // Rarities are applied only when the request succeeded and its result reports
        // isInitialized.
        if (raritiesTask.succeeded && raritiesTask.result.isInitialized) {
            OnRaritiesLoaded(raritiesTask.result);
        }
    }

    private void OnRaritiesLoaded(Svelto.DataStructures.ReadOnlyDictionary<uint, CubeRarityData> rarities) {
        // This flag is set before the loop, so an empty rarity table still counts as loaded for
        // HasCubes.
        raritiesLoaded = true;
        foreach (System.Collections.Generic.KeyValuePair<uint, CubeRarityData> pair in rarities) {
            CubeTypeID cubeTypeID = new CubeTypeID(pair.Key);
            CubeForgeService.CubeInfo obj;
            if (cubeInfos.TryGetValue(cubeTypeID, out obj) == false) {
                obj = new CubeForgeService.CubeInfo();
                cubeInfos[cubeTypeID] = obj;
            }
            obj.ForgeCost = pair.Value.forgeCost;
            obj.Rarity = pair.Value.rarity;
            // The four branches below are mutually exclusive. A cube ends up Obtainable only when
            // canBeForged is true and it is either in a crate, not a league badge, or a badge
            // whose rank requirement is met.
            obj.ForgeState = CubeForgeState.NotObtainable;
            if (pair.Value.inCrate && pair.Value.canBeForged) {
                obj.ForgeState = CubeForgeState.Obtainable;
            }
            if (pair.Value.inCrate && !pair.Value.canBeForged) {
                obj.ForgeState = CubeForgeState.NotObtainable;
            }
            if (!pair.Value.inCrate && pair.Value.canBeForged) {
                // The badge flag and rank requirement come from the type load. If that load has
                // not reached this cube yet, the defaults make it a plain forgeable cube, and a
                // later type load does not recompute ForgeState.
                if (obj.isLeagueBadge) {
                    if (MeetsRankRequirement(obj.rankRequirement)) {
                        obj.ForgeState = CubeForgeState.Obtainable;
                    } else {
                        obj.ForgeState = CubeForgeState.NotObtainable;
                    }
                } else {
                    obj.ForgeState = CubeForgeState.Obtainable;
                }
            }
            if (!pair.Value.inCrate && !pair.Value.canBeForged) {
                obj.ForgeState = CubeForgeState.NotObtainable;
            }
        }
    }

    private bool MeetsRankRequirement(int requiredRank) {
        if (hasRankData) {
            // The uint and int are compared as long, so a negative requirement is always met.
            // Example: rank 3 against a requirement of 5 fails.
            if (playerRank >= requiredRank) {
                return true;
            }
            // Rank 4 with progress 5 meets a requirement of 5, but rank 4 with progress 4 does
            // not. Without rank data, every check fails.
            if (playerRank == 4u && requiredRank == 5 && playerRankProgress == 5u) {
                return true;
            }
        }
        return false;
    }

    private void OnCubeTypesLoaded(Svelto.DataStructures.ReadOnlyDictionary<CubeTypeID, ItemDefinition2> cubeTypes) {
        cubeTypesLoaded = true;
        foreach (System.Collections.Generic.KeyValuePair<CubeTypeID, ItemDefinition2> pair in cubeTypes) {
            CubeTypeID key = pair.Key;
            CubeForgeService.CubeInfo obj;
            if (cubeInfos.TryGetValue(key, out obj) == false) {
                obj = new CubeForgeService.CubeInfo();
                cubeInfos[key] = obj;
            }
            // Only the badge flag and rank requirement are set here, from SpecialKind and Slots;
            // cost, rarity and forge state keep their current values.
            obj.isLeagueBadge = pair.Value.SpecialKind() == SpecialCubesKind.LeagueBadge;
            obj.rankRequirement = pair.Value.Slots();
        }
    }

    internal sealed class CubeInfo {
        public long ForgeCost;
        public Loot.CubeRarity Rarity;
        public CubeForgeState ForgeState;
        public bool isLeagueBadge;
        public int rankRequirement;

        /// <summary>
        /// These are the defaults for a cube that only one load has seen.
        /// </summary>
        public CubeInfo() {
            ForgeState = CubeForgeState.NotObtainable;
            ForgeCost = -1L;
            Rarity = Loot.CubeRarity.Undefined;
            isLeagueBadge = false;
            rankRequirement = 0;
        }
    }
}
