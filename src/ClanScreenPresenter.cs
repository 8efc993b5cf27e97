/*
 * Presents the clan screen through two tab slots and a single-tab-on-top mode. It shows a section
 * by sending an activate SocialMessage to the bound ClanScreen. Server results and signals keep
 * track of whether the player has a clan and pending invitations. These flags decide which section
 * opens when the screen is maximized. HandleSocialMessage is the main entry point: it maps each
 * message type to changes of tab slots, visibility and screen lock. BindScreen must be called
 * before any method that touches mainScreen. LoadClanRoutine fetches clan info and invitations in
 * parallel, and their callbacks set the flags.
 */
using System;
using System.Collections;
using Mothership;
using SocialServiceLayer;
using Svelto.IoC;
using Svelto.ServiceLayer;
using Svelto.SignalChain;
using Svelto.Tasks;
using UnityEngine;

internal sealed class ClanScreenPresenter : IInitialize, IClanScreenController
{
	/// <summary>
	/// Static, so once any instance receives clan info it stays true for every instance.
	/// </summary>
	private static bool clanInfoHasBeenFetched;

	private BubbleSignal<PopupSignal> signalChain;

	/// <summary>
	/// True while a single section is shown on top with the tab bar hidden; DoWeShowMyScreen then
	/// reopens currentSectionToSwitchTo instead of the tabs.
	/// </summary>
	private bool isOnlyTabOpen;

	private ClanSectionType currentSectionToSwitchTo;

	private bool currentClanExists;

	private bool hasPendingInvitations;

	/// <summary>
	/// Index, 0 or 1, into currentSections of the tab currently selected; ShowSection uses it
	/// whenever the two-tab view is restored.
	/// </summary>
	private int secondTabIndex;

	private ClanScreen mainScreen;

	private EventDispatcher4 eventDispatcher;

	/// <summary>
	/// This and invitationsReceived are cleared at the start of LoadClanRoutine and set by the two
	/// request callbacks.
	/// </summary>
	private bool dataReceived;

	private bool invitationsReceived;

	/// <summary>
	/// Defaults to an empty delegate so DoWeShowMyScreen can invoke it with no subscriber.
	/// </summary>
	public Action<IAnchorUISource> AnchorUIChanged = delegate(IAnchorUISource source)
	{
	};

	private ClanSectionType[] currentSections = new ClanSectionType[2];

	/// <summary>
	/// Cleared when a new clan avatar is selected and restored at end of frame, so a
	/// ClickedOutsideSocial in that frame does not close the screen.
	/// </summary>
	private bool canCheckForCloseFromClick = true;

	[Inject]
	public LoadingScreenController ProgressTracker { private get; set; }

	[Inject]
	public GuiScreenService Navigator { private get; set; }

	[Inject]
	public IServiceRequestFactory RequestFactory { private get; set; }

	[Inject]
	public ServiceContext ServiceFactory { private get; set; }

	[Inject]
	public ChatServiceProvider DataService { private get; set; }

	public void OnDependenciesInjected()
	{
		// Default layout: tab 0 creates a clan, tab 1 searches, tab 0 selected, not in single-tab
		// mode.
		this.currentSections[0] = ClanSectionType.CreateClan;
		this.currentSections[1] = ClanSectionType.SearchClan;
		this.secondTabIndex = 0;
		this.isOnlyTabOpen = false;
		this.currentSectionToSwitchTo = ClanSectionType.YourClan;
		this.eventDispatcher = this.DataService.GetRecord();
		// Any non-empty invitation array marks invitations pending; an empty one clears the flag.
		this.eventDispatcher.Subscribe<InvitesLoadedSignal, ServerEndpoint, ServerEndpoint[]>(delegate(ServerEndpoint invitation, ServerEndpoint[] invitations)
		{
			if (invitations.GetLength(0) == 0)
			{
				this.hasPendingInvitations = false;
			}
			else
			{
				this.hasPendingInvitations = true;
			}
		}, null);
		this.eventDispatcher.Subscribe<IEventSubscriber, ServerEndpoint[]>(new Action<ServerEndpoint[]>(this.ClanInvitationsFetched), null);
	}

	public void BindScreen(ClanScreen clanScreen)
	{
		this.mainScreen = clanScreen;
		this.signalChain = new BubbleSignal<PopupSignal>(this.mainScreen.transform);
		this.ConfigureScreen();
	}

	public bool IsScreenActive()
	{
		return this.mainScreen.IsActive();
	}

	public void HandleSocialMessage(SocialMessage socialMessage)
	{
		switch (socialMessage.messageDispatched)
		{
		case SocialMessageType.ClanLeft:
			this.currentClanExists = false;
			this.BubbleMessage(socialMessage);
			break;
		case SocialMessageType.ClanJoined:
			this.currentClanExists = true;
			this.BubbleMessage(socialMessage);
			break;
		case SocialMessageType.ClanCreated:
			this.currentClanExists = true;
			this.BubbleMessage(socialMessage);
			break;
		case SocialMessageType.AllInvitationsDealtWith:
			this.hasPendingInvitations = false;
			break;
		case SocialMessageType.SingleTabOnTopBackClicked:
			this.TurnOffSingleTabOnTop();
			// Leaving single-tab mode returns to whichever of the two tabs was last selected.
			this.ShowSection(this.currentSections[this.secondTabIndex], new FlagPair2(false, true));
			break;
		case SocialMessageType.ChangeTabTypeAndBringToTop:
		{
			ChangeTabTypeData changeTabTypeData = socialMessage.extraData as ChangeTabTypeData;
			this.ShowSection(changeTabTypeData.typeToChangeTo, new FlagPair2(true, false));
			this.TurnOnSingleTabOnTop(changeTabTypeData.typeToChangeTo, true);
			break;
		}
		case SocialMessageType.ChangeTabTypeAndSelect:
		{
			ChangeTabTypeData changeTabTypeData2 = socialMessage.extraData as ChangeTabTypeData;
			this.ChangeTabType(changeTabTypeData2.tabIndex, changeTabTypeData2.typeToChangeTo);
			this.ApplyMapButtonState(changeTabTypeData2.tabIndex);
			break;
		}
		case SocialMessageType.MaximizeClanScreen:
			this.DoWeShowMyScreen();
			break;
		case SocialMessageType.MaximizeFriendScreen:
			this.CloseDownMyScreen();
			break;
		case SocialMessageType.SelectTab1:
			this.ApplyMapButtonState(0);
			break;
		case SocialMessageType.SelectTab2:
			this.ApplyMapButtonState(1);
			break;
		case SocialMessageType.CloseSocialScreens:
			// Closes only when the message's extra details match this looked-up string; other
			// close requests are ignored here.
			if (socialMessage.extraDetails == StringLookup.Lookup(1458705752))
			{
				this.CloseDownMyScreen();
			}
			break;
		case SocialMessageType.ClickedOutsideSocial:
			if (this.canCheckForCloseFromClick)
			{
				this.CloseDownMyScreen();
			}
			break;
		case SocialMessageType.NewClanAvatarSelected:
			this.canCheckForCloseFromClick = false;
			// WaitPlease re-enables click-to-close after the end of the current frame.
			TaskRunner.Instance.Run(new Func<IEnumerator>(this.WaitPlease));
			break;
		case SocialMessageType.SingleTabOnTopCloseClicked:
			this.TurnOffSingleTabOnTop();
			this.DoWeShowMyScreen();
			break;
		case SocialMessageType.SocialViewDisabled:
			if (this.mainScreen.IsActive())
			{
				this.CloseDownMyScreen();
			}
			break;
		case SocialMessageType.Refresh:
			break;
		}
	}

	public void SendToClanScreen(SocialMessage message)
	{
		if (message != null)
		{
			this.mainScreen.SendClanMessage(message);
		}
	}

	public void DispatchSignal<M>(M clanMessage)
	{
		this.signalChain.Dispatch<M>(clanMessage);
	}

	public void BubbleMessage(SocialMessage socialMessage)
	{
		this.mainScreen.BubbleUpSocialMessage(socialMessage);
	}

	public void ShowSection(ClanSectionType clanType, FlagPair2 targetComponent)
	{
		SocialMessage aClanMessage = null;
		// Section types not listed produce no message, and the null check below then skips
		// sending.
		switch (clanType)
		{
		case ClanSectionType.CreateClan:
			aClanMessage = new SocialMessage(SocialMessageType.ActivateCreateClanTab, string.Empty, targetComponent);
			break;
		case ClanSectionType.SearchClan:
			aClanMessage = new SocialMessage(SocialMessageType.ActivateSearchClansTab, string.Empty, targetComponent);
			break;
		case ClanSectionType.YourClan:
			aClanMessage = new SocialMessage(SocialMessageType.ActivateYourClanTab, string.Empty, targetComponent);
			break;
		case ClanSectionType.ClanInvites:
			aClanMessage = new SocialMessage(SocialMessageType.ActivateClanInvitesTab, string.Empty, targetComponent);
			break;
		}
		if (aClanMessage != null)
		{
			this.mainScreen.SendClanMessage(aClanMessage);
		}
	}

	public IEnumerator LoadClanRoutine()
	{
		// Both flags are reset so the wait loop below reflects only this load.
		this.dataReceived = this.invitationsReceived = false;
		this.ProgressTracker.Show(StringLookup.Lookup(1458705719), false);
		ClanInfoRequest clanInfoTask = ((IServiceRequestFactory)this.ServiceFactory).Create<ClanInfoRequest>();
		((IAnswerOnComplete<ClanInfo>)clanInfoTask).SetAnswer(new ServiceAnswer<ClanInfo>(new Action<ClanInfo>(this.ClanInfoFetched), new Action<ServiceBehaviour>(this.ClanInformationFailedExchange)));
		ClanInvitesRequest membershipTask = ((IServiceRequestFactory)this.ServiceFactory).Create<ClanInvitesRequest>();
		((IAnswerOnComplete<ServerEndpoint[]>)membershipTask).SetAnswer(new ServiceAnswer<ServerEndpoint[]>(new Action<ServerEndpoint[]>(this.InvitationsRequestCompleted), new Action<ServiceBehaviour>(this.ClanInformationFailedExchange)));
		ParallelTaskCollection loadTasks = new ParallelTaskCollection(new IEnumerator[]
		{
			new TaskWrapper((ITask)clanInfoTask),
			new TaskWrapper((ITask)membershipTask)
		});
		yield return loadTasks;
		// Waits only when clan info arrived but invitations have not. If clan info failed,
		// dataReceived stays false and the loop exits at once.
		while (this.dataReceived && !this.invitationsReceived)
		{
			Utility.Console.LogWarning(StringLookup.Lookup(1458705688));
			yield return null;
		}
		Utility.Console.Log(StringLookup.Lookup(1458705779));
		this.ProgressTracker.Hide(StringLookup.Lookup(1458705719));
	}

	void ClanInvitationsFetched(ServerEndpoint[] invitations)
	{
		if (invitations.GetLength(0) == 0)
		{
			this.hasPendingInvitations = false;
		}
		else
		{
			this.hasPendingInvitations = true;
		}
	}

	void TurnOffSingleTabOnTop()
	{
		this.isOnlyTabOpen = false;
		this.mainScreen.SetSingleTabHeaderVisible(false);
		this.mainScreen.SetTabsVisibile(true);
	}

	void DoWeShowMyScreen()
	{
		// Fires on every call, whether this call opens or closes the screen.
		this.AnchorUIChanged(this.mainScreen);
		if (!this.mainScreen.IsActive())
		{
			if (!this.isOnlyTabOpen)
			{
				this.ConfigureScreenForTwoBtns();
			}
			// Priority when opening: pending invitations first as a single tab, then a previous
			// single tab, otherwise the selected tab of the pair.
			if (this.hasPendingInvitations)
			{
				this.ShowSection(ClanSectionType.ClanInvites, new FlagPair2(true, false));
				this.TurnOnSingleTabOnTop(ClanSectionType.ClanInvites, false);
			}
			else if (this.isOnlyTabOpen)
			{
				this.ShowSection(this.currentSectionToSwitchTo, new FlagPair2(false, false));
				// The single-tab header shows for every section except the invites section.
				this.TurnOnSingleTabOnTop(this.currentSectionToSwitchTo, this.currentSectionToSwitchTo != ClanSectionType.ClanInvites);
			}
			else
			{
				this.ShowSection(this.currentSections[this.secondTabIndex], null);
			}
			this.mainScreen.ShowMainPanel();
			// Adds a screen lock that CloseDownMyScreen removes, so opening and closing stay
			// paired.
			this.Navigator.AddScreenLock(this);
		}
		else
		{
			this.CloseDownMyScreen();
		}
	}

	IEnumerator WaitPlease()
	{
		yield return new WaitForEndOfFrame();
		this.canCheckForCloseFromClick = true;
		yield break;
	}

	void InvitationsRequestCompleted(ServerEndpoint[] invitations)
	{
		this.invitationsReceived = true;
		this.hasPendingInvitations = invitations.GetLength(0) != 0;
	}

	void ClanInfoFetched(ClanInfo clanInfo)
	{
		this.dataReceived = true;
		if (clanInfo == null)
		{
			this.currentClanExists = false;
		}
		else
		{
			this.currentClanExists = true;
		}
		if (!ClanScreenPresenter.clanInfoHasBeenFetched)
		{
			ClanScreenPresenter.clanInfoHasBeenFetched = true;
		}
	}

	void ConfigureScreenForTwoBtns()
	{
		if (!this.currentClanExists)
		{
			this.ChangeTabType(0, ClanSectionType.CreateClan);
		}
		else
		{
			this.SendToClanScreen(new SocialMessage(SocialMessageType.ConfigureYourClanData, string.Empty, null));
			this.ChangeTabType(0, ClanSectionType.YourClan);
		}
		this.ConfigureScreen();
	}

	void ClanInformationFailedExchange(ServiceBehaviour behaviour)
	{
		this.ProgressTracker.Hide(StringLookup.Lookup(1458702417));
		string tryAgainText = "generic_retry";
		// Retry reshows the loading overlay and reruns the failed request through
		// behaviour.MainBehaviour; the other button runs behaviour.Alternative.
		ErrorReporter.pdg(new DialogOptions(behaviour.errorTitle, behaviour.errorBody, tryAgainText, behaviour.alternativeText, delegate()
		{
			this.ProgressTracker.Show(StringLookup.Lookup(1458702417), false);
			behaviour.MainBehaviour();
		}, behaviour.Alternative), null, true);
	}

	void CloseDownMyScreen()
	{
		// The active check keeps a second close from sending ClanScreenClosed again or removing
		// the lock twice.
		if (this.mainScreen.IsActive())
		{
			SocialMessage socialMessage = new SocialMessage(SocialMessageType.ClanScreenClosed, string.Empty, null);
			this.mainScreen.SendClanMessage(socialMessage);
			this.mainScreen.BubbleUpSocialMessage(socialMessage);
			this.Navigator.RemoveScreenLock(this);
			this.mainScreen.HideMainPanel();
		}
	}

	void TurnOnSingleTabOnTop(ClanSectionType defaultTab, bool showInviteTabOption)
	{
		this.isOnlyTabOpen = true;
		this.currentSectionToSwitchTo = defaultTab;
		this.mainScreen.SetSingleTabHeaderVisible(showInviteTabOption);
		this.mainScreen.SetTabsVisibile(false);
	}

	void ChangeTabType(int tabIndex, ClanSectionType newType)
	{
		this.currentSections[tabIndex] = newType;
		this.ConfigureScreen();
		// A changed slot is shown at once only if it is the selected tab; otherwise just its label
		// updates.
		if (this.secondTabIndex == tabIndex)
		{
			this.ShowSection(this.currentSections[tabIndex], null);
		}
	}

	void ApplyMapButtonState(int index)
	{
		this.mainScreen.SetSingleTabActive(index);
		this.secondTabIndex = index;
		this.ShowSection(this.currentSections[index], null);
	}

	void ConfigureScreen()
	{
		// Fixed at two because currentSections always holds exactly two slots.
		for (int i = 0; i < 2; i++)
		{
			switch (this.currentSections[i])
			{
			case ClanSectionType.CreateClan:
				this.mainScreen.SetTabLabel(i, StringTableBase<StringTable>.Instance.GetString("clans_create_clan_title"));
				break;
			case ClanSectionType.SearchClan:
				this.mainScreen.SetTabLabel(i, StringTableBase<StringTable>.Instance.GetString("clans_social_search_clans_title"));
				break;
			case ClanSectionType.YourClan:
				this.mainScreen.SetTabLabel(i, StringTableBase<StringTable>.Instance.GetString("clans_your_clan_title"));
				break;
			case ClanSectionType.ClanInvites:
				this.mainScreen.SetTabLabel(i, StringTableBase<StringTable>.Instance.GetString("social_clan_invite_title"));
				break;
			}
		}
	}

	public void HandleScreenSizeChange(int previousHeight, int newHeight)
	{
		// Acts only when the height crosses the switch height. Example with a switch height of
		// 600: 720 to 600 minimizes, 600 to 601 maximizes, and 720 to 700 does nothing.
		if (previousHeight > this.mainScreen.screenSizeSwitchHeight && newHeight <= this.mainScreen.screenSizeSwitchHeight)
		{
			this.mainScreen.Minimize();
		}
		else if (previousHeight <= this.mainScreen.screenSizeSwitchHeight && newHeight > this.mainScreen.screenSizeSwitchHeight)
		{
			this.mainScreen.Maximize();
		}
	}

	public void Close()
	{
		this.CloseDownMyScreen();
	}
}
