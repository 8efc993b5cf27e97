/*
 * Builds a cube-type registry from data keyed by raw uint IDs. Initialize re-keys each entry as a
 * CubeTypeID and indexes it by prefab name, then asks a service for a clone list; the answer is
 * merged in later by beginCubeMergeProcessing. For IDs already known, the merge writes service
 * stats onto the existing data. For new IDs that point at a nonzero source, it copies the source
 * cube into a new entry. IndentifyCubeType also records an item-key-to-cube-type mapping that
 * GetItemDescriptor reads. Most getters index the dictionary directly, so Initialize must run
 * first, and clone IDs resolve only once the merge has finished.
 */
using System.Text.RegularExpressions;
using System.Collections.Generic;
using Svelto.DataStructures;
using Svelto.IoC;
using Svelto.ServiceLayer;
using Svelto.Tasks;
using UnityEngine;
using Utility;

internal sealed class CubeTypeRegistry2 : CubeCatalog
{
    #region privately owned data
    /// <summary>
    /// Replaced as a whole by SetCubeTypeIds rather than edited in place, so a list fetched before
    /// the merge keeps holding only the base cubes.
    /// </summary>
    private List<CubeTypeID>               m_cubeTypeIDs;
    private Dictionary<CubeTypeID, CubeTypeData> m_cubeDataDictionary = null;
    /// <summary>
    /// Keyed by ItemKeys.ToItemKey of a cube's item descriptor. The first cube registered for a key
    /// keeps it, and later cubes with the same key are ignored.
    /// </summary>
    private Dictionary<int, CubeTypeID>          m_mapAttackTypeToID = new Dictionary<int, CubeTypeID>();
    /// <summary>
    /// Filled only in Initialize from base-cube prefab names. Clones added by the merge never
    /// appear here, so FindCubeTypeByName has to use its parsing fallback for them.
    /// </summary>
    private Dictionary<string, CubeTypeID>       m_cubeNameToTypeMappingTable;
    /// <summary>
    /// Set true only at the end of a completed merge, so it stays false while the request is
    /// pending or if it fails.
    /// </summary>
    private bool                                 m_mappingListDownloaded;
    #endregion

    #region ctor & dtor
    public CubeTypeRegistry2()
    {
        m_cubeDataDictionary = null;
        m_mappingListDownloaded = false;
    }
    #endregion

    #region public implementations
    /// <summary>
    /// GetCloneList dereferences this property, so the container must inject it before Initialize
    /// is called.
    /// </summary>
    [Inject]
    public IServiceRequestFactory RequestFactory
    { private get; set; }

    public List<CubeTypeID> GetCubeTypeIds()
    {
        return m_cubeTypeIDs;
    }

    private void SetCubeTypeIds(List<CubeTypeID> value)
    {
        m_cubeTypeIDs = value;
    }

    /// <summary>
    /// Each call replaces both dictionaries, but m_mapAttackTypeToID is never cleared and keeps
    /// entries from earlier runs.
    /// </summary>
    public void Initialize(Dictionary<uint, CubeTypeData> data)
    {
        m_cubeDataDictionary = new Dictionary<CubeTypeID, CubeTypeData>();
        m_cubeNameToTypeMappingTable = new Dictionary<string, CubeTypeID>();

        // convert the key uint into a CubeTypeID key and build the mapping table
        foreach( KeyValuePair<uint, CubeTypeData> pairIDCubeData in data )
        {
            CubeTypeID cubeTypeID = new CubeTypeID(pairIDCubeData.Key);
            m_cubeDataDictionary.Add(cubeTypeID, pairIDCubeData.Value);
            // Dictionary.Add throws ArgumentException if two cubes share a prefab name, which
            // stops initialization partway through the loop.
            m_cubeNameToTypeMappingTable.Add(pairIDCubeData.Value.prefab.name, cubeTypeID);
        }

        // The clone request is asynchronous, so the ID list captured next holds only the base
        // cubes; it is rebuilt with the clones once the merge completes.
        GetCloneList();
        SetCubeTypeIds(new List<CubeTypeID>(m_cubeDataDictionary.Keys));
    }

    /// <summary>
    /// Both callbacks are registered before Execute, and they run later when the service answers,
    /// after Initialize has returned.
    /// </summary>
    private void GetCloneList()
    {
        var serviceRequest = RequestFactory.Create<CubeTypesRequest>();
        serviceRequest.SetAnswer(new ServiceAnswer<ReadOnlyDictionary<CubeTypeID, ItemDefinition2>>(beginCubeMergeProcessing, getCubeCloneListFailure));
        serviceRequest.Execute();
    }
        private void getCubeCloneListFailure( ServiceBehaviour behaviour )
        {
            // On failure the merge never runs: clones stay absent, and base cubes get no service
            // stats, InitConnections or InitAttachablePoints.
            ErrorReporter.pdf( behaviour );
        }
        /// <summary>
        /// For a known key, Value() becomes cloneOfCube, and zero marks a base cube that receives
        /// its stats. For an unknown key, Value() names the source cube, which must already be in
        /// m_cubeDataDictionary and in cloneList, or the indexers throw. Example: key 900 with
        /// Value() 12 copies cube 12, applies 12's definition, then sets type 900 and takes
        /// visibility, tutorial flag and name from 900's own definition.
        /// </summary>
        private void beginCubeMergeProcessing(ReadOnlyDictionary<CubeTypeID, ItemDefinition2> cloneList)
        {
            foreach (KeyValuePair<CubeTypeID, ItemDefinition2> clone in cloneList)
            {
                if (m_cubeDataDictionary.ContainsKey(clone.Key))
                {
                    PersistentCubeData data = m_cubeDataDictionary[clone.Key].cubeData;
                    ItemDefinition2 cloneListValue = clone.Value;
                    data.cloneOfCube = cloneListValue.Value();
                    if (data.cloneOfCube == 0)
                    {
                        IndentifyCubeType(data, cloneListValue, clone.Key);
                        data.InitConnections();
                        data.InitAttachablePoints();
                    }
                    else
                    {
                        Console.LogWarning(StringLookup.Lookup(1458751794));
                    }
                }
                else
                {
                    ItemDefinition2 cloneListValue = clone.Value;
                    if (cloneListValue.Value() != 0)
                    {
                        CubeTypeData cloneData = m_cubeDataDictionary[new CubeTypeID(cloneListValue.Value())];
                        CubeTypeData cloneOfCube = new CubeTypeData(cloneData);
                        m_cubeDataDictionary.Add(clone.Key, cloneOfCube);
                        ItemDefinition2 clonedIndentCube = cloneList[new CubeTypeID(cloneListValue.Value())];
                        // The source's definition and key are applied first, then CloneFrom copies
                        // the source's data, and only after that do the lines below set the
                        // clone's own ID, visibility, tutorial flag and name.
                        IndentifyCubeType(cloneOfCube.cubeData, clonedIndentCube, new CubeTypeID(cloneListValue.Value()));
                        cloneOfCube.cubeData.CloneFrom(cloneData.cubeData);
                        cloneOfCube.cubeData.cubeType = clone.Key;
                        cloneOfCube.cubeData.buildModeVisibility = cloneListValue.Visibility();
                        cloneOfCube.cubeData.greyOutInTutorial = cloneListValue.IsPlaceable();
                        cloneOfCube.nameStrKey = cloneListValue.DisplayName();
                        Console.Log(string.Concat(new object[] { StringLookup.Lookup(1458751659), clone.Key.ID, StringLookup.Lookup(1458751624), cloneListValue.Value() }));
                    }
                    else
                    {
                        Console.LogWarning(StringLookup.Lookup(1458751620) + clone.Key);
                    }
                }
            }
            // Rebuilds the ID list so that it now includes the clones.
            SetCubeTypeIds(new List<CubeTypeID>(m_cubeDataDictionary.Keys));
            m_mappingListDownloaded = true;
        }

    /// <summary>
    /// Copies service-definition fields into the persistent data. The low six bits of Price() set
    /// the six notification flags, one bit each: for example, 5 (binary 101) turns on only the chat
    /// and clan flags. The description key is overwritten only when DisplayName is non-empty.
    /// </summary>
    private void IndentifyCubeType(PersistentCubeData data, ItemDefinition2 cloneListValue, CubeTypeID key)
    {
        data.isIndestructible       = cloneListValue.IsStackable();
        data.specialCubeKind        = cloneListValue.SpecialKind();

        {
            data.atks = new NotificationSettings ();
            data.atks.chatNotifications   = (cloneListValue.Price() & 1u) != 0;     // 00000001
            data.atks.friendNotifications = (cloneListValue.Price() & 2u) != 0;     // 00000010
            data.atks.clanNotifications   = (cloneListValue.Price() & 4u) != 0;     // 00000100
            data.atks.inviteNotifications = (cloneListValue.Price() & 8u) != 0;     // 00001000
            data.atks.matchNotifications  = (cloneListValue.Price() & 16u)!= 0;     // 00010000
            data.atks.soundNotifications  = (cloneListValue.Price() & 32u)!= 0;     // 00100000
        }

        if (!string.IsNullOrEmpty(cloneListValue.DisplayName()))
        {
            data.descriptionStrKey  = cloneListValue.DisplayName();
        }

        data.health             = cloneListValue.Durability();
        data.healthBoost        = cloneListValue.Mass();
        data.cpuRating          = cloneListValue.Weight();
        data.buildModeVisibility = cloneListValue.Visibility();
        data.greyOutInTutorial  = cloneListValue.IsPlaceable();
        data.protoniumCube      = cloneListValue.IsCompound();
        data.displayStats       = cloneListValue.Properties();
        data.itemDescriptor     = cloneListValue.Descriptor();

        // if an item was specified (could be none)
        if (data.itemDescriptor != null &&
            !m_mapAttackTypeToID.ContainsKey(ItemKeys.ToItemKey(data.itemDescriptor)))
        {   // map item to cube type
            m_mapAttackTypeToID.Add(ItemKeys.ToItemKey(data.itemDescriptor), key);
        }

        data.itemType           = cloneListValue.ItemType();
    }
// end of IndentifyCubeType

    public bool ContainsCubeType(CubeTypeID cubeType)
    {
        // Linear scan of the current ID snapshot comparing raw IDs. Before the merge, clone IDs
        // are reported as absent, and before Initialize the list is null, so Count throws.
        for (int i = 0; i < GetCubeTypeIds().Count; i++)
        {
            if (GetCubeTypeIds()[i].ID == cubeType.ID)
            {
                return true;
            }
        }
        return false;
    }
// end of ContainsCubeType

    public CubeTypeData GetCubeTypeData(CubeTypeID cubeType)
    {
        // This is the only lookup that returns null for an unknown ID; the other getters use the
        // indexer, which throws KeyNotFoundException.
        if (!m_cubeDataDictionary.ContainsKey(cubeType))
        {
            return null;
        }

        return m_cubeDataDictionary[cubeType];
    }
// end of GetCubeTypeData

    public void Warmup()
    {
    }

    public BuildVisibility GetBuildVisibility(CubeTypeID cubeType)
    {
        return m_cubeDataDictionary[cubeType].cubeData.buildModeVisibility;
    }

    public bool GetGreyOutInTutorial(CubeTypeID cubeType)
    {
        return m_cubeDataDictionary[cubeType].cubeData.greyOutInTutorial;
    }

    public int GetCubeHealth(uint cubeType)
    {
        CubeTypeID cubeTypeID = new CubeTypeID(cubeType);
        return m_cubeDataDictionary[cubeTypeID].cubeData.health;
    }

    public float GetHealthBoost(uint cubeType)
    {
        CubeTypeID cubeTypeID = new CubeTypeID(cubeType);
        return m_cubeDataDictionary[cubeTypeID].cubeData.healthBoost;
    }

    public uint GetCloneOfCube(CubeTypeID cubeType)
    {
        return m_cubeDataDictionary[cubeType].cubeData.cloneOfCube;
    }

    public uint GetCpuRating(CubeTypeID cubeType)
    {
        return m_cubeDataDictionary[cubeType].cubeData.cpuRating;
    }

    public bool GetCubeIndestructibleFlag (uint type)
    {
        return m_cubeDataDictionary [new CubeTypeID(type)].cubeData.isIndestructible;
    }

    public ItemDescriptor GetAttackItem(CubeTypeID cubeType)
    {
        return m_cubeDataDictionary[cubeType].cubeData.itemDescriptor;
    }

    public CubeTypeID FindCubeTypeByName(GameObject cubeSubObject)
    {
        CubeTypeID typeId;
        // Exact match on prefab names only; this finds base cubes.
        if (m_cubeNameToTypeMappingTable.TryGetValue(cubeSubObject.name, out typeId))
        {
            return typeId;
        }

        uint id = 0;                                                // fallback to parsing name of object
        // Fallback: the first regex match in the object name is parsed as a uint. The parsed ID is
        // not checked against the registry, and a failed match or parse (including values too
        // large for uint) gives INVALID.
        Match m = Regex.Match(cubeSubObject.name, StringLookup.Lookup(1458751703));
        if (m.Success &&
            uint.TryParse(m.Value, out id))
        {
            return new CubeTypeID(id);
        }

        return CubeTypeID.INVALID;
    }
// end of FindCubeTypeByName

    public ItemDescriptor GetItemDescriptor (int instanceID)
    {
        CubeTypeID cubeTypeID;
        // On a miss, TryGetValue leaves the default CubeTypeID; GetCubeTypeData then returns null if
        // that ID is unknown and the next line throws.
        m_mapAttackTypeToID.TryGetValue (instanceID, out cubeTypeID);

        // On a hit, this returns the descriptor of the cube whose item key was registered first.
        CubeTypeData cubeTypeData = GetCubeTypeData (cubeTypeID);
        return cubeTypeData.cubeData.itemDescriptor;
    }
    #endregion
}
