using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Links to a parent and a next owner of the same interface type.
/// </summary>
interface HitboxOwner
{
    Bounds __n7fb7a9fd42c0fdc2b6ffe63c();
    List<RoadLink> GetEdges();
    /// <summary>
    /// Length is a double, while weight is a float.
    /// </summary>
    double __n11ba636e05ea9e336d956f6a();
    bool __na7fbbe759f3ab4da757b7672();
    void SetMarked( bool visible );
    bool __n89688bd94cdea6d3572cb732();
    bool IsReversed();
    HitboxOwner __ne50eec8efe246ddbabbc2c26();
    float GetWeight();
    RoadSegment __n920360e1d78751efd48cae30();
    void SetPartner( RoadSegment style );
    HitboxOwner __n6a5b42837bf5464f7b40f53a();
    void ClearEdges();
}
