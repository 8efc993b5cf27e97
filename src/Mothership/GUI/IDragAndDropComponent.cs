namespace Mothership.GUI
{
	/// <summary>
	/// A view that can be dragged, when it holds something to drag.
	/// </summary>
	internal interface IDragAndDropComponent
	{
		bool HasSomethingToDrag();
	}
}
