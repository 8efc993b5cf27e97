/*
 * Maps integer indices to EntityRecord values in a Dictionary, with lookups and removals that
 * tolerate absent keys.
 */
using System.Collections.Generic;

internal class EntityMap
{
    private Dictionary<int, EntityRecord> _resultDict = new Dictionary<int, EntityRecord>();

    public EntityMap() { }

    public bool ContainsEntity(int index)
    {
        return _resultDict.ContainsKey(index);
    }
    
    /// <summary>
    /// Adds a record for a new index or overwrites the record already stored there.
    /// </summary>
    public void SetEntity(int index, EntityRecord result)
    {
        if (!_resultDict.ContainsKey(index))
            _resultDict.Add( index, result );
        else
            _resultDict[index] = result;
    }

    public void RemoveEntity(int index)
    {
        if (_resultDict.ContainsKey( index ))
            _resultDict.Remove( index );
    }

    /// <summary>
    /// Returns null for an index with no entry, so callers must check the result.
    /// </summary>
    public EntityRecord GetEntity(int index)
    {
        if (_resultDict.ContainsKey( index ))
            return _resultDict[index];
        return null;
    }
}
