using UnityEngine;

/// <summary>
/// Pairs a Transform with a Material as plain fields.
/// </summary>
struct RailGraphicsHandle
{
    public Transform Transform;
    public Material Material;
}
