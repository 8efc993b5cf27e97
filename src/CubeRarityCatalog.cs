/*
 * Builds a table for each cube type holding rarity, recycle costs, a forge flag and recycle
 * availability, fed by asynchronous service requests. OnDependenciesInjected starts three
 * independent requests: cube types, the rarity chain and cube counts. The rarity chain fetches
 * rarities, then the premium multiplier, then promotion state, and only then does ApplyRarityData
 * write the table. Replies may arrive in any order, because each loader creates any missing
 * CubeInfo entries. WhenReady re-runs the rarity chain, so a premium change rescales costs before
 * its callback runs.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Battle;
using Loot;
using Svelto.DataStructures;
using Svelto.IoC;
using Svelto.ServiceLayer;

internal sealed class CubeRarityCatalog : IInitialize, ICubeValueProvider
{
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

	public void OnDependenciesInjected()
	{
		this.cubeInfos = new Dictionary<CubeTypeID, CubeRarityCatalog.CubeInfo>();
		CubeTypesRequest cubeTypesRequest = this.RequestFactory.Create<CubeTypesRequest>();
		cubeTypesRequest.SetAnswer(new ServiceAnswer<ReadOnlyDictionary<CubeTypeID, ItemDefinition2>>(new Action<ReadOnlyDictionary<CubeTypeID, ItemDefinition2>>(this.OnCubeTypesLoaded), new Action<ServiceBehaviour>(this.OnServiceError)));
		cubeTypesRequest.Execute();
		// Starts the rarity chain with no completion callback.
		this.LoadRarityData(null);
		ICubeCountRequest cubeCountRequest = this.RequestFactory.Create<ICubeCountRequest>();
		cubeCountRequest.SetAnswer(new ServiceAnswer<ReadOnlyDictionary<CubeTypeID, uint>>(new Action<ReadOnlyDictionary<CubeTypeID, uint>>(this.OnCubeLimitsLoaded), new Action<ServiceBehaviour>(this.OnServiceError)));
		cubeCountRequest.Execute();
	}

	private void LoadRarityData(Action episodeDataInitialised)
	{
		CubeRaritiesRequest raritiesRequest = this.RequestFactory.Create<CubeRaritiesRequest>();
		raritiesRequest.SetAnswer(new ServiceAnswer<ReadOnlyDictionary<uint, CubeRarityData>>(delegate(ReadOnlyDictionary<uint, CubeRarityData> data)
		{
			this.OnRaritiesLoaded(data, episodeDataInitialised);
		}, new Action<ServiceBehaviour>(this.OnServiceError)));
		raritiesRequest.Execute();
	}

	/// <summary>
	/// GetCubeInfo, GetCubeCost, GetRecycleCost and CannotForge index the dictionary directly, so
	/// an unknown ID throws KeyNotFoundException. GetCubeRarity instead falls back to Undefined.
	/// </summary>
	public CubeRecycleAvailability GetCubeInfo(CubeTypeID cubeTypeID)
	{
		return this.cubeInfos[cubeTypeID].availability;
	}

	public CubeRarity GetCubeRarity(CubeTypeID cubeTypeID)
	{
		if (this.cubeInfos.ContainsKey(cubeTypeID))
		{
			return this.cubeInfos[cubeTypeID].rarity;
		}
		return CubeRarity.Undefined;
	}

	public long GetCubeCost(CubeTypeID cubeTypeID)
	{
		return this.cubeInfos[cubeTypeID].scaledRecycleCost;
	}

	public long GetRecycleCost(CubeTypeID cubeTypeID)
	{
		return this.cubeInfos[cubeTypeID].recycleCost;
	}

	public bool CannotForge(CubeTypeID cubeTypeID)
	{
		return this.cubeInfos[cubeTypeID].cannotForge;
	}

	/// <summary>
	/// Returns 0 until the count request has answered, and for IDs missing from its reply.
	/// </summary>
	public int GetServerRecycleCost(CubeTypeID cubeTypeID)
	{
		if (this.limitsLoaded && this.cubeLimits.ContainsKey(cubeTypeID))
		{
			return (int)this.cubeLimits[cubeTypeID];
		}
		return 0;
	}

	/// <summary>
	/// True only once all three requests have answered.
	/// </summary>
	public bool IsLoaded()
	{
		bool flag = true;
		return this.raritiesLoaded && this.cubeTypesLoaded && ((this.limitsLoaded ? 1 : 0) & (flag ? 1 : 0)) != 0;
	}

	/// <summary>
	/// Re-fetches rarities, premium rate and promotion state, rebuilds the table, then invokes the
	/// action. If any request in the chain fails, the action is never called, because errors only
	/// go to OnServiceError.
	/// </summary>
	public void WhenReady(Action postInitialisationAction)
	{
		this.LoadRarityData(postInitialisationAction);
	}

	/// <summary>
	/// Multiplies in float, then rounds with Math.Round's default to-even mode. For example, 3 at
	/// rate 1.5 gives 4.5, which rounds to 4, while 5 at 1.5 gives 7.5, which rounds to 8.
	/// </summary>
	private long ApplyRate(long value, float recycleFactor)
	{
		return Convert.ToInt64(Math.Round((double)(value * recycleFactor)));
	}

	private void OnRaritiesLoaded(ReadOnlyDictionary<uint, CubeRarityData> cubeRarityTypeData, Action episodeDataInitialised)
	{
		this.RequestFactory.Create<IPremiumMultiplierRequest>().SetAnswer(new ServiceAnswer<float>(delegate(float recycleRate)
		{
			this.OnPremiumRateLoaded(cubeRarityTypeData, recycleRate, episodeDataInitialised);
		}, new Action<ServiceBehaviour>(this.OnServiceError))).Execute();
	}

	private void OnPremiumRateLoaded(ReadOnlyDictionary<uint, CubeRarityData> cubeRarityTypeData, float premiumRate, Action episodeDataInitialised)
	{
		RefreshRequest refreshRequest = this.RequestFactory.Create<RefreshRequest>();
		refreshRequest.SetAnswer(new ServiceAnswer<CooldownState>(delegate(CooldownState promotions)
		{
			this.OnPromotionsLoaded(cubeRarityTypeData, premiumRate, promotions, episodeDataInitialised);
		}, new Action<ServiceBehaviour>(this.OnServiceError)));
		refreshRequest.Execute();
	}

	private void OnPromotionsLoaded(ReadOnlyDictionary<uint, CubeRarityData> cubeRarityTypeData, float premiumRate, CooldownState promotions, Action episodeDataInitialised)
	{
		this.ApplyRarityData(cubeRarityTypeData, premiumRate, promotions.IsActive(), episodeDataInitialised);
	}

	/// <summary>
	/// Overwrites every ID present in the rarity data on each run. recycleCost keeps the raw value.
	/// scaledRecycleCost applies premiumRate only while promotions are active: raw 100 at rate 1.5
	/// becomes 150 under premium and stays 100 otherwise.
	/// </summary>
	private void ApplyRarityData(ReadOnlyDictionary<uint, CubeRarityData> cubeRarityTypeData, float premiumRate, bool isPremium, Action episodeDataInitialised)
	{
		this.raritiesLoaded = true;
		Utility.Console.Log("AttributeDataCubeTypesProvider:OnCubeRarityTypeCached:");
		foreach (KeyValuePair<uint, CubeRarityData> keyValuePair in cubeRarityTypeData)
		{
			CubeTypeID key = new CubeTypeID(keyValuePair.Key);
			CubeRarityCatalog.CubeInfo cubeInfo;
			if (!this.cubeInfos.TryGetValue(key, out cubeInfo))
			{
				cubeInfo = new CubeRarityCatalog.CubeInfo();
				this.cubeInfos[key] = cubeInfo;
			}
			uint value = keyValuePair.Value.recycleCost;
			int forgeCost = keyValuePair.Value.forgeCost;
			bool canBeRecycled = keyValuePair.Value.canBeRecycled;
			cubeInfo.recycleCost = (long)((ulong)value);
			long value2;
			if (isPremium)
			{
				value2 = this.ApplyRate((long)((ulong)value), premiumRate);
			}
			else
			{
				value2 = (long)((ulong)value);
			}
			cubeInfo.scaledRecycleCost = value2;
			cubeInfo.rarity = keyValuePair.Value.rarity;
			// A forgeCost of -1 marks the cube as not forgeable, and that replaces the
			// availability chosen just below with pid.
			cubeInfo.cannotForge = (forgeCost == -1);
			int num;
			if (!canBeRecycled)
			{
				num = 1;
			}
			else
			{
				num = 0;
			}
			cubeInfo.availability = (CubeRecycleAvailability)num;
			if (cubeInfo.cannotForge)
			{
				cubeInfo.availability = CubeRecycleAvailability.pid;
			}
		}
		if (episodeDataInitialised != null)
		{
			episodeDataInitialised();
		}
	}

	/// <summary>
	/// Only makes sure an entry exists for each type. Those entries keep the CubeInfo defaults
	/// until rarity data arrives.
	/// </summary>
	private void OnCubeTypesLoaded(ReadOnlyDictionary<CubeTypeID, ItemDefinition2> cubeTypeData)
	{
		this.cubeTypesLoaded = true;
		Utility.Console.Log("AttributeDataCubeTypesProvider:OnCubeTypesCached:");
		foreach (KeyValuePair<CubeTypeID, ItemDefinition2> keyValuePair in cubeTypeData)
		{
			CubeTypeID key = keyValuePair.Key;
			CubeRarityCatalog.CubeInfo cubeInfo;
			if (!this.cubeInfos.TryGetValue(key, out cubeInfo))
			{
				cubeInfo = new CubeRarityCatalog.CubeInfo();
				this.cubeInfos[key] = cubeInfo;
			}
		}
	}

	private void OnCubeLimitsLoaded(ReadOnlyDictionary<CubeTypeID, uint> cubeTypeLimits)
	{
		this.limitsLoaded = true;
		Utility.Console.Log("AttributeDataCubeTypesProvider:OnCubeTypeLimitsReceived:");
		this.cubeLimits = cubeTypeLimits;
	}

	private void OnServiceError(ServiceBehaviour serviceAction)
	{
		ErrorReporter.pdf(serviceAction);
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private IServiceRequestFactory requestFactory;

	private Dictionary<CubeTypeID, CubeRarityCatalog.CubeInfo> cubeInfos;

	private bool cubeTypesLoaded;

	private bool raritiesLoaded;

	private bool limitsLoaded;

	private ReadOnlyDictionary<CubeTypeID, uint> cubeLimits;

	internal sealed class CubeInfo
	{
		/// <summary>
		/// The defaults describe a type with no rarity data yet: scaledRecycleCost -1, rarity
		/// Undefined and availability pid.
		/// </summary>
		public CubeRecycleAvailability availability = CubeRecycleAvailability.pid;

		public long scaledRecycleCost = -1L;

		public long recycleCost;

		public bool cannotForge;

		public CubeRarity rarity = CubeRarity.Undefined;
	}
}
