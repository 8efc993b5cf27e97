/*
 * Drives the social panel. It shows or hides the view as the main screen comes and goes, and turns
 * incoming messages into broadcasts on the view. It also keeps the party-invite indicator current
 * by broadcasting SocialReceivedPartyInviteMessage through a SignalChain. SetView must be called
 * before the screen-change callback fires or the framework initializes, since both use the view.
 * RegisterListeners hooks the framework callbacks: OnFrameworkInitialized builds the chain,
 * subscribes to invite events and loads pending invites, and OnFrameworkDestroyed disposes the
 * dispatcher.
 */
using UnityEngine;
using Svelto.Command;
using Svelto.Context;
using Svelto.IoC;
using Svelto.ServiceLayer;
using Svelto.SignalChain;
using Robocraft.GUI;
using Mothership;
using Mothership.GUI.Social;
using System;

internal sealed class SocialPresenter : IInitialize, IWaitForFrameworkDestruction, IWaitForFrameworkInitialization
{
	[Inject]
	internal GuiScreenService FeatureToggles
	{
		private get;
        set;
	}

	[Inject]
	internal LoadingScreenController LoadingIndicator
	{
		private get;
        set;
	}

	[Inject]
	internal ServiceContext ServiceFactory
	{
		private get;
        set;
	}

	[Inject]
	internal ICommandFactory CommandFactory
	{
		private get;
        set;
	}

	[Inject]
	internal ChatServiceProvider ChatServiceProvider
	{
		private get;
        set;
	}

	[Inject]
	internal CommandRouter PartyService
	{
		private get;
        set;
	}

	[Inject]
	internal IModeSwitcher MessageBus
	{
		private get;
        set;
	}

	private SignalChain signalChain;

	private EventDispatcher4 eventDispatcher;

	private SocialGUIView view;

	public void OnDependenciesInjected()
	{
		// The enabled message is sent after the view is activated and the disabled message before
		// it is deactivated, so both are sent while the GameObject is active.
		FeatureToggles.AddScreenChanged(delegate
		{
			if (FeatureToggles.IsMainScreenCurrent())
			{
				((Component)view).gameObject.SetActive(true);
				view.DeepBroadcast(new SocialMessage(SocialMessageType.SocialViewEnabled, string.Empty, null));
			}
			else
			{
				view.DeepBroadcast(new SocialMessage(SocialMessageType.SocialViewDisabled, string.Empty, null));
				((Component)view).gameObject.SetActive(false);
			}
		});
	}

	public void OnFrameworkDestroyed()
	{
		// eventDispatcher is set only in OnFrameworkInitialized, so this throws
		// NullReferenceException if destruction comes before initialization.
		eventDispatcher.Dispose();
	}

	public void OnFrameworkInitialized()
	{
		// The chain is rooted at the view's transform, so view must already be set.
		signalChain = new SignalChain(view.transform);
		eventDispatcher = ChatServiceProvider.GetRecord();
		eventDispatcher.Subscribe<InviteReceivedEvent, InviteRequestResponse>(ReceivedInvites, null);
		eventDispatcher.Subscribe<RequestDeclinedEvent, string>(InviteDeclined, null);
		// Turns the indicator off only when the joining user is the local user, with Ready status
		// and result code 0.
		eventDispatcher.Subscribe<InviteAcceptedEvent, string, InviteResult>(delegate(string userWhoJoinedPlatoon, InviteResult inviteResult)
		{
			if (userWhoJoinedPlatoon.Equals(Authentication.User.Instance().Username, StringComparison.InvariantCultureIgnoreCase) && inviteResult.Status == PlayerQueueEntry.PlayerStatus.Ready && (int)inviteResult.ResultCode == 0)
			{
				signalChain.DeepBroadcast(new SocialReceivedPartyInviteMessage(false));
			}
		}, null);
		// Queries pending invites once at start-up, alongside the event subscriptions above.
		LoadReceivedInvites();
	}

	/// <summary>
	/// Dispatches on the message's runtime type; only the first matching branch runs.
	/// </summary>
	public void HandleMessage(object message)
	{
		if (message is GenericComponentMessage)
		{
			GenericComponentMessage genericComponentMessage = message as GenericComponentMessage;
			if (genericComponentMessage.Message == MessageType.ButtonClicked)
			{
				// A click on the clan or friends section title maximizes that section.
				if (genericComponentMessage.Originator == "#SocialGUI_ClanSectionTitle.SMALL")
				{
					view.DeepBroadcast(new SocialMessage(SocialMessageType.MaximizeClanScreen, string.Empty, null));
				}
				if (genericComponentMessage.Originator == "#SocialGUI_FriendsSectionTitle.SMALL")
				{
					view.DeepBroadcast(new SocialMessage(SocialMessageType.MaximizeFriendScreen, string.Empty, null));
				}
			}
		}
		else if (message is Payload)
		{
			// A Payload of kind 3 closes the social screens, with DoubleClicked as the message
			// text.
			if (((Payload)message).GetKind() == (Payload.ChatEventType)3)
			{
				view.DeepBroadcast(new SocialMessage(SocialMessageType.CloseSocialScreens, "DoubleClicked", null));
			}
		}
		else if (message is SocialMessage)
		{
			SocialMessage socialMessage = message as SocialMessage;
			// Joining, leaving or creating a clan refreshes the data of both section titles.
			if (socialMessage.messageDispatched == SocialMessageType.ClanJoined || socialMessage.messageDispatched == SocialMessageType.ClanLeft || socialMessage.messageDispatched == SocialMessageType.ClanCreated)
			{
				view.DeepBroadcast(new GenericComponentMessage(MessageType.RefreshData, "#SocialGUI_ClanSectionTitle.SMALL", "#SocialGUI_FriendsSectionTitle.SMALL"));
			}
		}
		else if (message is SessionNameHolder)
		{
			SessionNameHolder sessionNameHolder = message as SessionNameHolder;
			JoinCustomGame(sessionNameHolder.GetName());
		}
	}

	public void RegisterListeners(IContextNotifer contextNotifer)
	{
		contextNotifer.AddFrameworkInitializationListener(this);
		contextNotifer.AddFrameworkDestructionListener(this);
	}

	public void SetView(SocialGUIView socialGUIView)
	{
		view = socialGUIView;
	}

	internal void HandleMouseClick()
	{
		// Acts only on the frame the left button goes down. ProcessBuildModeClick runs on every
		// such click, inside the panel or not.
		if (Input.GetMouseButtonDown(0))
		{
			GameObject gameObject = UICamera.hoveredObject;
			if (gameObject == null || !GameobjectIsInSocial(gameObject))
			{
				view.DeepBroadcast(new SocialMessage(SocialMessageType.ClickedOutsideSocial, string.Empty, null));
			}
			BuildModeClickGuard.ProcessBuildModeClick(gameObject, view.transform.parent, FeatureToggles, MessageBus);
		}
	}

	private bool GameobjectIsInSocial(GameObject gameObject)
	{
		// Tests against the view's parent, so objects under that parent but outside the view
		// itself also count as inside.
		return SocialReasonMessages.IsDescendantOf(view.transform.parent, gameObject.transform);
	}

	private void JoinCustomGame(string sessionId)
	{
		CommandFactory.Build<JoinCustomGameCommand>().WithSessionId(sessionId).Execute();
	}

	private void ReceivedInvites(InviteRequestResponse notification)
	{
		signalChain.DeepBroadcast(new SocialReceivedPartyInviteMessage(true));
	}

	private void InviteDeclined(string username)
	{
		// A decline by someone else turns the indicator off; the local user's own decline leaves
		// it unchanged.
		if (!username.Equals(Authentication.User.Instance().Username, StringComparison.InvariantCultureIgnoreCase))
		{
			signalChain.DeepBroadcast(new SocialReceivedPartyInviteMessage(false));
		}
	}

	private void LoadReceivedInvites()
	{
		// The loading indicator is hidden on both success and failure. A non-null response turns
		// the invite indicator on.
		LoadingIndicator.Show("Friend_Earliest_Invitation", false);
		((IServiceRequestFactory)ServiceFactory).Create<CheckMembershipRequest>().SetAnswer(new ServiceAnswer<InviteRequestResponse>(delegate(InviteRequestResponse notification)
		{
			signalChain.DeepBroadcast(new SocialReceivedPartyInviteMessage(notification != null));
			LoadingIndicator.Hide("Friend_Earliest_Invitation");
		}, delegate(ServiceBehaviour serviceBehaviour)
		{
			LoadingIndicator.Hide("Friend_Earliest_Invitation");
			EarliestSessionInviteRequestFailure(serviceBehaviour);
		})).Execute();
	}

	private void EarliestSessionInviteRequestFailure(ServiceBehaviour serviceBehaviour)
	{
		// Error code 39 is ignored; any other failure opens a dialog with the service's error
		// title and body.
		if (serviceBehaviour.errorCode != 39)
		{
			ErrorReporter.pdg(new DialogOptions(serviceBehaviour.errorTitle, serviceBehaviour.errorBody), null, true);
		}
	}
}
