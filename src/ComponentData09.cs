using UnityEngine;

/// <summary>
/// The transforms of a wheel: the suspension that rises and falls, the hinge that tilts with it,
/// the node that steers and the wheel that turns.
/// </summary>
internal interface ComponentData09
{
    Transform suspensionTransform { get; }
    Transform hingeTransform { get; }
    Transform steeringNodeTransform { get; }
    Transform wheelToRotateTransform { get; }
}
