using System;
using System.Collections.Generic;

/// <summary>
/// Reusable objects kept in pools, each under a name (a prefab's name, most often) or a number:
/// Use takes one out of its pool, or has the factory make one when the pool is empty, and Recycle
/// gives it back.
/// </summary>
public class ObjectPool<T> where T : class
{
	private readonly Dictionary<string, Stack<T>> namedPools = new Dictionary<string, Stack<T>>();

	private readonly Dictionary<int, Stack<T>> numberedPools = new Dictionary<int, Stack<T>>();

	public void Preallocate(string poolName, int count, Func<T> factory)
	{
		Fill(GetPool(namedPools, poolName), count, factory);
	}

	public void Preallocate(int poolId, int count, Func<T> factory)
	{
		Fill(GetPool(numberedPools, poolId), count, factory);
	}

	public T Use(string poolName, Func<T> factory)
	{
		return Take(GetPool(namedPools, poolName), factory);
	}

	public T Use(int poolId, Func<T> factory)
	{
		return Take(GetPool(numberedPools, poolId), factory);
	}

	public virtual void Recycle(T item, string poolName)
	{
		GetPool(namedPools, poolName).Push(item);
	}

	public virtual void Recycle(T item, int poolId)
	{
		GetPool(numberedPools, poolId).Push(item);
	}

	private static Stack<T> GetPool<K>(Dictionary<K, Stack<T>> pools, K key)
	{
		Stack<T> pool;
		if (!pools.TryGetValue(key, out pool))
		{
			pool = new Stack<T>();
			pools[key] = pool;
		}
		return pool;
	}

	private static void Fill(Stack<T> pool, int count, Func<T> factory)
	{
		for (int i = 0; i < count; i++)
		{
			pool.Push(factory());
		}
	}

	private static T Take(Stack<T> pool, Func<T> factory)
	{
		return pool.Count > 0 ? pool.Pop() : factory();
	}
}
