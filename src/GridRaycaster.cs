/*
 * Walks a ray cell by cell through a grid of unit cubes and stops at the first cell the caller's
 * predicate reports as solid. It returns that cell and the cell entered just before it. Each step
 * moves into the neighbouring cell whose boundary the ray crosses next, so no cell along the ray
 * is skipped. The overload without an out parameter stores its hit in a static field that every
 * call overwrites.
 */
using System;
using UnityEngine;

internal static class GridRaycaster
{
    private static GridHit _lastHit = default(GridHit);

    public static bool RaycastGrid(Ray ray, Predicate<Int3> isSolid, float maxDistance)
    {
        _lastHit = default(GridHit);
        return RaycastGrid(ray, isSolid, out _lastHit, maxDistance);
    }

    public static bool RaycastGrid(Ray ray, Predicate<Int3> isSolid, out GridHit hit, float maxDistance)
    {
        // The start cell holds the origin and is never passed to isSolid, because the loop steps
        // before it tests.
        hit = new GridHit();
        hit.Cell.x = Mathf.FloorToInt(ray.origin.x);
        hit.Cell.y = Mathf.FloorToInt(ray.origin.y);
        hit.Cell.z = Mathf.FloorToInt(ray.origin.z);
        hit.PreviousCell = hit.Cell;

        // A zero component gets step 0; its 99999 values below keep that axis from being picked
        // while another axis has a smaller crossing.
        int stepX = ray.direction.x > 0f ? 1 : (ray.direction.x < 0f ? -1 : 0);
        int stepY = ray.direction.y > 0f ? 1 : (ray.direction.y < 0f ? -1 : 0);
        int stepZ = ray.direction.z > 0f ? 1 : (ray.direction.z < 0f ? -1 : 0);

        // Ray distance covered by one whole cell on this axis; for direction.x = 0.5 it is 2.
        float deltaX = stepX != 0 ? 1f / Mathf.Abs(ray.direction.x) : 99999f;
        float deltaY = stepY != 0 ? 1f / Mathf.Abs(ray.direction.y) : 99999f;
        float deltaZ = stepZ != 0 ? 1f / Mathf.Abs(ray.direction.z) : 99999f;

        float tMaxX;
        if (stepX != 0)
        {
            // Distance to the first boundary: origin.x = 2.25 stepping +1 gives (3 − 2.25) × 2 =
            // 1.5, and an origin lying exactly on a boundary gives 0.
            tMaxX = stepX == 1
                ? (Mathf.Ceil(ray.origin.x) - ray.origin.x) * deltaX
                : (ray.origin.x - Mathf.Floor(ray.origin.x)) * deltaX;
        }
        else
        {
            tMaxX = 99999f;
        }

        float tMaxY;
        if (stepY != 0)
        {
            tMaxY = stepY == 1
                ? (Mathf.Ceil(ray.origin.y) - ray.origin.y) * deltaY
                : (ray.origin.y - Mathf.Floor(ray.origin.y)) * deltaY;
        }
        else
        {
            tMaxY = 99999f;
        }

        float tMaxZ;
        if (stepZ != 0)
        {
            tMaxZ = stepZ == 1
                ? (Mathf.Ceil(ray.origin.z) - ray.origin.z) * deltaZ
                : (ray.origin.z - Mathf.Floor(ray.origin.z)) * deltaZ;
        }
        else
        {
            tMaxZ = 99999f;
        }

        do
        {
            hit.PreviousCell = hit.Cell;
            // On a tie between X and Y the Y/Z branch runs, and on a tie between Y and Z the ray
            // steps along Z.
            if (tMaxX < tMaxY)
            {
                if (tMaxX < tMaxZ)
                {
                    hit.Cell.x += stepX;
                    // The cell moves before the range check, so after a false return hit holds the
                    // cell just past maxDistance.
                    if (tMaxX > maxDistance)
                    {
                        return false;
                    }
                    tMaxX += deltaX;
                }
                else
                {
                    hit.Cell.z += stepZ;
                    if (tMaxZ > maxDistance)
                    {
                        return false;
                    }
                    tMaxZ += deltaZ;
                }
            }
            else if (tMaxY < tMaxZ)
            {
                hit.Cell.y += stepY;
                if (tMaxY > maxDistance)
                {
                    return false;
                }
                tMaxY += deltaY;
            }
            else
            {
                hit.Cell.z += stepZ;
                if (tMaxZ > maxDistance)
                {
                    return false;
                }
                tMaxZ += deltaZ;
            }
        }
        while (!isSolid(hit.Cell));

        return true;
    }

    /// <summary>
    /// Cell is the solid cell that was found; PreviousCell is the cell the ray left to reach it.
    /// </summary>
    public struct GridHit
    {
        public Int3 Cell;
        public Int3 PreviousCell;
    }
}
