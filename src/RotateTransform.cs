/*
 * Sets every target's local rotation to Rotation degrees about Axis each frame, including in the
 * editor.
 */
using UnityEngine;

[ExecuteInEditMode]
internal sealed class RotateTransform : MonoBehaviour
{
    public float Rotation;
    public Vector3 Axis = Vector3.forward;
    public Transform[] TargetTransforms;

    private void Update()
    {
        foreach (var target in TargetTransforms)
            target.localRotation = Quaternion.AngleAxis(Rotation, Axis);
    }
}
