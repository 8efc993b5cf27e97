/*
 * Derives an oriented box for a set of cubes and delivers it through a callback given at
 * construction. Compute first finds the centre and the plain mean of cube length and width; each
 * cube's weight in the centre is its mass times massScale. When rotation is requested, it then
 * fits an orientation to the cubes' mass-weighted offsets and sums a per-axis inertia-style vector
 * as the extents; otherwise rotation stays identity and extents stay one. The cube list and the
 * offset dictionary are held in fields between these steps, so the helpers only work inside a
 * Compute call. One result object is reused and overwritten on every call.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Svelto.DataStructures;
using Simulation.Hardware.Weapons;

/// <summary>
/// Works out the weighted centre, orientation and extents of a set of cubes and hands the result to a callback
/// </summary>
internal sealed class OrientedBoundsBuilder
{
    /// <summary>
    /// Invoked synchronously at the end of each Compute, always with the same result instance.
    /// </summary>
    private Action<OrientedBoundsResult> _onComputed;
    /// <summary>
    /// The list from the latest Compute; every helper reads it, so they only make sense once it is
    /// set.
    /// </summary>
    private FasterList<CubeEntity> _cubes;
    /// <summary>
    /// Passed to TargetGridMath so grid positions and offsets are converted to world units for this
    /// kind of target.
    /// </summary>
    private TargetType _targetType;

    /// <summary>
    /// Read-only base for the point inertia tensor; Scale writes into a new array, so this one is
    /// never changed.
    /// </summary>
    private readonly float[,] identityMatrix = new float[3, 3] { { 1, 0, 0 }, { 0, 1, 0 }, { 0, 0, 1 } };
    /// <summary>
    /// Allocated once and overwritten by every Compute, so a consumer keeping a reference sees
    /// later results.
    /// </summary>
    private OrientedBoundsResult _result = new OrientedBoundsResult();
    /// <summary>
    /// Each cube's offset from the centre, turned in place by every plane pass of ComputeRotation;
    /// the constructor replaces this instance with a pre-sized one.
    /// </summary>
    private Dictionary<CubeEntity, Vector3> _offsets = new Dictionary<CubeEntity, Vector3>();

    /// <summary>
    /// capacity only sizes the offset dictionary up front; it does not limit how many cubes can be
    /// processed.
    /// </summary>
    public OrientedBoundsBuilder(Action<OrientedBoundsResult> onComputed, int capacity, TargetType targetType)
    {
        _offsets = new Dictionary<CubeEntity, Vector3>(capacity);
        _onComputed = onComputed;
        _targetType = targetType;
    }

    /// <summary>
    /// Expects a non-empty list with a non-zero total weight, because ComputeMetrics divides by
    /// both the weight sum and the count.
    /// </summary>
    public void Compute(FasterList<CubeEntity> cubes, bool computeRotation)
    {
        Quaternion rotation = Quaternion.identity;
        Vector3 center;
        Vector3 extents = Vector3.one;
        _cubes = cubes;

        float averageLength, averageWidth;
        // The centre must exist before the rotation step, because both the rotation fit and the
        // extents measure offsets from it.
        ComputeMetrics(out center, out averageLength, out averageWidth);

        if (computeRotation)
        {
            rotation = ComputeRotation(center);
            // Extents depend on the fitted rotation, because box offsets are brought into its
            // frame before being summed.
            extents = ComputeExtents(center, rotation);
        }

        _result.Assign(center, extents, rotation, averageLength, averageWidth);
        _onComputed(_result);
    }

    private Vector3 GetCubeCenter(CubeEntity cube)
    {
        // The grid cell is converted to world space, then the cube's centre offset is added after
        // being turned by its orientation and scaled with the same target type.
        return TargetGridMath.ToWorldPosition(cube.gridPosition, _targetType)
            + TargetGridMath.ScaleToWorld(CubeOrientationData.GetOrientation(cube.orientation) * cube.centerOffset, _targetType);
    }

    private void ComputeMetrics(out Vector3 center, out float averageLength, out float averageWidth)
    {
        center = Vector3.zero;
        averageLength = 0f;
        averageWidth = 0f;

        float totalWeight = 0f;
        // Loops run to the list's Count rather than to the array's length.
        CubeEntity[] cubes = _cubes.ToArrayFast();

        for (int i = 0; i < _cubes.Count; i++)
        {
            CubeEntity cube = cubes[i];
            // The centre is weighted by mass times massScale, whereas the rotation fit and the
            // inertia use mass alone.
            float weight = cube.mass * cube.massScale;
            totalWeight += weight;

            // Weighted centre of the cubes
            center += weight * GetCubeCenter(cube);

            // Length and width are averaged without weights.
            averageLength += cube.length;
            averageWidth += cube.width;
        }

        // Example: masses 1 and 3 at x = 0 and x = 4 give a centre x of (0 + 12) / 4 = 3.
        center /= totalWeight;
        averageLength /= _cubes.Count;
        averageWidth /= _cubes.Count;
    }

    private Quaternion ComputeRotation(Vector3 center)
    {
        // Cleared so that offsets left from an earlier Compute are not reused.
        _offsets.Clear();

        CubeEntity[] cubes = _cubes.ToArrayFast();

        for (int i = 0; i < _cubes.Count; i++)
        {
            CubeEntity cube = cubes[i];
            _offsets[cube] = GetCubeCenter(cube) - center;
        }

        Vector3 angles = Vector3.zero;

        // The pairs run in the order (0,1), (0,2), (1,2), each fitting the angle about the
        // remaining axis (2, 1, then 0); later pairs see offsets already turned by earlier ones.
        for (int first = 0; first < 3; first++)
        {
            for (int second = first + 1; second < 3; second++)
            {
                int axis = GetRemainingAxis(first, second);

                float product = 0f;
                float difference = 0f;

                for (int i = 0; i < _cubes.Count; i++)
                {
                    CubeEntity cube = cubes[i];
                    Vector3 offset = _offsets[cube];
                    float a = offset[first];
                    float b = offset[second];

                    // The first component is negated for turns about x or z but not about y, which
                    // sets the sign convention of each fitted angle.
                    if (axis == 0 || axis == 2)
                    {
                        a *= -1f;
                    }

                    product += cube.mass * a * b;
                    difference += cube.mass * (a * a - b * b);
                }

                // Example: unit masses at (2,1,0) and (-2,-1,0) with pair (0,1) make a equal -2
                // and 2, so product = 2·(-4) = -8, difference = 2·(4−1) = 6, and the angle is
                // 0.5·atan(8/6) ≈ 0.4636 rad ≈ 26.57°.
                product *= 2f;

                float angle;
                // With no cross term the plane counts as already aligned; a zero difference also
                // gives zero, which keeps the division below away from zero.
                if (product == 0f)
                {
                    angle = 0f;
                }
                else if (difference == 0f)
                {
                    angle = 0f;
                }
                else
                {
                    angle = Mathf.Atan(-product / difference) * 0.5f;
                }

                // Stored in degrees for Quaternion.Euler, while the radian value drives the
                // in-plane turn below.
                angles[axis] = angle * Mathf.Rad2Deg;

                // Rotate the offsets into the new plane before the next pass
                for (int i = 0; i < _cubes.Count; i++)
                {
                    CubeEntity cube = cubes[i];
                    Vector3 offset = _offsets[cube];
                    float a = offset[first];
                    float b = offset[second];
                    float cos = Mathf.Cos(angle);
                    float sin = Mathf.Sin(angle);

                    // A plain 2D rotation by the fitted angle in the (first, second) plane,
                    // written back so that the next pair's sums use the turned offsets.
                    offset[first] = a * cos - b * sin;
                    offset[second] = a * sin + b * cos;
                    _offsets[cube] = offset;
                }
            }
        }

        NormalizeAngles(ref angles);

        return Quaternion.Euler(angles);
    }

    /// <summary>
    /// Returns the index in 0..2 that matches neither argument; the final 0 is reached only when no
    /// index is free, which the distinct pairs from ComputeRotation never cause.
    /// </summary>
    private static int GetRemainingAxis(int first, int second)
    {
        for (int i = 0; i < 3; i++)
        {
            if (i != first && i != second)
            {
                return i;
            }
        }

        return 0;
    }

    /// <summary>
    /// Brings each component into (-45°, 45°] by quarter turns; a turn on a later axis can change
    /// components that were already handled.
    /// </summary>
    private static void NormalizeAngles(ref Vector3 angles)
    {
        for (int axis = 0; axis < 3; axis++)
        {
            while (angles[axis] <= -45f)
            {
                TurnQuarter(ref angles, axis, 1f);
            }

            while (angles[axis] > 45f)
            {
                TurnQuarter(ref angles, axis, -1f);
            }
        }
    }

    /// <summary>
    /// Example: angles (10, 0, −60) on axis 2 with direction +1 become (0, 10, −60) after the 90°
    /// vector turn about z, then (0, 10, 30) after adding 90. The turn leaves the chosen axis
    /// unchanged, so each step moves it by exactly 90.
    /// </summary>
    private static void TurnQuarter(ref Vector3 angles, int axis, float direction)
    {
        Vector3 turn = Vector3.zero;
        turn[axis] = direction * 90f;

        angles = Quaternion.Euler(turn) * angles;
        angles[axis] += direction * 90f;
    }

    /// <summary>
    /// Each cube's offset is recomputed from its centre here, not taken from the turned _offsets.
    /// </summary>
    private Vector3 ComputeExtents(Vector3 center, Quaternion rotation)
    {
        Vector3 extents = Vector3.zero;

        for (int i = 0; i < _cubes.Count; i++)
        {
            CubeEntity cube = _cubes[i];
            Vector3 offset = GetCubeCenter(cube) - center;

            extents += ComputeCubeInertia(cube, offset, rotation);
        }

        return extents;
    }

    /// <summary>
    /// Splits the cube's mass across its bounds boxes by volume, and for each box adds the box's
    /// own diagonal inertia to that of a point mass at the box centre in the fitted frame. With
    /// zero total volume the vector stays zero, and blending keeps it zero.
    /// </summary>
    private Vector3 ComputeCubeInertia(CubeEntity cube, Vector3 offset, Quaternion rotation)
    {
        Vector3 inertia = Vector3.zero;
        float totalVolume = GetTotalVolume(cube.boundsData);

        if (totalVolume > 0f)
        {
            int count = cube.boundsData.Length;

            for (int i = 0; i < count; i++)
            {
                BoundsBase bounds = cube.boundsData[i].gameMode;

                Vector3 size = bounds.GetSize();
                float volume = Mathf.Abs(size.x * size.y * size.z);

                // Share of the cube mass held by this box
                float mass = cube.mass * (volume / totalVolume);

                Vector3 boxInertia = GetBoxInertia(mass, bounds.GetSize());

                // The box centre is added to the cube's offset, and the sum is turned into the
                // fitted frame by the inverse rotation.
                Vector3 localOffset = Quaternion.Inverse(rotation) * (offset + bounds.GetCenter());
                Vector3 pointInertia = GetPointInertia(mass, localOffset);

                AbsComponents(ref boxInertia, ref pointInertia);

                inertia += boxInertia + pointInertia;
            }
        }

        BlendTowardsUniform(ref inertia);

        return inertia;
    }

    /// <summary>
    /// Diagonal of a solid box's inertia, m/12·(a²+b²) over the two other sides. Example: mass 12
    /// and size (2,4,6) give (52, 40, 20).
    /// </summary>
    private static Vector3 GetBoxInertia(float mass, Vector3 size)
    {
        float factor = mass / 12f;
        Vector3 result = Vector3.zero;

        for (int axis = 0; axis < 3; axis++)
        {
            float a = size[WrapAxis(axis + 1)];
            float b = size[WrapAxis(axis + 2)];

            result[axis] = factor * (a * a + b * b);
        }

        return result;
    }

    /// <summary>
    /// Wraps any integer into 0..2 in steps of 3; for example, 4 becomes 1 and −1 becomes 2.
    /// </summary>
    private static int WrapAxis(int index)
    {
        for (; index < 0; index += 3)
        {
        }

        for (; index >= 3; index -= 3)
        {
        }

        return index;
    }

    /// <summary>
    /// Diagonal of m·(|r|²·I − r·rᵀ). Example: mass 2 at (1,2,0) has |r|² = 5, giving (8, 2, 10).
    /// Each matrix helper allocates a new 3×3 array.
    /// </summary>
    private Vector3 GetPointInertia(float mass, Vector3 offset)
    {
        float[,] scaledIdentity = Scale(identityMatrix, Vector3.Dot(offset, offset));
        float[,] outer = OuterProduct(offset, offset);
        float[,] tensor = Scale(Subtract(scaledIdentity, outer), mass);

        return new Vector3(tensor[0, 0], tensor[1, 1], tensor[2, 2]);
    }

    private static float[,] Scale(float[,] matrix, float factor)
    {
        float[,] result = new float[3, 3];

        for (int row = 0; row < 3; row++)
        {
            for (int column = 0; column < 3; column++)
            {
                result[row, column] = matrix[row, column] * factor;
            }
        }

        return result;
    }

    private static float[,] OuterProduct(Vector3 left, Vector3 right)
    {
        float[,] result = new float[3, 3];

        for (int row = 0; row < 3; row++)
        {
            for (int column = 0; column < 3; column++)
            {
                result[row, column] = left[row] * right[column];
            }
        }

        return result;
    }

    private static float[,] Subtract(float[,] left, float[,] right)
    {
        float[,] result = new float[3, 3];

        for (int row = 0; row < 3; row++)
        {
            for (int column = 0; column < 3; column++)
            {
                result[row, column] = left[row, column] - right[row, column];
            }
        }

        return result;
    }

    /// <summary>
    /// Makes both vectors non-negative per component, so the sums cannot cancel.
    /// </summary>
    private static void AbsComponents(ref Vector3 first, ref Vector3 second)
    {
        for (int axis = 0; axis < 3; axis++)
        {
            first[axis] = Mathf.Abs(first[axis]);
            second[axis] = Mathf.Abs(second[axis]);
        }
    }

    /// <summary>
    /// direction·magnitude equals the input, so this keeps 80% of it and adds 20% of its length
    /// spread evenly over the axes. Example: (3,0,4), length 5, gives (2.4,0,3.2) plus 0.577 each,
    /// about (2.98, 0.58, 3.78).
    /// </summary>
    private static void BlendTowardsUniform(ref Vector3 value)
    {
        float magnitude = value.magnitude;
        Vector3 direction = value.normalized;

        Vector3 shaped = direction * magnitude * 0.8f;
        Vector3 uniform = Vector3.one.normalized * magnitude * 0.2f;

        value = shaped + uniform;
    }

    /// <summary>
    /// Sums the absolute box volumes; an empty array gives zero, so ComputeCubeInertia skips the
    /// boxes.
    /// </summary>
    private static float GetTotalVolume(ShipBoundsData[] boundsData)
    {
        float total = 0f;

        for (int i = 0; i < boundsData.Length; i++)
        {
            Vector3 size = boundsData[i].gameMode.GetSize();
            total += Mathf.Abs(size.x * size.y * size.z);
        }

        return total;
    }

    /// <summary>
    /// A plain holder for one Compute result; Assign replaces all five values together.
    /// </summary>
    internal sealed class OrientedBoundsResult
    {
        public Vector3 Center;
        public Vector3 Extents;
        public Quaternion Rotation;
        public float AverageLength;
        public float AverageWidth;

        public void Assign(Vector3 center, Vector3 extents, Quaternion rotation, float averageLength, float averageWidth)
        {
            Center = center;
            Extents = extents;
            Rotation = rotation;
            AverageLength = averageLength;
            AverageWidth = averageWidth;
        }
    }
}
