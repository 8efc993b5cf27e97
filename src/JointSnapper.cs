/*
 * For each of two transforms that carries a Joint, swaps in whichever of its direct children, or
 * the transform itself, is closest to the other transform. Both positions are read before either
 * swap, so the second search measures against the first transform's original position.
 */
using UnityEngine;

internal sealed class JointSnapper
{
    public static void SnapToNearestChildren(ref Transform first, ref Transform second)
    {
        Vector3 firstPosition = first.position;
        Vector3 secondPosition = second.position;
        if (first.GetComponent<Joint>() != null)
        {
            // The nearest child found here replaces the ref argument.
            first = FindNearestChild(first, secondPosition);
        }
        if (second.GetComponent<Joint>() != null)
        {
            second = FindNearestChild(second, firstPosition);
        }
    }

    public static Transform PassThrough(Transform transform, Vector3 position)
    {
        return transform;
    }

    /// <summary>
    /// The parent is the starting candidate and is kept unless a child is strictly closer; on equal
    /// distances the earlier child wins. Only direct children are checked.
    /// </summary>
    private static Transform FindNearestChild(Transform parent, Vector3 position)
    {
        float nearestDistance = Vector3.Distance(parent.position, position);
        Transform nearest = parent;
        foreach (Transform child in parent)
        {
            float distance = Vector3.Distance(child.position, position);
            if (distance < nearestDistance)
            {
                nearestDistance = distance;
                nearest = child;
            }
        }
        return nearest;
    }
}
