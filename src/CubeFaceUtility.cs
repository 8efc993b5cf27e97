/*
 * Converts between cube faces, integer unit directions and free vectors, and adds helpers for
 * bounds, ordering comparisons and grid offsets. A float vector is matched to a face by
 * normalizing it and testing its dot product with world up, then forward, then right against
 * ±0.95. ToCubeFace throws when no test passes, and VectorToFaceOrOther returns Other instead.
 * Int3 inputs must equal one of the six unit directions exactly. OffsetByFace chains
 * FaceToDirection with an orientation rotation to step a Byte3 cell coordinate.
 */
using Svelto.DataStructures;
using UnityEngine;

internal static class CubeFaceUtility
{
    /// <summary>
    /// Any face value outside the six named faces, Other included, falls through to the exception.
    /// </summary>
    public static Int3 FaceToDirection( CubeFace face )
    {
        switch (face)
        {
            case CubeFace.Up:
                return Int3.up;
            case CubeFace.Down:
                return Int3.down;
            case CubeFace.Front:
                return Int3.forward;
            case CubeFace.Back:
                return Int3.back;
            case CubeFace.Right:
                return Int3.right;
            case CubeFace.Left:
                return Int3.left;
        }

        throw new System.Exception( "Not a valid cube coordinate direction" );
    }


    public static CubeFace ToCubeFace( Vector3 position )
    {
        // A zero or very short vector normalizes to zero, so every dot product is 0 and the method
        // throws.
        var normalpos = position.normalized;
        // For a unit vector at most one axis can pass ±0.95, since two such components would add
        // up to more than 1, so the test order never changes the result. For example, (1, 0.1, 0)
        // normalizes to about (0.995, 0.0995, 0) and gives Right.
        var facdirupness = Vector3.Dot( normalpos, Vector3.up );
        if (facdirupness > 0.95f)
        {
            return CubeFace.Up;
        }
        else
        if (facdirupness < -0.95f)
        {
            return CubeFace.Down;
        }

        var facdirfrontness = Vector3.Dot( normalpos, Vector3.forward );
        if (facdirfrontness > 0.95f)
        {
            return CubeFace.Front;
        }
        else
        if (facdirfrontness < -0.95f)
        {
            return CubeFace.Back;
        }

        var facdirrightness = Vector3.Dot( normalpos, Vector3.right );
        if (facdirrightness > 0.95f)
        {
            return CubeFace.Right;
        }
        else
        if (facdirrightness < -0.95f)
        {
            return CubeFace.Left;
        }

        throw new System.Exception( "Not a valid cube face direction" );
    }

    public static CubeFace ToCubeFace( Int3 normal )
    {
        if (normal == Int3.back)
        {
            return CubeFace.Back;
        }
        if (normal == Int3.forward)
        {
            return CubeFace.Front;
        }
        if (normal == Int3.left)
        {
            return CubeFace.Left;
        }
        if (normal == Int3.right)
        {
            return CubeFace.Right;
        }
        if (normal == Int3.up)
        {
            return CubeFace.Up;
        }
        if (normal == Int3.down)
        {
            return CubeFace.Down;
        }

        throw new System.Exception( "Not a valid cube face direction" );
    }

    /// <summary>
    /// Uses the same tests as ToCubeFace(Vector3), but a vector that is off-axis or zero yields
    /// Other instead of throwing.
    /// </summary>
    public static CubeFace VectorToFaceOrOther( Vector3 position )
    {
        var normalpos = position.normalized;
        var facdirupness = Vector3.Dot( normalpos, Vector3.up );
        if (facdirupness > 0.95f)
        {
            return CubeFace.Up;
        }
        else
        if (facdirupness < -0.95f)
        {
            return CubeFace.Down;
        }

        var facdirfrontness = Vector3.Dot( normalpos, Vector3.forward );
        if (facdirfrontness > 0.95f)
        {
            return CubeFace.Front;
        }
        else
        if (facdirfrontness < -0.95f)
        {
            return CubeFace.Back;
        }

        var facdirrightness = Vector3.Dot( normalpos, Vector3.right );
        if (facdirrightness > 0.95f)
        {
            return CubeFace.Right;
        }
        else
        if (facdirrightness < -0.95f)
        {
            return CubeFace.Left;
        }

        return CubeFace.Other;
    }

    /// <summary>
    /// Returns the center of a group of points
    /// and fills out minmax with the minimum corner
    /// </summary>
    /// <param name="positions"></param>
    /// <param name="minmax"></param>
    /// <returns></returns>
    public static Vector3 GetBoundsCenter( out Vector3 minmax, FasterList<Transform> positions )
    {
        // With no transforms both corners are zero, so the center comes out as (0.5, 0.5, 0.5).
        var array = GetBounds( positions );

        minmax = array[0];

        // Adds one to each axis before halving, which moves the center half a unit past the
        // midpoint: min (0,0,0) and max (2,4,0) give (1.5, 2.5, 0.5).
        return (array[0] + array[1] + Vector3.one) * (0.5f);
    }



    public static Vector3[] GetBounds( Transform[] positions )
    {
        var dims = 3;
        // Both corners start at zero and stay there for an empty array. Otherwise they start at
        // the first position, which the loop then compares with itself.
        Vector3 minParam = Vector3.zero;
        Vector3 maxParam = Vector3.zero;
        if (positions.Length > 0)
        {
            maxParam = minParam = positions[0].position;
        }


        foreach (var item in positions)
        {
            for (int i = 0; i < dims; i++)
            {
                // 3 is for the 3 dimensions, of course
                if (item.position[i] < minParam[i])
                {
                    minParam[i] = item.position[i];
                }


                if (item.position[i] > maxParam[i])
                {
                    maxParam[i] = item.position[i];
                }
            }
        }


        return new Vector3[]
        {
            minParam,
            maxParam
        };
    }


    public static Vector3[] GetBounds( FasterList<Transform> positions )
    {
        var dims = 3;
        Vector3 minParam = Vector3.zero;
        Vector3 maxParam = Vector3.zero;
        // Same per-axis min and max as the array overload, with the list's Count used for the
        // empty check.
        if (positions.Count > 0)
        {
            maxParam = minParam = positions[0].position;
        }


        foreach (var item in positions)
        {
            for (int i = 0; i < dims; i++)
            {
                // 3 is for the 3 dimensions, of course
                if (item.position[i] < minParam[i])
                {
                    minParam[i] = item.position[i];
                }


                if (item.position[i] > maxParam[i])
                {
                    maxParam[i] = item.position[i];
                }
            }
        }


        return new Vector3[]
        {
            minParam,
            maxParam
        };
    }

    /// <summary>
    /// -1 if a is closer to the start
    /// 1 if a is further away
    /// 0 if equal
    /// </summary>
    /// <param name="a"></param>
    /// <param name="b"></param>
    /// <returns></returns>
    public static int CompareTransformPositions( Transform a, Transform b )
    {
        // Orders positions by x, then y, then z: (1,5,0) against (1,2,9) ties on x and returns 1
        // on y.
        var vecA = a.position;
        var vecB = b.position;
        for (int i = 0; i < 3; i++)
        {
            if (vecA[i] < vecB[i])
            {
                return -1;
            }
            if (vecA[i] > vecB[i])
            {
                return 1;
            }
        }

        return 0;
    }


    public static int CompareComponentPositions<T>( T a, T b )
        where T : UnityEngine.Component
    {
        // Same x, then y, then z order as CompareTransformPositions, applied to each component's
        // transform.
        var vecA = a.transform.position;
        var vecB = b.transform.position;
        for (int i = 0; i < 3; i++)
        {
            if (vecA[i] < vecB[i])
            {
                return -1;
            }
            if (vecA[i] > vecB[i])
            {
                return 1;
            }
        }

        return 0;
    }


    public static int CompareRaycastDistance( RaycastHit A, RaycastHit B )
    {
        // Sorts hits in ascending order of distance, so the nearest hit comes first.
        if (A.distance < B.distance)
        {
            return -1;
        }
        if (A.distance > B.distance)
        {
            return 1;
        }

        return 0;
    }


    internal static CubeEntity ResolveCellData( Byte3 pos, IVoxelGrid captured )
    {
        // Looks up the view of the cell at pos in the grid and returns its target.
        return captured.GetCellView( pos ).GetTarget();
    }

    public static Byte3 OffsetByFace( CubeFace face, int v, Byte3 codeIn )
    {
        // The face's unit direction is rotated by the orientation for index v, converted to a
        // Byte3 and added to the input coordinate.
        var wayForward = CubeFaceUtility.FaceToDirection( face ).ToVector3();
        var rotatedCoord = CubeOrientationData.GetOrientation( v ) * wayForward;
        var coordOut = codeIn + new Byte3( rotatedCoord );

        return coordOut;
    }
}
