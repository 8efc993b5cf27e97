using System.Collections.Generic;

/// <summary>
/// A number for each player name, such as the season experience that each earned in a battle.
/// </summary>
internal sealed class StringIntMap : Dictionary<string, int>
{
    public StringIntMap()
    {
    }

    public StringIntMap(IDictionary<string, int> values) : base(values)
    {
    }
}
