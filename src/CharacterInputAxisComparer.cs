/*
 * Equality comparer for `CharacterInputAxis` that compares with `==` and hashes by the value cast
 * to `int`.
 */
using System.Collections.Generic;

internal struct CharacterInputAxisComparer : IEqualityComparer<CharacterInputAxis>
{
    public bool Equals(CharacterInputAxis first, CharacterInputAxis second)
    {
        return first == second;
    }

    public int GetHashCode(CharacterInputAxis axis)
    {
        // Equal axis values give equal integers, so the hash agrees with `Equals`.
        return (int)axis;
    }
}
