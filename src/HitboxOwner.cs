using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Links to a parent and a next owner of the same interface type.
/// </summary>
interface HitboxOwner
{
    Bounds GetBounds();
    List<RoadLink> GetChildren();
    /// <summary>
    /// Length is a double, while weight is a float.
    /// </summary>
    double GetLength();
    bool GetVisible();
    void SetVisible( bool visible );
    bool IsBlocked();
    bool IsLocked();
    HitboxOwner GetParent();
    float GetWeight();
    RoadSegment GetStyle();
    void SetStyle( RoadSegment style );
    HitboxOwner GetNext();
    void ResetState();
}
