using UnityEngine;

/// <summary>
/// Value-type fields only, so each copy is independent of the original.
/// </summary>
struct WheelDataSnapshot
{
    public float Travel;
    public float Speed;
    public Vector3 Position;
    public float Force;
    public Vector3 Normal;
}
