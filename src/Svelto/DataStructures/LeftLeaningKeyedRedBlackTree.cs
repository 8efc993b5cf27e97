using System.Collections.Generic;

// The framework's ordered set of keys stands in the global namespace: its caller reaches it
// without a using of Svelto.DataStructures.

/// <summary>
/// A set of keys kept in order (the comparer of the key type), with the smallest at hand.
/// </summary>
public class LeftLeaningKeyedRedBlackTree<TKey>
{
    public int Count
    {
        get { return _keys.Count; }
    }

    public TKey MinimumKey
    {
        get { return _keys.Min; }
    }

    public bool Add(TKey key)
    {
        return _keys.Add(key);
    }

    public bool Remove(TKey key)
    {
        return _keys.Remove(key);
    }

    readonly SortedSet<TKey> _keys = new SortedSet<TKey>();
}
