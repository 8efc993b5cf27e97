/*
 * Loads a clan and its pending invitations behind a loading screen, then refreshes the clan screen
 * with the result. Execute queues three steps in a SerialTaskCollection so they run in order.
 * First comes the clan request, then the invitations request, whose answer stores the array in
 * _invitations. Last is RefreshClanScreen, which reads that array. Inject must be called before
 * Execute, since LoadClan passes _dependency.First into its request, and failures of either
 * request go to ShowServiceError.
 */
using System.Collections;
using Mothership;
using Svelto.Command;
using Svelto.IoC;
using Svelto.ServiceLayer;
using Svelto.Tasks;

sealed class LoadInvitationsCommand : IInjectableCommand<StringPair3>
{
	ClanScreenPresenter          _socialMessenger;
	LoadingScreenController      _loadingScreen;
	IServiceRequestFactory       _serviceRequestFactory;
	ServiceContext               _requestProvider;
	ServerEndpoint[]             _invitations;
	StringPair3                  _dependency;

	[Inject]
	internal ClanScreenPresenter SocialMessenger
	{
		private get
		{
			return _socialMessenger;
		}
		set
		{
			_socialMessenger = value;
		}
	}

	[Inject]
	internal LoadingScreenController LoadingScreen
	{
		private get
		{
			return _loadingScreen;
		}
		set
		{
			_loadingScreen = value;
		}
	}

	[Inject]
	internal IServiceRequestFactory ServiceRequestFactory
	{
		private get
		{
			return _serviceRequestFactory;
		}
		set
		{
			_serviceRequestFactory = value;
		}
	}

	[Inject]
	internal ServiceContext RequestProvider
	{
		private get
		{
			return _requestProvider;
		}
		set
		{
			_requestProvider = value;
		}
	}

	public void Execute()
	{
		LoadingScreen.Show(StringLookup.Lookup(1458702417), false);

		var tasks = new SerialTaskCollection();
		tasks.Add(LoadClan());
		tasks.Add(LoadInvitations());
		tasks.Add(RefreshClanScreen());
		TaskRunner.Instance.Run(tasks);
	}

	IEnumerator RefreshClanScreen()
	{
		SocialMessenger.SendToClanScreen(new SocialMessage(SocialMessageType.DataNeedsRefreshing, StringLookup.Lookup(1458705490), null));
		SocialMessenger.DispatchSignal(new ItemListHolder(_invitations));

		// An empty list also sends the back-click and all-dealt-with messages to the clan screen.
		if (_invitations.Length == 0)
		{
			SocialMessenger.SendToClanScreen(new SocialMessage(SocialMessageType.SingleTabOnTopBackClicked, string.Empty, null));
			SocialMessenger.SendToClanScreen(new SocialMessage(SocialMessageType.AllInvitationsDealtWith, string.Empty, null));
		}

		// Hides under the same lookup key that Execute showed with.
		LoadingScreen.Hide(StringLookup.Lookup(1458702417));

		yield return null;
	}

	ITask LoadInvitations()
	{
		// Requests are built through RequestProvider cast to the factory interface, and the
		// returned request is itself the task that the serial collection runs.
		var request = ((IServiceRequestFactory)RequestProvider).Create<ClanInvitesRequest>();
		request.SetForceRefresh(true);

		request.SetAnswer(new ServiceAnswer<ServerEndpoint[]>(invitations =>
			{
				Utility.Console.Log(invitations.Length + StringLookup.Lookup(1458709698));
				_invitations = invitations;
			}
			, OnLoadInvitationsFailed));

		return request;
	}

	ITask LoadClan()
	{
		var request = ((IServiceRequestFactory)RequestProvider).Create<LoadClanRequest>();
		request.Inject(_dependency.First);

		// Success needs no action here; only the failure callback does work.
		request.SetAnswer(new ServiceAnswer(() => { }, ShowServiceError));

		return request;
	}

	public void ShowServiceError(ServiceBehaviour behaviour)
	{
		LoadingScreen.Hide(StringLookup.Lookup(1458702417));

		ErrorReporter.pdg(new DialogOptions(behaviour.errorTitle, behaviour.errorBody, behaviour.mainText, behaviour.alternativeText,
			() =>
			{
				// The dialog's main action shows the loading screen again before running the
				// behaviour's own main action, pairing with the hide above.
				LoadingScreen.Show(StringLookup.Lookup(1458702417), false);
				behaviour.MainBehaviour.Invoke();
			}
			, behaviour.Alternative), null, true);
	}

	public ICommand Inject(StringPair3 dependency)
	{
		_dependency = dependency;
		return this;
	}

	void OnLoadInvitationsFailed(ServiceBehaviour behaviour)
	{
		ShowServiceError(behaviour);
	}
}
