/*
 * Base engine that queues lookup tables and hands each table's per-entity cube-type counts to a
 * subclass through ProcessBatch once the table's deadline passes. Schedule stamps a table with a
 * deadline on the engine's running clock and appends it. Tick advances that clock and processes at
 * most the front table per call. When the subscribed observer fires, OnObserved flushes the whole
 * queue at once. A scale of -1 marks a table as out of the queue, whether it was processed or
 * cancelled.
 */
using System.Collections.Generic;
using Svelto.DataStructures;
using Svelto.ECS;
using Svelto.IoC;
using Svelto.Observer;

internal abstract class DelayedEventEngine : MultiNodesEngine
{
	protected DelayedEventEngine()
	{
		this.Tables = new Dictionary<int, LookupTable>();
		this.Queue = new LinkedList<LookupTable>();
	}

	[Inject]
	public IntObservable5 Ticker
	{
		private get
		{
			return this.ticker;
		}
		set
		{
			this.ticker = value;
		}
	}

	protected abstract void ProcessBatch(Dictionary<int, Dictionary<uint, uint>> cubesByEntity);

	public void Tick(float deltaTime)
	{
		this.elapsed += deltaTime;
		// Only the front table is checked, which is enough because every deadline is the clock
		// plus the same five seconds, so deadlines rise in queue order.
		if (this.Queue.Count > 0 && this.elapsed >= this.Queue.First.Value.GetScale())
		{
			Dictionary<int, Dictionary<uint, uint>> lassoedCubesEvent = this.Queue.First.Value.GetTable();
			this.ProcessBatch(lassoedCubesEvent);
			this.RemoveFirst();
		}
	}

	protected void Subscribe()
	{
		// Subscribe must run before Unsubscribe, because Unsubscribe dereferences observer.
		this.observer = new SpeedTierObserver(this.Ticker);
		this.observer.AddAction(new ObserverAction<int>(this.OnObserved));
	}

	protected void Unsubscribe()
	{
		this.observer.RemoveAction(new ObserverAction<int>(this.OnObserved));
		this.observer = null;
	}

	protected void OnObserved(ref int value)
	{
		// The count is captured first because RemoveFirst shrinks the queue on each pass.
		int count = this.Queue.Count;
		for (int i = 0; i < count; i++)
		{
			Dictionary<int, Dictionary<uint, uint>> lassoedCubesEvent = this.Queue.First.Value.GetTable();
			this.ProcessBatch(lassoedCubesEvent);
			this.RemoveFirst();
		}
	}

	/// <summary>
	/// Adds one to counts[entityId][cube type ID] for each cube. An empty list leaves counts
	/// untouched and creates no entry for the entity.
	/// </summary>
	protected void CountCubeTypes(int entityId, FasterList<CubeEntity> cubes, Dictionary<int, Dictionary<uint, uint>> counts)
	{
		for (int i = 0; i < cubes.Count; i++)
		{
			CubeEntity cube = cubes[i];
			Dictionary<uint, uint> dictionary = null;
			if (!counts.TryGetValue(entityId, out dictionary))
			{
				dictionary = new Dictionary<uint, uint>();
				counts.Add(entityId, dictionary);
			}
			uint id = cube.GetCubeData().cubeType.ID;
			if (!dictionary.ContainsKey(id))
			{
				dictionary.Add(id, 0u);
			}
			dictionary[id]++;
		}
	}

	protected void Cancel(LookupTable table)
	{
		// Sets the same -1 marker that RemoveFirst sets. LinkedList.Remove returns false and
		// changes nothing when the table is not queued.
		table.SetScale(-1f);
		this.Queue.Remove(table);
	}

	private void RemoveFirst()
	{
		this.Queue.First.Value.SetScale(-1f);
		this.Queue.RemoveFirst();
	}

	protected void Schedule(LookupTable table)
	{
		// For example, a table scheduled at elapsed 12.3 becomes due on the first Tick where
		// elapsed reaches 17.3.
		table.SetScale(this.elapsed + 5f);
		this.Queue.AddLast(table);
	}

	private IntObservable5 ticker;

	protected Dictionary<int, LookupTable> Tables;

	protected LinkedList<LookupTable> Queue;

	private float elapsed;

	private SpeedTierObserver observer;
}
