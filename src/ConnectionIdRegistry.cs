/// <summary>
/// Gives each registered object a sequential integer id and keeps the mapping in both directions,
/// plus a list of live ids, so callers can go from object to id, from id to object, or list all
/// ids. Ids start at 0 and are not reused after Unregister. Looking up an unknown object gives -1,
/// and an unknown id gives the type's default, instead of throwing.
/// </summary>
internal sealed class ConnectionIdRegistry {
    /// <summary>
    /// The next id to hand out, which only ever grows. Example: register A (0), register B (1),
    /// unregister A, then register C, which gets 2 and leaves ids [1, 2].
    /// </summary>
    private int _nextId;
    private System.Collections.Generic.Dictionary<object, int> _objectToId = new System.Collections.Generic.Dictionary<object, int>();
    private System.Collections.Generic.Dictionary<int, object> _idToObject = new System.Collections.Generic.Dictionary<int, object>();
    /// <summary>
    /// Live ids in registration order, kept in step with both dictionaries.
    /// </summary>
    private System.Collections.Generic.List<int> _ids = new System.Collections.Generic.List<int>();
    public void Register<T>(T item) {
        if (_objectToId.ContainsKey(item)) {
            Logger.LogError(StringLookup.Lookup(1458728259), string.Empty, (string)null, (System.Collections.Generic.Dictionary<string, string>)null);
        } else {
            _objectToId.Add(item, _nextId);
            _idToObject.Add(_nextId, item);
            _ids.Add(_nextId);
            _nextId++;
        }
        // This also runs for duplicates. It reads connectionId through an as-cast to
        // NetworkConnection, so item must be a NetworkConnection.
        Utility.Console.Log(string.Concat(new object[]{StringLookup.Lookup(1458728088), item.GetHashCode(), StringLookup.Lookup(1458728066), _nextId - 1, StringLookup.Lookup(1458728180), ((object)item as UnityEngine.Networking.NetworkConnection).connectionId}));
    }
    public void Unregister<T>(T item) {
        if (!_objectToId.ContainsKey(item)) {
            Logger.LogError(StringLookup.Lookup(1458728165), string.Empty, (string)null, (System.Collections.Generic.Dictionary<string, string>)null);
        } else {
            // The id leaves all three collections so the mappings stay consistent with each other.
            int id = _objectToId[item];
            _objectToId.Remove(item);
            _idToObject.Remove(id);
            _ids.Remove(id);
        }
    }
    public int GetId<T>(T item) {
        if (_objectToId.ContainsKey(item)) {
            return _objectToId[item];
        }
        return -1;
    }
    /// <summary>
    /// A read-only wrapper over the live list, so later Register and Unregister calls show through
    /// it.
    /// </summary>
    public System.Collections.ObjectModel.ReadOnlyCollection<int> GetIds() {
        return _ids.AsReadOnly();
    }
    public T GetObject<T>(int id) {
        if (_idToObject.ContainsKey(id)) {
            return (T)_idToObject[id];
        }
        return default(T);
    }
}
