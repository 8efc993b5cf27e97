using System;
using UnityEngine;

/// <summary>
/// A link between two hitbox nodes (zones or merged segments). Its box holds both nodes; its
/// length grows with the box's share of the whole area and with the empty space in the box, and
/// orders the pending links of NavigationGraphBuilder (index breaks ties), shortest merged first.
/// </summary>
internal sealed class RoadLink : IComparable<RoadLink>
{
    static int _nextIndex;
    readonly int _index;
    readonly CollisionArea _profile;
    HitboxOwner _startNode;
    HitboxOwner _endNode;
    Bounds _area;
    float _boxVolume;
    double _diagonalSqr;
    double _length;

    public RoadLink(HitboxOwner startNode, HitboxOwner endNode, CollisionArea profile)
    {
        _index = _nextIndex++;
        _profile = profile;
        SetUpTraveling(startNode, endNode);
    }

    public static double ajeu(double value, double power)
    {
        return Math.Pow(value, power);
    }

    public int CompareTo(RoadLink other)
    {
        int byLength = _length.CompareTo(other._length);
        return byLength != 0 ? byLength : _index.CompareTo(other._index);
    }

    public int GetIndex() { return _index; }
    public CollisionArea GetProfile() { return _profile; }
    public Bounds GetArea() { return _area; }
    public double GetLength() { return _length; }
    public HitboxOwner GetStartNode() { return _startNode; }
    public HitboxOwner GetEndNode() { return _endNode; }
    /// <summary>Volume of the link's box.</summary>
    public float GetBeginningProportionOfCircum() { return _boxVolume; }
    /// <summary>Squared diagonal of the link's box.</summary>
    public double GetTimeStamp() { return _diagonalSqr; }

    /// <summary>
    /// Joins the two nodes anew and measures the link again; the caller takes it out of the
    /// pending set first, since its length changes.
    /// </summary>
    public void SetUpTraveling(HitboxOwner startNode, HitboxOwner endNode)
    {
        _startNode = startNode;
        _endNode = endNode;
        _area = startNode.GetArea();
        _area.Encapsulate(endNode.GetArea());
        _boxVolume = _area.size.x * _area.size.y * _area.size.z;
        _diagonalSqr = (_area.max - _area.min).sqrMagnitude;
        Bounds whole = _profile.bounds;
        double density = (_boxVolume - (startNode.GetWeight() + endNode.GetWeight())) / (whole.size.x * whole.size.y * whole.size.z);
        if (density > Double.Epsilon)
        {
            density = ajeu(density, 1d / 3d);
        }
        _length = Math.Sqrt(_diagonalSqr / (whole.max - whole.min).sqrMagnitude) * 10d + density * 5d;
    }
}
