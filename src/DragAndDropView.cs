using UnityEngine;

/// <summary>
/// The root of a screen whose items can be dragged and dropped, holding the controller of the
/// drags.
/// </summary>
internal sealed class DragAndDropView : MonoBehaviour
{
	private DragAndDropController controller;

	public void InjectController(DragAndDropController dragAndDropController)
	{
		controller = dragAndDropController;
	}
}
