using UnityEngine;
using Svelto.IoC;
using Mothership.GUI.Clan;

/// <summary>
/// Binds a received clan confirmation dialog to a new confirmation controller
/// </summary>
internal sealed class ConfirmationDialogBinder : IGameObjectReceiver
{
	[Inject]
	internal IContainer Container { private get; set; }

	public void ReceiveGameObject(GameObject _dialog)
	{
		// Assumes the dialog carries a ConfirmationDialogView; otherwise view is null and the next
		// assignment throws.
		var view = _dialog.GetComponent<ConfirmationDialogView>();
		var controller = Container.Inject(new ConfirmationController());
		view.viewName = StringLookup.Lookup(1458712652);
		// View and controller are linked both ways, view first.
		view.InjectController(controller);
		controller.jco(view);
	}
}
