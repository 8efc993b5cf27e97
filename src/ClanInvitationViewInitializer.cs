/*
 * Sets up a clan invitation view when its game object arrives. It takes the ClanInvitationView
 * component, creates an injected ClanInvitePresenter and links the view and presenter in both
 * directions. It then wraps five of the view's objects as named GUI components. The three buttons
 * and the text field are reparented to their current parents, while the error label goes under the
 * received object's own transform.
 */
using Mothership.GUI.Clan;
using Robocraft.GUI;
using Svelto.IoC;
using UnityEngine;

internal sealed class ClanInvitationViewInitializer : IGameObjectReceiver
{
	[Inject]
	internal IContainer Container { private get; set; }

	[Inject]
	internal GuiComponentFactory GuiFactory { private get; set; }

	public void ReceiveGameObject(GameObject gameObject)
	{
		ClanInvitationView view = gameObject.GetComponent<ClanInvitationView>();
		ClanInvitePresenter presenter = Container.Inject(new ClanInvitePresenter());
		view.InjectController(presenter);
		presenter.SetView(view);
		BuildComponent(GUIComponentType.Button, view.inviteClanButton, StringLookup.Lookup(1458713033), view.inviteClanButton.transform.parent);
		BuildComponent(GUIComponentType.Button, view.closeClanInvitationButton, StringLookup.Lookup(1458712894), view.closeClanInvitationButton.transform.parent);
		BuildComponent(GUIComponentType.Button, view.dismissSuccesfulPopupButton, StringLookup.Lookup(1458712862), view.dismissSuccesfulPopupButton.transform.parent);
		BuildComponent(GUIComponentType.TextEntry, view.playerNameTextField, StringLookup.Lookup(1458703112), view.playerNameTextField.transform.parent);
		BuildComponent(GUIComponentType.TextLabel, view.errorLabel, StringLookup.Lookup(1458712755), gameObject.transform);
	}

	/// <summary>
	/// The factory builds the component, which is then named and activated before its view is
	/// reparented. GuiFactory must be injected before ReceiveGameObject runs.
	/// </summary>
	private void BuildComponent(GUIComponentType type, GameObject target, string componentName, Transform parent)
	{
		PlayerViewEntry component = GuiFactory.BuildComponent(type, null, target, true);
		component.component.SetViewName(componentName);
		component.component.Activate();
		component.view.ReparentOnly(parent);
	}
}
