/*
 * Copies the keys or values of a Dictionary or Svelto ReadOnlyDictionary into a new array. Each
 * method sizes the array to the collection's count, allocates once and fills it with CopyTo from
 * index zero, so an empty collection yields an empty array.
 */
using System.Collections.Generic;
using Svelto.DataStructures;

internal static class EnumerableExtensions
{
	public static TKey[] ToArray<TKey, TValue>(this Dictionary<TKey, TValue>.KeyCollection keyCollection)
	{
		TKey[] array = new TKey[keyCollection.Count];
		keyCollection.CopyTo(array, 0);
		return array;
	}

	public static TValue[] ToArray<TKey, TValue>(this Dictionary<TKey, TValue>.ValueCollection valueCollection)
	{
		TValue[] array = new TValue[valueCollection.Count];
		valueCollection.CopyTo(array, 0);
		return array;
	}

	public static TKey[] ToArray<TKey, TValue>(this ReadOnlyDictionary<TKey, TValue>.KeyCollection keyCollection)
	{
		TKey[] array = new TKey[keyCollection.Count];
		keyCollection.CopyTo(array, 0);
		return array;
	}

	public static TValue[] ToArray<TKey, TValue>(this ReadOnlyDictionary<TKey, TValue>.ValueCollection valueCollection)
	{
		TValue[] array = new TValue[valueCollection.Count];
		valueCollection.CopyTo(array, 0);
		return array;
	}
}
