/*
 * Serializable set of six face flags. The field initializers set every face to true, then the
 * constructor overwrites all six with its arguments.
 */
using UnityEngine;
using System;

[Serializable]
internal sealed class CubeOccludingFaces
{
    public Boolean up = true;

    public Boolean down = true;

    public Boolean left = true;

    public Boolean right = true;

    public Boolean back = true;

    public Boolean front = true;

    public CubeOccludingFaces(Boolean up, Boolean down, Boolean left, Boolean right, Boolean back, Boolean front)
    {
        this.up = up;
        this.down = down;
        this.left = left;
        this.right = right;
        this.back = back;
        this.front = front;
    }
}
