/*
 * Runs a room service request behind a loading lock. On success it dispatches an item list holder
 * with no items, hides the lock and sends two social messages to the clan screen. On failure it
 * hides the lock and shows the service's error dialog.
 */
using Mothership;
using Robocraft.GUI;
using Svelto.Command;
using Svelto.IoC;
using Svelto.ServiceLayer;

internal sealed class ReturnToHubCommand : IInjectableCommand<string>, ICommand
{
	[Inject]
	internal ClanScreenPresenter Messenger { private get; set; }

	[Inject]
	internal LoadingScreenController ScreenLock { private get; set; }

	[Inject]
	internal ServiceContext RequestFactory { private get; set; }

	public void Execute()
	{
		ScreenLock.Show(StringLookup.Lookup(1458702417), false);
		IRoomAnswerHandler service = ((IServiceRequestFactory)RequestFactory).Create<IRoomAnswerHandler>();
		service.SetAnswer(new ServiceAnswer(delegate
		{
			Messenger.DispatchSignal(new ItemListHolder(null));
			ScreenLock.Hide(StringLookup.Lookup(1458702417));
			Messenger.SendToClanScreen(new SocialMessage(SocialMessageType.SingleTabOnTopBackClicked, string.Empty, null));
			Messenger.SendToClanScreen(new SocialMessage(SocialMessageType.AllInvitationsDealtWith, string.Empty, null));
		}, OnServiceError));
		service.Execute();
	}

	public void OnServiceError(ServiceBehaviour behaviour)
	{
		ScreenLock.Hide(StringLookup.Lookup(1458702417));
		// The dialog's main action shows the lock again before it runs the behaviour's main
		// action; the alternative is passed through as given.
		ErrorReporter.pdg(new DialogOptions(behaviour.errorTitle, behaviour.errorBody, behaviour.mainText, behaviour.alternativeText, delegate
		{
			ScreenLock.Show(StringLookup.Lookup(1458702417), false);
			behaviour.MainBehaviour();
		}, behaviour.Alternative), null, true);
	}

	/// <summary>
	/// Ignores its argument and returns this command, so Execute can be chained onto it.
	/// </summary>
	public ICommand Inject(string useTask)
	{
		return this;
	}
}
