/*
 * Registry of PlayerRecord entries keyed by name. It loads once its dependencies are injected, by
 * running a PlayerListRequest whose answer goes to LoadEntries. Besides filling the base registry,
 * LoadEntries reads the current user's record to set userId and userRank. Name lookups go through
 * GetOrThrow, and GetUniqueRanks collects the distinct Amount values across all records.
 */
using System.Collections.Generic;
using System.Diagnostics;
using Authentication;
using Svelto.DataStructures;
using Svelto.IoC;
using Svelto.ServiceLayer;

internal class UserStatsProvider : KeyedRegistryBase, IInitialize
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private ServiceRelationRegistry requestFactory;

	/// <summary>
	/// userRank and userId stay 0 until LoadEntries runs.
	/// </summary>
	private int userRank;

	private uint userId;

	public UserStatsProvider()
	{
	}

	[InjectAttribute]
	public ServiceRelationRegistry RequestFactory
	{
		protected get
		{
			return this.requestFactory;
		}
		set
		{
			this.requestFactory = value;
		}
	}

	public uint GetUserId()
	{
		return this.userId;
	}

	public int GetUserRank()
	{
		return this.userRank;
	}

	public virtual void OnDependenciesInjected()
	{
		((IServiceRequestFactory)this.RequestFactory).Create<PlayerListRequest>().SetAnswer(new ServiceAnswer<ReadOnlyDictionary<string, PlayerRecord>>(this.LoadEntries)).Execute();
	}

	public string GetUserName(string name)
	{
		return this.GetOrThrow(name).Description;
	}

	public int GetUserScore(string name)
	{
		return this.GetOrThrow(name).Level;
	}

	public HashSet<int> GetUniqueRanks()
	{
		HashSet<int> hashSet = new HashSet<int>();
		foreach (PlayerRecord record in this.Registry.Values)
		{
			// The Contains check only skips values that HashSet.Add would already ignore.
			if (!hashSet.Contains(record.Amount))
			{
				hashSet.Add(record.Amount);
			}
		}
		return hashSet;
	}

	protected override void LoadEntries(ReadOnlyDictionary<string, PlayerRecord> readOnlyDictionary)
	{
		base.LoadEntries(readOnlyDictionary);
		// The current username must be a key in the answer; the base registry is already filled
		// before this lookup.
		PlayerRecord record = readOnlyDictionary[User.Instance().Username];
		// userId comes from the record's Amount, the same field GetUniqueRanks collects. The cast
		// from int to uint wraps a negative Amount to a large value.
		this.userId = (uint)record.Amount;
		this.userRank = record.GetState();
	}

	internal bool HasRank(string name)
	{
		// A state of 255 means no rank here; any other value, including 0, counts as having one.
		return this.GetOrThrow(name).GetState() != 255;
	}
}
