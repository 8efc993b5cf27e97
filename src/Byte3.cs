using UnityEngine;

/// <summary>
/// A cell of a machine's voxel grid, one byte per axis. Arithmetic wraps at 256, so adding a
/// coordinate built from -1 steps one cell back.
/// </summary>
public struct Byte3
{
    public static readonly Byte3 zero = new Byte3(0, 0, 0);

    public byte x;
    public byte y;
    public byte z;

    public Byte3(byte x, byte y, byte z)
    {
        this.x = x;
        this.y = y;
        this.z = z;
    }

    /// <summary>
    /// Rounds each axis to the nearest whole cell; negative values wrap.
    /// </summary>
    public Byte3(Vector3 v)
    {
        x = unchecked((byte)Mathf.RoundToInt(v.x));
        y = unchecked((byte)Mathf.RoundToInt(v.y));
        z = unchecked((byte)Mathf.RoundToInt(v.z));
    }

    /// <summary>
    /// 0 is x, 1 is y and 2 is z.
    /// </summary>
    public byte this[int index]
    {
        get
        {
            switch (index)
            {
                case 0: return x;
                case 1: return y;
                case 2: return z;
                default: throw new System.IndexOutOfRangeException();
            }
        }
        set
        {
            switch (index)
            {
                case 0: x = value; break;
                case 1: y = value; break;
                case 2: z = value; break;
                default: throw new System.IndexOutOfRangeException();
            }
        }
    }

    public Vector3 ToVector3()
    {
        return new Vector3(x, y, z);
    }

    public static Byte3 operator +(Byte3 a, Byte3 b)
    {
        return new Byte3(unchecked((byte)(a.x + b.x)), unchecked((byte)(a.y + b.y)), unchecked((byte)(a.z + b.z)));
    }
}
