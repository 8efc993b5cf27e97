/*
 * Ties a grid cell's byte position to its GameObject, its target cube and a visibility flag. Every
 * setter is private, so the values are fixed once the constructor runs, and the coordinate getters
 * read the stored Byte3.
 */
using UnityEngine;

internal sealed class GridCellView
{
    private GameObject _gameObject;
    private CubeEntity _target;
    private bool _visible;
    private Byte3 _cellPosition;

    public GridCellView(GameObject gameObject, CubeEntity target, Byte3 cellPosition, bool visible)
    {
        SetGameObject(gameObject);
        _cellPosition = cellPosition;
        SetVisible(visible);
        SetTarget(target);
    }

    public GameObject GetGameObject()
    {
        return _gameObject;
    }

    private void SetGameObject(GameObject gameObject)
    {
        _gameObject = gameObject;
    }

    public Byte3 GetCellPosition()
    {
        return _cellPosition;
    }

    public CubeEntity GetTarget()
    {
        return _target;
    }

    private void SetTarget(CubeEntity target)
    {
        _target = target;
    }

    public bool IsVisible()
    {
        return _visible;
    }

    private void SetVisible(bool visible)
    {
        _visible = visible;
    }

    /// <summary>
    /// Each coordinate comes back as an int, read from the cell position.
    /// </summary>
    public int GetX()
    {
        return GetCellPosition().x;
    }

    public int GetY()
    {
        return GetCellPosition().y;
    }

    public int GetZ()
    {
        return GetCellPosition().z;
    }

    /// <summary>
    /// Valid only while the GameObject exists and the cell is marked visible.
    /// </summary>
    public bool IsValid()
    {
        // The null check uses Unity's overloaded equality, so a destroyed GameObject also fails
        // it.
        return GetGameObject() != null && IsVisible();
    }
}
