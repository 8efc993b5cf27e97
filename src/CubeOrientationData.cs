/*
 * Holds one record's key, position, orientation index, level, lock flag and timestamp, and maps
 * rotations to and from a fixed table of 24 quaternions. FindOrientationIndex and GetOrientation
 * convert between a rotation and its table index. GetNearestOrientation snaps any rotation to the
 * closest table entry.
 */
using System;
using UnityEngine;

sealed class CubeOrientationData
{
    public uint Key;
    public Byte3 Position;
    public byte Orientation;
    public byte Level;
    public bool IsLocked;
    public uint Timestamp;

    public CubeOrientationData()
    {
    }

    /// <summary>
    /// Copies all six fields from other; passing null throws NullReferenceException.
    /// </summary>
    public CubeOrientationData(CubeOrientationData other)
    {
        Key = other.Key;
        Position = other.Position;
        Orientation = other.Orientation;
        Level = other.Level;
        IsLocked = other.IsLocked;
        Timestamp = other.Timestamp;
    }

    /// <summary>
    /// The 24 entries match the bound checked in GetOrientation, so the table and that check must
    /// change together; index 0 is the identity rotation.
    /// </summary>
    public static Quaternion[] Orientations = new Quaternion[]
    {
        new Quaternion(0f, 0f, 0f, 1f),
        new Quaternion(0f, 0f, 0.7071068f, 0.7071068f),
        new Quaternion(0f, 0f, 1f, 0f),
        new Quaternion(0f, 0f, 0.7071068f, -0.7071068f),
        new Quaternion(0f, 0.7071068f, 0f, 0.7071068f),
        new Quaternion(0.5f, 0.5f, 0.5f, 0.5f),
        new Quaternion(-0.5f, -0.5f, -0.5f, 0.5f),
        new Quaternion(0.5f, -0.5f, 0.5f, -0.5f),
        new Quaternion(0.5f, 0.5f, -0.5f, -0.5f),
        new Quaternion(0.5f, -0.5f, -0.5f, 0.5f),
        new Quaternion(0.5f, -0.5f, 0.5f, 0.5f),
        new Quaternion(-0.5f, -0.5f, 0.5f, -0.5f),
        new Quaternion(0.5f, -0.5f, -0.5f, -0.5f),
        new Quaternion(0.7071068f, 0f, 0.7071068f, 0f),
        new Quaternion(0f, 1f, 0f, 0f),
        new Quaternion(0.7071068f, 0.7071068f, 0f, 0f),
        new Quaternion(1f, 0f, 0f, 0f),
        new Quaternion(0.7071068f, -0.7071068f, 0f, 0f),
        new Quaternion(0f, 0.7071068f, 0f, -0.7071068f),
        new Quaternion(0.7071068f, 0f, -0.7071068f, 0f),
        new Quaternion(0.7071068f, 0f, 0f, 0.7071068f),
        new Quaternion(0f, -0.7071068f, 0.7071068f, 0f),
        new Quaternion(0.7071068f, 0f, 0f, -0.7071068f),
        new Quaternion(0f, -0.7071068f, -0.7071068f, 0f)
    };

    /// <summary>
    /// Returns the first index whose entry lies within 0.1 degrees of rotation, or -1 when none
    /// does, so callers must handle -1 before passing it to GetOrientation.
    /// </summary>
    public static int FindOrientationIndex(Quaternion rotation)
    {
        int index = 0;
        foreach (Quaternion orientation in Orientations)
        {
            float angle = Quaternion.Angle(orientation, rotation);
            if (angle < 0.1)
            {
                return index;
            }
            index++;
        }

        return -1;
    }

    public static Quaternion GetOrientation(int index)
    {
        // An out-of-range index is logged, not thrown, and gives identity; for example, -1 from
        // FindOrientationIndex yields identity.
        if (index < 0 || index >= 24)
        {
            Utility.Console.LogException(new Exception(StringLookup.Lookup(1458751087)));
            return Quaternion.identity;
        }

        return Orientations[index];
    }

    public static Quaternion GetNearestOrientation(Quaternion rotation)
    {
        Quaternion nearest = rotation;
        // 50000 is larger than any angle Quaternion.Angle returns, so the first entry is always
        // taken and the result is always a table entry, never the input itself. On a tie the
        // earlier entry wins because the test is strict.
        float smallestAngle = 50000f;
        foreach (Quaternion orientation in Orientations)
        {
            float angle = Quaternion.Angle(orientation, rotation);
            if (angle < smallestAngle)
            {
                smallestAngle = angle;
                nearest = orientation;
            }
        }

        return nearest;
    }
}
