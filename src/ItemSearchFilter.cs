/*
 * Mutable set of item search criteria (level, cost, rank and star ranges, text search, ownership
 * and favourite flags, sort mode, tags and sort weights) exposed through paired getters and
 * setters. The default constructor sets a fixed starting state, the copy constructor rebuilds one
 * filter from another through the getters, and ToBytes writes a fixed-order selection of the
 * fields into a binary buffer. Nothing here checks that a minimum stays at or below its maximum.
 */
using System.Collections.Generic;
using System.IO;

sealed class ItemSearchFilter
{
    uint _minLevel;
    uint _maxLevel;
    bool _ownedOnly;
    ItemSortMode _sortMode;
    int _minRank;
    int _maxRank;
    int _minStars;
    int _maxStars;
    string _searchText;
    TextSearchField _searchField;
    bool _excludeOwned;
    bool _favoritesOnly;
    bool _showLocked;
    int _minCost;
    int _maxCost;
    string _sourceTag;
    string _targetTag;
    /// <summary>
    /// Reachable only through SetSortWeights; neither constructor assigns it, so it starts null.
    /// </summary>
    Dictionary<uint, uint> _sortWeights;

    /// <summary>
    /// Starts with level range 1..1, cost range 0..0, both rank bounds at -1, empty search text
    /// over all fields, and locked items shown; stars stay 0 and both tags stay null because
    /// nothing sets them here.
    /// </summary>
    public ItemSearchFilter()
    {
        SetMinLevel(1u);
        SetMaxLevel(1u);
        SetMinCost(0);
        SetMaxCost(0);
        SetOwnedOnly(false);
        SetSortMode(ItemSortMode.MOST_BOUGHT);
        SetMinRank(-1);
        SetMaxRank(-1);
        SetSearchText(string.Empty);
        SetSearchField(TextSearchField.ALL);
        SetExcludeOwned(false);
        SetFavoritesOnly(false);
        SetShowLocked(true);
    }

    /// <summary>
    /// other must not be null. Strings are shared by reference, and since .NET strings are
    /// immutable a later Set on either filter leaves the other unchanged.
    /// </summary>
    public ItemSearchFilter(ItemSearchFilter other)
    {
        SetMinLevel(other.GetMinLevel());
        SetMaxLevel(other.GetMaxLevel());
        SetMinCost(other.GetMinCost());
        SetMaxCost(other.GetMaxCost());
        SetOwnedOnly(other.GetOwnedOnly());
        SetSortMode(other.GetSortMode());
        SetMinRank(other.GetMinRank());
        SetMaxRank(other.GetMaxRank());
        SetSearchText(other.GetSearchText());
        SetSearchField(other.GetSearchField());
        SetExcludeOwned(other.GetExcludeOwned());
        SetFavoritesOnly(other.GetFavoritesOnly());
        SetSourceTag(other.GetSourceTag());
        SetTargetTag(other.GetTargetTag());
        SetShowLocked(other.GetShowLocked());
    }

    public uint GetMinLevel() { return _minLevel; }
    public void SetMinLevel(uint value) { _minLevel = value; }

    public uint GetMaxLevel() { return _maxLevel; }
    public void SetMaxLevel(uint value) { _maxLevel = value; }

    public bool GetOwnedOnly() { return _ownedOnly; }
    public void SetOwnedOnly(bool value) { _ownedOnly = value; }

    public ItemSortMode GetSortMode() { return _sortMode; }
    public void SetSortMode(ItemSortMode value) { _sortMode = value; }

    public int GetMinRank() { return _minRank; }
    public void SetMinRank(int value) { _minRank = value; }

    public int GetMaxRank() { return _maxRank; }
    public void SetMaxRank(int value) { _maxRank = value; }

    public int GetMinStars() { return _minStars; }
    public void SetMinStars(int value) { _minStars = value; }

    public int GetMaxStars() { return _maxStars; }
    public void SetMaxStars(int value) { _maxStars = value; }

    public string GetSearchText() { return _searchText; }
    public void SetSearchText(string value) { _searchText = value; }

    public TextSearchField GetSearchField() { return _searchField; }
    public void SetSearchField(TextSearchField value) { _searchField = value; }

    public bool GetExcludeOwned() { return _excludeOwned; }
    public void SetExcludeOwned(bool value) { _excludeOwned = value; }

    public bool GetFavoritesOnly() { return _favoritesOnly; }
    public void SetFavoritesOnly(bool value) { _favoritesOnly = value; }

    public bool GetShowLocked() { return _showLocked; }
    public void SetShowLocked(bool value) { _showLocked = value; }

    public int GetMinCost() { return _minCost; }
    public void SetMinCost(int value) { _minCost = value; }

    public int GetMaxCost() { return _maxCost; }
    public void SetMaxCost(int value) { _maxCost = value; }

    public string GetSourceTag() { return _sourceTag; }
    public void SetSourceTag(string value) { _sourceTag = value; }

    public string GetTargetTag() { return _targetTag; }
    public void SetTargetTag(string value) { _targetTag = value; }

    public Dictionary<uint, uint> GetSortWeights() { return _sortWeights; }
    public void SetSortWeights(Dictionary<uint, uint> value) { _sortWeights = value; }

    /// <summary>
    /// Writes fields in a fixed order that any reader must mirror: four 4-byte level and cost
    /// values, one bool byte, the sort mode as a 4-byte int, two 4-byte rank bounds, the search
    /// text, the search field as a 4-byte int, two bool bytes, the source and target tags, then the
    /// show-locked byte. BinaryWriter is little-endian and stores each string as a 7-bit-encoded
    /// length plus UTF-8 bytes, so a fresh default filter gives 16+1+4+8+1+4+2+1+1+1 = 39 bytes.
    /// </summary>
    public byte[] ToBytes()
    {
        using (var stream = new MemoryStream())
        using (var writer = new BinaryWriter(stream))
        {
            writer.Write(GetMinLevel());
            writer.Write(GetMaxLevel());
            writer.Write(GetMinCost());
            writer.Write(GetMaxCost());
            writer.Write(GetOwnedOnly());
            writer.Write((int)GetSortMode());
            writer.Write(GetMinRank());
            writer.Write(GetMaxRank());
            // Null text is written as an empty string, so a reader cannot tell null from empty;
            // both tags below follow the same rule.
            writer.Write(GetSearchText() ?? string.Empty);
            writer.Write((int)GetSearchField());
            writer.Write(GetExcludeOwned());
            writer.Write(GetFavoritesOnly());
            writer.Write(GetSourceTag() ?? string.Empty);
            writer.Write(GetTargetTag() ?? string.Empty);
            writer.Write(GetShowLocked());
            // The array is taken inside the using blocks, before the writer and stream are
            // disposed.
            return stream.ToArray();
        }
    }
}
