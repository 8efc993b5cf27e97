/// <summary>
/// Where a drag of a GUI item is: nothing pressed, pressed, or dragging.
/// </summary>
internal enum DragAndDropState
{
	IDLE,
	CLICK,
	DRAG,
}
