/*
 * Builds a node that replaces link a's two end nodes by merging them. The constructor copies a's
 * profile, bounds, length and timestamps, sums the two nodes' weights and makes itself the partner
 * of both. It then collects every other link of either node into its own edge list, calling c on
 * each one and re-pointing it with SetUpTraveling. Finally it drops duplicate and parallel links,
 * calls b for each survivor, and clears both old nodes' edge lists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

internal sealed class RoadSegment : HitboxOwner
{
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    List<RoadLink> _segments;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    double _graphDuration;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    bool _isWarpPath;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    HitboxOwner _nodeA;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    float _pathLength;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    RoadSegment _pathTravel;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    HitboxOwner _nodeB;
    Bounds _graphBounds;
    internal float _beginningProportionOfCircum;
    internal double _timeStamp;
    internal CollisionArea profile;
    internal int index;

    public RoadSegment(RoadLink a, Action<RoadLink> b, Action<RoadLink> c)
    {
        // A new merged node starts marked; IsMarked reads this flag, while IsWarpPath and
        // IsReversed return false regardless.
        SetMarked(true);
        SetEdges(new List<RoadLink>());
        profile = a.GetProfile();
        _graphBounds = a.GetArea();
        SetLength(a.GetLength());
        HitboxOwner startNode = a.GetStartNode();
        HitboxOwner endNode = a.GetEndNode();
        SetStartNode(startNode);
        SetEndNode(endNode);
        // Weights add: nodes of 2.5 and 1.5 give 4.
        SetWeight(startNode.GetWeight() + endNode.GetWeight());
        this._beginningProportionOfCircum = a.GetBeginningProportionOfCircum();
        this._timeStamp = a.GetTimeStamp();
        startNode.SetPartner(this);
        endNode.SetPartner(this);
        // Callback c reaches each collected link before it is re-pointed; b reaches a link only
        // after duplicates are gone.
        AddSegmentTravel(a, c, startNode);
        AddSegmentTravel(a, c, endNode);
        this.ExcludeConflicting();
        List<RoadLink>.Enumerator e = GetEdges().GetEnumerator();
        while (e.MoveNext())
        {
            b(e.Current);
        }
        // The old nodes' edge lists are cleared last, after their links were copied and the
        // callbacks ran.
        startNode.ClearEdges();
        endNode.ClearEdges();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public Bounds GetArea()
    {
        return _graphBounds;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public List<RoadLink> GetEdges()
    {
        return _segments;
    }

    void SetEdges(List<RoadLink> a)
    {
        _segments = a;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public double GetLength()
    {
        return _graphDuration;
    }

    internal void SetLength(double a)
    {
        _graphDuration = a;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetMarked(bool a)
    {
        _isWarpPath = a;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public bool IsMarked()
    {
        return _isWarpPath;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public bool IsWarpPath()
    {
        return false;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public bool IsReversed()
    {
        return false;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public HitboxOwner GetStartNode()
    {
        return _nodeA;
    }

    void SetStartNode(HitboxOwner a)
    {
        _nodeA = a;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public float GetWeight()
    {
        return _pathLength;
    }

    internal void SetWeight(float a)
    {
        _pathLength = a;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public RoadSegment GetPartner()
    {
        return _pathTravel;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetPartner(RoadSegment a)
    {
        _pathTravel = a;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public HitboxOwner GetEndNode()
    {
        return _nodeB;
    }

    void SetEndNode(HitboxOwner a)
    {
        _nodeB = a;
    }

    /// <summary>
    /// Sets the edge list to null, so GetEdges then returns null and any later traversal of, or Add
    /// to, this segment's edges throws NullReferenceException.
    /// </summary>
    public void ClearEdges()
    {
        SetEdges(null);
    }

    /// <summary>
    /// Removes later links joining the same pair of nodes in either direction, keeping the first
    /// one found; distinct links sharing an index are never treated as duplicates.
    /// </summary>
    void ExcludeConflicting()
    {
        int i;
        // Count is re-read on each pass because removals shrink the list.
        for (i = 0; i < GetEdges().Count; i++)
        {
            RoadLink gd = GetEdges()[i];
            for (int j = i + 1; j < GetEdges().Count; j++)
            {
                RoadLink gd1 = GetEdges()[j];
                // The same link can be collected from both old nodes, giving two references to one
                // object.
                if (gd1 == gd)
                {
                    // j-- makes the inner loop look at position j again after the removal.
                    TransformUtility.EliminateStrict<RoadLink>(GetEdges(), j--);
                }
                else if (gd.GetIndex() != gd1.GetIndex())
                {
                    if ((gd1.GetStartNode() == gd.GetStartNode() && gd1.GetEndNode() == gd.GetEndNode()) || (gd1.GetStartNode() == gd.GetEndNode() && gd1.GetEndNode() == gd.GetStartNode()))
                    {
                        TransformUtility.EliminateStrict<RoadLink>(GetEdges(), j--);
                        // A removed parallel link must also be present in its end node's edge
                        // list; if Remove finds nothing there, an exception is thrown.
                        if (!gd1.GetEndNode().GetEdges().Remove(gd1))
                            throw new Exception(StringLookup.Lookup(1458816802));
                    }
                }
            }
        }
    }

    /// <summary>
    /// Walks c's links, skipping a itself. Each link is re-pointed to this segment and to its
    /// endpoint on the far side from c, then appended here.
    /// </summary>
    void AddSegmentTravel(RoadLink a, Action<RoadLink> b, HitboxOwner c)
    {
        List<RoadLink> nodeSegments = c.GetEdges();
        for (int i = 0; i < nodeSegments.Count; i++)
        {
            RoadLink gd = nodeSegments[i];
            if (gd == a)
                continue;
            b(gd);
            if (gd.GetStartNode() == c)
            {
                gd.SetUpTraveling(this, gd.GetEndNode());
            }
            else
            {
                gd.SetUpTraveling(this, gd.GetStartNode());
            }
            GetEdges().Add(gd);
        }
    }
}
