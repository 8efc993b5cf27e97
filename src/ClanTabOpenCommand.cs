/*
 * Opens the clan tab. It shows a loading screen, requests clan data for the aflo value of the
 * LabelPair given to Inject, and on success puts the clan screen into its own-clan view, hides the
 * loading screen and shows a message with the clan name. Inject has to run before Execute, because
 * Execute reads the stored pair. A failed request hides the loading screen and opens an error
 * dialog.
 */
using System;
using Mothership;
using Robocraft.GUI;
using Svelto.Command;
using Svelto.IoC;
using Svelto.ServiceLayer;

internal sealed class ClanTabOpenCommand : IInjectableCommand<LabelPair>, ICommand
{
	[Inject]
	internal ClanScreenPresenter MessageBus { private get; set; }

	[Inject]
	internal LoadingScreenController PanelController { private get; set; }

	[Inject]
	internal IServiceRequestFactory RequestFactory { private get; set; }

	[Inject]
	internal ServiceContext ServiceRequestFactory { private get; set; }

	[Inject]
	internal ICommandFactory CommandFactory { private get; set; }

	public void Execute()
	{
		this.PanelController.Show(StringLookup.Lookup(1458702417), false);
		ClanDataRequest3 request = ((IServiceRequestFactory)this.ServiceRequestFactory).Create<ClanDataRequest3>();
		request.Inject(this.mCommand.aflo);
		request.SetAnswer(new ServiceAnswer<ClanDataAnswer>(delegate(ClanDataAnswer answer)
		{
			// The clan screen gets four messages in this order: close the single tab on top,
			// switch to and select the tab in mChangeTabTypeData, configure own-clan data, then
			// mark invitations as dealt with.
			this.MessageBus.SendToClanScreen(new SocialMessage(SocialMessageType.SingleTabOnTopBackClicked, string.Empty, string.Empty));
			this.MessageBus.SendToClanScreen(new SocialMessage(SocialMessageType.ChangeTabTypeAndSelect, string.Empty, this.mChangeTabTypeData));
			this.MessageBus.SendToClanScreen(new SocialMessage(SocialMessageType.ConfigureYourClanData, string.Empty, null));
			this.MessageBus.SendToClanScreen(new SocialMessage(SocialMessageType.AllInvitationsDealtWith, string.Empty, null));
			this.MessageBus.DispatchSignal<GenericComponentMessage>(new GenericComponentMessage(MessageType.RefreshData, string.Empty, StringLookup.Lookup(1458702413)));
			this.MessageBus.DispatchSignal<ItemListHolder>(new ItemListHolder(null));
			// The same lookup key is used to show and hide the loading screen here, in Execute and
			// in the retry callback.
			this.PanelController.Hide(StringLookup.Lookup(1458702417));
			this.CommandFactory.Build<ShowMessageCommand>().Inject(answer.clanInfo.ClanName).Execute();
		}, new Action<ServiceBehaviour>(this.HandleRequestError)));
		request.Execute();
	}

	public void HandleRequestError(ServiceBehaviour errorResult)
	{
		this.PanelController.Hide(StringLookup.Lookup(1458702417));
		// The dialog's main action shows the loading screen again before invoking the service's
		// main behaviour. The alternative action is passed through unchanged.
		ErrorReporter.pdg(new DialogOptions(errorResult.errorTitle, errorResult.errorBody, errorResult.mainText, errorResult.alternativeText, delegate()
		{
			this.PanelController.Show(StringLookup.Lookup(1458702417), false);
			errorResult.MainBehaviour.Invoke();
		}, errorResult.Alternative), null, true);
	}

	public ICommand Inject(LabelPair input)
	{
		this.mCommand = input;
		return this;
	}

	/// <summary>
	/// Built once per command instance and sent with every ChangeTabTypeAndSelect message.
	/// </summary>
	private ChangeTabTypeData mChangeTabTypeData = new ChangeTabTypeData(0, ClanSectionType.YourClan);

	private LabelPair mCommand;
}
