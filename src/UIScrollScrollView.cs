/*
 * Declares an empty OnDrag handler on the drag-scroll view component.
 */
using UnityEngine;

internal class UIScrollScrollView : UIDragScrollView
{
    private void OnDrag(Vector2 delta) { }
}
