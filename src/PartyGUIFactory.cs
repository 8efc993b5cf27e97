using Mothership.GUI.Party;
using Svelto.Context;
using Svelto.IoC;
using UnityEngine;

/// <summary>
/// Builds the party panel once its object arrives: the panel goes to the party mediator, which
/// starts and stops with the framework, the invitation dialog in it to a new invitation
/// presenter, the party's menu to a menu presenter of its own (the custom game's panel has the
/// shared one), and each member's icon to a presenter of its own.
/// </summary>
internal sealed class PartyGUIFactory : IGameObjectReceiver
{
	[Inject]
	internal IContainer Container { private get; set; }

	[Inject]
	internal IContextNotifer ContextNotifier { private get; set; }

	[Inject]
	internal PartyGUIMediator Mediator { private get; set; }

	public void ReceiveGameObject(GameObject go)
	{
		go.GetComponent<PartyGUIView>().InjectController(Mediator);
		ContextNotifier.AddFrameworkInitializationListener(Mediator);
		ContextNotifier.AddFrameworkDestructionListener(Mediator);
		PartyInvitationPresenter invitation = Container.Inject(new PartyInvitationPresenter());
		ContextNotifier.AddFrameworkDestructionListener(invitation);
		PartyInvitationDialogView dialog = go.GetComponentInChildren<PartyInvitationDialogView>(true);
		dialog.InjectController(invitation);
		invitation.SetDialog(dialog);
		Robocraft.GUI.GenericPopupMenuView menu = go.GetComponentInChildren<Robocraft.GUI.GenericPopupMenuView>(true);
		PartyPopupMenu popup = Container.Inject(new PartyPopupMenu());
		menu.SetViewName(StringLookup.Lookup(1458716760));
		menu.InjectController(popup);
		popup.InitializeView(menu);
		foreach (PartyMemberIconView icon in go.GetComponentsInChildren<PartyMemberIconView>(true))
		{
			PartyMemberIconController iconPresenter = Container.Inject(new PartyMemberIconController());
			ContextNotifier.AddFrameworkDestructionListener(iconPresenter);
			icon.SetPresenter(iconPresenter);
		}
	}
}
