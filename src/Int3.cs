/*
 * Whole-number 3D coordinates for the cube grid, with arithmetic, indexing by axis, conversion to
 * and from Vector3 and Byte3, and value equality. Equality and hashing use all three fields, so
 * Int3 can key dictionaries and sets.
 */
using System;
using UnityEngine;

/// <summary>
/// A cell of the cube grid, or an offset between cells: three whole coordinates. A Vector3 is
/// rounded to the nearest cell.
/// </summary>
public struct Int3 : IEquatable<Int3>
{
    public int x;
    public int y;
    public int z;

    public static readonly Int3 zero = new Int3(0, 0, 0);
    public static readonly Int3 one = new Int3(1, 1, 1);
    /// <summary>
    /// The direction constants follow Unity's axes: up is +y, right is +x, forward is +z.
    /// </summary>
    public static readonly Int3 up = new Int3(0, 1, 0);
    public static readonly Int3 down = new Int3(0, -1, 0);
    public static readonly Int3 left = new Int3(-1, 0, 0);
    public static readonly Int3 right = new Int3(1, 0, 0);
    public static readonly Int3 forward = new Int3(0, 0, 1);
    public static readonly Int3 back = new Int3(0, 0, -1);

    public Int3(int x, int y, int z)
    {
        this.x = x;
        this.y = y;
        this.z = z;
    }

    public Int3(Vector3 v)
    {
        // Mathf.RoundToInt sends halves to the even neighbour: (0.4, 2.5, -1.6) gives (0, 2, -2),
        // and 3.5 gives 4.
        this.x = Mathf.RoundToInt(v.x);
        this.y = Mathf.RoundToInt(v.y);
        this.z = Mathf.RoundToInt(v.z);
    }

    /// <summary>
    /// 0 is x, 1 is y and 2 is z.
    /// </summary>
    public int this[int index]
    {
        get
        {
            switch (index)
            {
                case 0: return this.x;
                case 1: return this.y;
                case 2: return this.z;
                // Any index other than 0, 1 or 2 throws, for both get and set.
                default: throw new IndexOutOfRangeException();
            }
        }
        set
        {
            switch (index)
            {
                case 0: this.x = value; break;
                case 1: this.y = value; break;
                case 2: this.z = value; break;
                default: throw new IndexOutOfRangeException();
            }
        }
    }

    public Vector3 ToVector3()
    {
        return new Vector3(this.x, this.y, this.z);
    }

    public static Int3 operator +(Int3 a, Int3 b)
    {
        return new Int3(a.x + b.x, a.y + b.y, a.z + b.z);
    }

    public static Int3 operator -(Int3 a, Int3 b)
    {
        return new Int3(a.x - b.x, a.y - b.y, a.z - b.z);
    }

    public static Int3 operator -(Int3 a)
    {
        return new Int3(-a.x, -a.y, -a.z);
    }

    public static Int3 operator *(Int3 a, int scale)
    {
        // Each axis is scaled: (1, -2, 0) * 3 gives (3, -6, 0).
        return new Int3(a.x * scale, a.y * scale, a.z * scale);
    }

    /// <summary>
    /// A cell of the cube grid, whose coordinates are bytes; a coordinate outside 0 to 255 wraps.
    /// </summary>
    public static explicit operator Byte3(Int3 a)
    {
        // Each cast keeps the low eight bits: -1 becomes 255 and 256 becomes 0.
        return new Byte3((byte)a.x, (byte)a.y, (byte)a.z);
    }

    public static explicit operator Int3(Byte3 a)
    {
        return new Int3(a.x, a.y, a.z);
    }

    public static bool operator ==(Int3 a, Int3 b)
    {
        return a.x == b.x && a.y == b.y && a.z == b.z;
    }

    public static bool operator !=(Int3 a, Int3 b)
    {
        return !(a == b);
    }

    public bool Equals(Int3 other)
    {
        return this == other;
    }

    public override bool Equals(object obj)
    {
        // Only a boxed Int3 can be equal; null or any other type gives false.
        return obj is Int3 && this == (Int3)obj;
    }

    public override int GetHashCode()
    {
        // System.HashCode is seeded per process, so a hash stored in one run will not match in
        // another.
        return HashCode.Combine(this.x, this.y, this.z);
    }

    public override string ToString()
    {
        // Prints as (1, 2, 3).
        return "(" + this.x + ", " + this.y + ", " + this.z + ")";
    }
}
