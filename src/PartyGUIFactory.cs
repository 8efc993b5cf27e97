using Mothership.GUI.Party;
using Svelto.Context;
using Svelto.IoC;
using UnityEngine;

/// <summary>
/// Builds the party panel once its object arrives: the panel goes to the party mediator, which
/// starts and stops with the framework, and the invitation dialog in it to a new invitation
/// presenter.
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
	}
}
