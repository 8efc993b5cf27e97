/*
 * Describes a road-graph segment: its bounds, link list, length, weight, start and end nodes,
 * partner segment, and marked, warp and reversed flags.
 */
using System.Collections.Generic;
using UnityEngine;

interface HitboxOwner
{
    Bounds GetArea();
    List<RoadLink> GetEdges();
    double GetLength();
    bool IsMarked();
    void SetMarked( bool visible );
    bool IsWarpPath();
    bool IsReversed();
    HitboxOwner GetStartNode();
    float GetWeight();
    RoadSegment GetPartner();
    void SetPartner( RoadSegment style );
    HitboxOwner GetEndNode();
    void ClearEdges();
}
