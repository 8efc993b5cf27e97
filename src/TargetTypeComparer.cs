/*
 * Equality comparer for TargetType that compares enum values directly and hashes by their integer
 * value, so equal values always hash alike.
 */
using System.Collections.Generic;
using Simulation.Hardware.Weapons;

struct TargetTypeComparer : IEqualityComparer<TargetType>
{
    public bool Equals(TargetType x, TargetType y)
    {
        return x == y;
    }

    public int GetHashCode(TargetType obj)
    {
        return (int)obj;
    }
}
