/*
 * Holds the cube placements a tutorial step expects and checks attempted placements against them.
 * Positions are turned into grid cells with Int3, both when adding and when checking, so they
 * compare by cell. IsExpectedPlacement accepts a match of cell and cube type, plus orientation
 * unless the entry allows any. GetPlacementError then names the first mismatch in the order
 * location, type, orientation.
 */
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;

internal sealed class TutorialPlacementValidator : IPlacementValidator
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private IVoxelGrid cubeRegistry;

    /// <summary>
    /// Duplicate entries are allowed; ClearPlacements empties the list.
    /// </summary>
    private List<PlacedCube> placedCubes = new List<PlacedCube>();

    [Svelto.IoC.Inject]
    internal IVoxelGrid CubeRegistry
    {
        get
        {
            return this.cubeRegistry;
        }
        set
        {
            this.cubeRegistry = value;
        }
    }

    public bool AllPlacedCubesValid()
    {
        // Returns false as soon as any expected cell is occupied in the injected grid; an empty
        // list gives true.
        foreach (PlacedCube current in this.placedCubes)
        {
            if (!this.CubeRegistry.IsVoxelEmpty(current.cell))
            {
                return false;
            }
        }
        return true;
    }

    public bool IsExpectedPlacement(Vector3 position, Quaternion rotation, CubeTypeID cubeType)
    {
        Int3 dest = new Int3(position);
        foreach (PlacedCube current in this.placedCubes)
        {
            if (current.cubeType == cubeType && current.cell == dest)
            {
                if (current.anyOrientation)
                {
                    return true;
                }
                // Uses Unity's Quaternion equality, which tolerates small differences.
                if (rotation == current.orientation)
                {
                    return true;
                }
            }
        }
        return false;
    }

    public InvalidPlacementType GetPlacementError(Vector3 position, Quaternion rotation, CubeTypeID cubeType)
    {
        // Meaningful only after IsExpectedPlacement has failed, because a matching cell and type
        // give TutorialWrongOrientation without checking the rotation. When type A is expected at
        // cell (2,0,3), placing type B there gives TutorialWrongCubeType, and placing A anywhere
        // else gives TutorialWrongGridLocation.
        Int3 other = new Int3(position);
        bool flag = false;
        foreach (PlacedCube current in this.placedCubes)
        {
            if (current.cell == other)
            {
                flag = true;
            }
        }
        if (!flag)
        {
            return InvalidPlacementType.TutorialWrongGridLocation;
        }
        bool flag2 = true;
        foreach (PlacedCube current2 in this.placedCubes)
        {
            if (current2.cell == other && current2.cubeType == cubeType)
            {
                flag2 = false;
            }
        }
        if (flag2)
        {
            return InvalidPlacementType.TutorialWrongCubeType;
        }
        return InvalidPlacementType.TutorialWrongOrientation;
    }

    public void ClearPlacements()
    {
        this.placedCubes.Clear();
    }

    public void AddExpectedPlacement(Vector3 position, Quaternion rotation, CubeTypeID cubeType, bool anyOrientation)
    {
        TutorialPlacementValidator.PlacedCube item = new TutorialPlacementValidator.PlacedCube(position, rotation, cubeType, anyOrientation);
        this.placedCubes.Add(item);
    }

    internal sealed class PlacedCube
    {
        public readonly Int3 cell;

        public readonly Quaternion orientation;

        public readonly CubeTypeID cubeType;

        /// <summary>
        /// Unlike the other fields, this one is not readonly.
        /// </summary>
        public bool anyOrientation;

        public PlacedCube(Vector3 position, Quaternion rotation, CubeTypeID cubeType, bool anyOrientation)
        {
            this.cell = new Int3(position);
            this.orientation = rotation;
            this.cubeType = cubeType;
            this.anyOrientation = anyOrientation;
        }
    }
}
