/*
 * One cube face: highlight, vertical and flipped flags and four corners, all starting at zero.
 */
using UnityEngine;

internal sealed class CubeFaceData
{
  public bool IsHighlighted;
  public bool IsVertical;
  public CubeFace Face;
  public bool IsFlipped;
  public Vector3 TopLeft = Vector3.zero;
  public Vector3 TopRight = Vector3.zero;
  public Vector3 BottomLeft = Vector3.zero;
  public Vector3 BottomRight = Vector3.zero;
}
