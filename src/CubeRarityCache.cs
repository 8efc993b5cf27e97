/// <summary>
/// Merges block types and rarities from two independent service requests into one lookup.
/// </summary>
internal sealed class CubeRarityCache : Svelto.IoC.IInitialize, ICubeLootTable
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private Svelto.ServiceLayer.IServiceRequestFactory requestFactory;
	private System.Collections.Generic.Dictionary<CubeTypeID, CubeRarityCache.CubeRarityEntry> entries;
	private bool cubeTypesLoaded;
	private bool raritiesLoaded;
	[Svelto.IoC.Inject]
	internal Svelto.ServiceLayer.IServiceRequestFactory RequestFactory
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
	/// <summary>
	/// True only after both requests have answered, in either order.
	/// </summary>
	public bool HasLootChance()
	{
		bool b = true;
		return this.raritiesLoaded && this.cubeTypesLoaded == b;
	}
	void Svelto.IoC.IInitialize.OnDependenciesInjected()
	{
		this.entries = new System.Collections.Generic.Dictionary<CubeTypeID, CubeRarityCache.CubeRarityEntry>();
		CubeTypesRequest cubeTypesRequest = this.RequestFactory.Create<CubeTypesRequest>();
		cubeTypesRequest.SetAnswer(new Svelto.ServiceLayer.ServiceAnswer<Svelto.DataStructures.ReadOnlyDictionary<CubeTypeID, ItemDefinition2>>(new System.Action<Svelto.DataStructures.ReadOnlyDictionary<CubeTypeID, ItemDefinition2>>(this.OnCubeTypesLoaded), delegate(Svelto.ServiceLayer.ServiceBehaviour behaviour)
		{
			// Only the block-types request has an error handler. If the rarities request fails,
			// raritiesLoaded stays false.
			ErrorReporter.pdf(behaviour);
		}));
		cubeTypesRequest.Execute();
		CubeRaritiesRequest cubeRaritiesRequest = this.RequestFactory.Create<CubeRaritiesRequest>();
		cubeRaritiesRequest.SetAnswer(new Svelto.ServiceLayer.ServiceAnswer<Svelto.DataStructures.ReadOnlyDictionary<uint, CubeRarityData>>(new System.Action<Svelto.DataStructures.ReadOnlyDictionary<uint, CubeRarityData>>(this.OnRaritiesLoaded)));
		cubeRaritiesRequest.Execute();
	}
	public Loot.CubeRarity GetCubeRarity(CubeTypeID cubeType)
	{
		if (this.entries.ContainsKey(cubeType))
		{
			// A type that appears in the types list but not in the rarities keeps the Undefined
			// rarity.
			return this.entries[cubeType].rarity;
		}
		// Unknown types, or any lookup before loading, also give Undefined.
		return Loot.CubeRarity.Undefined;
	}
	private void OnRaritiesLoaded(Svelto.DataStructures.ReadOnlyDictionary<uint, CubeRarityData> rarities)
	{
		this.raritiesLoaded = true;
		foreach (System.Collections.Generic.KeyValuePair<uint, CubeRarityData> current in rarities)
		{
			CubeTypeID key = new CubeTypeID(current.Key);
			CubeRarityCache.CubeRarityEntry entry;
			if (!this.entries.TryGetValue(key, out entry))
			{
				// Either callback may run first, so both create missing entries. Rarity is written
				// only here.
				entry = new CubeRarityCache.CubeRarityEntry();
				this.entries[key] = entry;
			}
			entry.rarity = current.Value.rarity;
		}
	}
	private void OnCubeTypesLoaded(Svelto.DataStructures.ReadOnlyDictionary<CubeTypeID, ItemDefinition2> cubeTypes)
	{
		this.cubeTypesLoaded = true;
		foreach (System.Collections.Generic.KeyValuePair<CubeTypeID, ItemDefinition2> current in cubeTypes)
		{
			CubeTypeID key = current.Key;
			CubeRarityCache.CubeRarityEntry entry;
			// An entry that already exists is left alone, so a rarity that arrived first is not
			// reset.
			if (!this.entries.TryGetValue(key, out entry))
			{
				entry = new CubeRarityCache.CubeRarityEntry();
				this.entries[key] = entry;
			}
		}
	}
	internal sealed class CubeRarityEntry
	{
		public Loot.CubeRarity rarity;
		public CubeRarityEntry()
		{
			this.rarity = Loot.CubeRarity.Undefined;
		}
	}
}
