using UnityEngine;

/// <summary>
/// A GUI item that can be dragged or dropped on: it shows its highlight while the pointer is
/// over it during a drag.
/// </summary>
internal sealed class DragAndDropGUIBehaviourView : MonoBehaviour
{
	public GameObject hoverHighlight;

	public void HandleOnHover(GameObject hovered, bool isHovered)
	{
		if (hoverHighlight != null)
		{
			hoverHighlight.SetActive(isHovered);
		}
	}
}
