/*
 * Declares a voxel grid of cube GameObjects and GridCellViews addressed by Int3 or Byte3
 * positions, with register, unregister, replace and remove calls, occupancy queries, selection and
 * highlight sets, bounds work and add/remove listener pairs for added, removed and changed cells.
 * The one default method, GetCubeObject, builds on two abstract members: it walks
 * GetSelectedObjects and resolves a match through GetVoxelObject, so implementers get it without
 * writing it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

interface IVoxelGrid
{
    GameObject GetVoxelObject(Int3 position);
    GameObject GetVoxelObject(Byte3 position);
    GridCellView GetCellView(Int3 position);
    GridCellView GetCellView(Byte3 position);
    void RegisterVoxelObject(Byte3 position, CubeEntity cube, GameObject cubeObject);
    void UnregisterVoxelObject(Byte3 position, CubeEntity cube, GameObject cubeObject);
    /// <summary>
    /// Occupied tells whether the cell lies in the grid, empty whether a cube stands in it.
    /// </summary>
    bool IsVoxelOccupied(Int3 position);
    bool IsVoxelOccupied(Byte3 position);
    bool IsVoxelEmpty(Int3 position);
    bool IsVoxelEmpty(Byte3 position);
    Int3 GetGridPositionFromHit(RaycastHit hit, int offset);
    void SetVoxelsVisible(bool visible);
    Byte3 GetGridSize();
    HashSet<CubeEntity> GetSelectedObjects();
    HashSet<CubeEntity> GetHighlightedObjects();
    void SelectObject(CubeEntity cube);
    void DeselectObject(CubeEntity cube);
    int GetVoxelCount();
    List<GameObject> GetVoxelRenderers(Byte3 position, bool includeSelf, bool includeChildren);
    MachineModel GetMachineModel();
    void RemoveVoxelAt(Byte3 position);
    void ReplaceVoxelObject(Byte3 position, CubeEntity cube, GameObject cubeObject);
    Byte3 GetHoveredVoxel();
    /// <summary>
    /// The Bounds are not returned; they are handed to onComplete, and the method yields an
    /// IEnumerator that can be driven, for example, as a Unity coroutine.
    /// </summary>
    IEnumerator CalculateBoundsAsync(Action<Bounds> onComplete);
    Vector3 GetModelCentre(MachineModel model);
    void AddVoxelAddedListener(Action<Byte3, GridCellView> listener);
    void RemoveVoxelAddedListener(Action<Byte3, GridCellView> listener);
    void AddVoxelRemovedListener(Action<Byte3, GridCellView> listener);
    void RemoveVoxelRemovedListener(Action<Byte3, GridCellView> listener);
    void AddVoxelChangedListener(Action<Byte3, uint> listener);
    void RemoveVoxelChangedListener(Action<Byte3, uint> listener);

    /// <summary>
    /// The object of the cube with this instance id, or null.
    /// </summary>
    GameObject GetCubeObject(int instanceId)
    {
        // Only the selected set is searched, so a cube that is registered but not selected yields
        // null even when its instanceId matches.
        foreach (CubeEntity cube in GetSelectedObjects())
        {
            if (cube.instanceId == instanceId)
            {
                // Returns on the first match, looking the object up again by gridPosition; if two
                // cubes share an id, HashSet enumeration order decides which one wins.
                return GetVoxelObject(cube.gridPosition);
            }
        }
        // Reached when the selected set is empty or holds no cube with this id.
        return null;
    }
}
