/*
 * Wires an add-friend popup when its GameObject is received. It takes the AddFriendView component,
 * creates an AddFriendPresenter through the injected container, and links view and presenter both
 * ways. It then has the factory build five GUI components on the view's placeholder objects: three
 * buttons, a text entry and a text label. Each one is named with a looked-up string, activated and
 * reparented.
 */
using System.Diagnostics;
using Svelto.IoC;
using UnityEngine;
using Mothership;
using Robocraft.GUI;

internal sealed class AddFriendViewInstaller : IGameObjectReceiver
{
	public AddFriendViewInstaller() { }

	[Inject]
	internal IContainer Container
	{
		private get { return this.m_Container; }
		set { this.m_Container = value; }
	}

	[Inject]
	internal GuiComponentFactory ViewFactory
	{
		private get { return this.m_UIFactory; }
		set { this.m_UIFactory = value; }
	}

	public void ReceiveGameObject(GameObject gameObject)
	{
		// The received object is expected to carry an AddFriendView, since every placeholder used
		// below is read from its fields.
		var _popupMenu = gameObject.GetComponent<AddFriendView>();
		// The new presenter is passed through the container, and the returned instance is the one
		// linked to the view.
		var _inviteFriendsController = Container.Inject(new AddFriendPresenter());
		_popupMenu.InjectController(_inviteFriendsController);
		_inviteFriendsController.SetFriendView(_popupMenu);
		// Each button is reparented to its placeholder's parent, which places it in the same part
		// of the hierarchy as the placeholder.
		var _cp = ViewFactory.BuildComponent(GUIComponentType.Button, null, _popupMenu.inviteFriendButton, true);
		_cp.component.SetViewName(StringLookup.Lookup(1458703274));
		_cp.component.Activate();
		_cp.view.ReparentOnly(_popupMenu.inviteFriendButton.transform.parent);
		_cp = ViewFactory.BuildComponent(GUIComponentType.Button, null, _popupMenu.closeFriendInvitationButton, true);
		_cp.component.SetViewName(StringLookup.Lookup(1458703241));
		_cp.component.Activate();
		_cp.view.ReparentOnly(_popupMenu.closeFriendInvitationButton.transform.parent);
		_cp = ViewFactory.BuildComponent(GUIComponentType.Button, null, _popupMenu.dismissButton, true);
		_cp.component.SetViewName(StringLookup.Lookup(1458703339));
		_cp.component.Activate();
		_cp.view.ReparentOnly(_popupMenu.dismissButton.transform.parent);
		_cp = ViewFactory.BuildComponent(GUIComponentType.TextEntry, null, _popupMenu.playerNameTextField, true);
		_cp.component.SetViewName(StringLookup.Lookup(1458703112));
		_cp.component.Activate();
		_cp.view.ReparentOnly(_popupMenu.playerNameTextField.transform.parent);
		// Only the text entry is also moved to the placeholder's world position; the buttons keep
		// wherever the factory put them.
		_cp.gameObject.transform.position = _popupMenu.playerNameTextField.transform.position;
		_cp = ViewFactory.BuildComponent(GUIComponentType.TextLabel, null, _popupMenu.errorLabel, true);
		_cp.component.SetViewName(StringLookup.Lookup(1458703172));
		_cp.component.Activate();
		// The error label goes under the popup root instead of the placeholder's parent, and it
		// starts hidden until something shows it.
		_cp.view.ReparentOnly(gameObject.transform);
		_cp.gameObject.SetActive(false);
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)] IContainer m_Container;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] GuiComponentFactory m_UIFactory;
}
