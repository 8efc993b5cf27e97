/*
 * Serializable record of six flags, one per face direction of a cube, all set together by the
 * constructor.
 */
using UnityEngine;
using System;

/// <summary>
/// Structure to store what faces a cube contains
/// </summary>
[Serializable]
internal sealed class CubeFaces
{
    public Boolean up;

    public Boolean down;

    public Boolean left;

    public Boolean right;

    public Boolean back;

    public Boolean front;

    /// <summary>
    /// No parameterless constructor is declared, so code must pass all six flags in the order up,
    /// down, left, right, back, front.
    /// </summary>
    public CubeFaces(Boolean up, Boolean down, Boolean left, Boolean right, Boolean back, Boolean front)
    {
        this.up = up;

        this.down = down;

        this.left = left;

        this.right = right;

        this.back = back;

        this.front = front;
    }
}
