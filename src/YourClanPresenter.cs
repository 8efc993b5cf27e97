using Mothership;
using Mothership.GUI.Social;
using Robocraft.GUI;
using Svelto.Command;
using Svelto.IoC;
using Svelto.ServiceLayer;

/// <summary>
/// Presenter of the clan screen's section that shows a clan: the player's own, or another one that
/// the search opened. Its buttons leave the own clan, join the other one, or open the dialog that
/// invites a player. The clan screen factory registers it for framework destruction; it holds
/// nothing that must be released then.
/// </summary>
internal sealed class YourClanPresenter : ClanSectionPresenter, Svelto.Context.IWaitForFrameworkDestruction
{
	/// <summary>
	/// The clan shown: empty for the player's own.
	/// </summary>
	private string _clanName = string.Empty;

	private YourClanView _view;

	private ClanMemberController _members;

	private ClanMemberList2 _memberHeaders;

	[Inject]
	internal ServiceContext RequestFactory { private get; set; }

	[Inject]
	internal LoadingScreenController LoadingIndicator { private get; set; }

	[Inject]
	internal ClanScreenPresenter ClanScreen { private get; set; }

	[Inject]
	internal ICommandFactory CommandFactory { private get; set; }

	[Inject]
	internal GuiComponentFactory ComponentFactory { private get; set; }

	[Inject]
	internal IServiceRequestFactory WebRequestFactory { private get; set; }

	[Inject]
	internal ChatServiceProvider EventProvider { private get; set; }

	[Inject]
	internal ImageLoader AvatarLoader { private get; set; }

	[Inject]
	internal AvatarObserverHub AvatarObserver { private get; set; }

	public override ClanSectionType SectionType()
	{
		return ClanSectionType.YourClan;
	}

	public void OnFrameworkDestroyed()
	{
	}

	/// <summary>
	/// Its buttons become components named by the clan screens' identifiers, and its player list
	/// the clan's members under their role headers.
	/// </summary>
	public override void SetView(ClanSectionViewBase view)
	{
		base.SetView(view);
		_view = (YourClanView)view;
		BuildButton(_view.leaveButton, ClanGUIStrings.YourClan.LEAVE_BUTTON);
		BuildButton(_view.joinButton, ClanGUIStrings.YourClan.JOIN_BUTTON);
		BuildButton(_view.inviteButton, ClanGUIStrings.YourClan.INVITE_BUTTON);
		EventDispatcher4 events = EventProvider.GetRecord();
		_members = new ClanMemberController(RequestFactory, WebRequestFactory, events, AvatarLoader, AvatarObserver);
		_memberHeaders = new ClanMemberList2(RequestFactory, events);
		ClanPlayersListComponentView listView = _view.GetComponentInChildren<ClanPlayersListComponentView>(true);
		listView.SetListItemTemplate(_view.playerListItemTemplate.name, _view.playerListItemTemplate);
		listView.SetListItemHeader(_view.playerListHeaderItemTemplate, _view.playerListHeaderItemTemplate.name);
		PlayerViewEntry list = ComponentFactory.BuildCustomComponent(StringLookup.Lookup(1458705894), _members, listView.gameObject, false);
		((ClanPlayersListController)list.component).SetHeaderData(_memberHeaders);
		list.component.SetViewName(ClanGUIStrings.YourClan.PLAYER_LIST_INSTANCE);
		list.component.Activate();
	}

	/// <summary>
	/// The headers first, so that the members are listed under them.
	/// </summary>
	private System.Collections.IEnumerator LoadMembers()
	{
		yield return _memberHeaders.WaitForService();
		yield return _members.WaitForService();
	}

	private void BuildButton(UnityEngine.GameObject button, string name)
	{
		PlayerViewEntry entry = ComponentFactory.BuildComponent(GUIComponentType.Button, null, button, false);
		entry.component.SetViewName(name);
		entry.component.Activate();
	}

	/// <summary>
	/// The own clan can be left, another one joined; the members shown are the clan's.
	/// </summary>
	public override void HandleSocialMessage(SocialMessage message)
	{
		if (message.messageDispatched == SocialMessageType.ConfigureYourClanData)
		{
			_clanName = message.extraDetails ?? string.Empty;
			_view.leaveButton.SetActive(_clanName == string.Empty);
			_view.joinButton.SetActive(_clanName != string.Empty);
			ClanViewMode mode = _clanName == string.Empty ? ClanViewMode.YourClan : ClanViewMode.AnotherClan;
			_members.SetViewMode(mode, _clanName);
			_memberHeaders.SetViewMode(mode, _clanName);
			TaskRunner.Instance.Run(LoadMembers());
		}
	}

	public override void HandleGenericMessage(GenericComponentMessage message)
	{
		if (message.Message != MessageType.ButtonClicked)
		{
			return;
		}
		if (message.Originator == ClanGUIStrings.YourClan.LEAVE_BUTTON)
		{
			Leave();
		}
		else if (message.Originator == ClanGUIStrings.YourClan.JOIN_BUTTON)
		{
			Join();
		}
		else if (message.Originator == ClanGUIStrings.YourClan.INVITE_BUTTON)
		{
			// The invite dialog opens on a Show addressed to it.
			DispatchGenericMessage(new GenericComponentMessage(MessageType.Show, StringLookup.Lookup(1458712944), ClanGUIStrings.YourClan.INVITE_BUTTON));
		}
	}

	private void Leave()
	{
		LoadingIndicator.Show(StringLookup.Lookup(1458702417), false);
		((IServiceRequestFactory)RequestFactory).Create<ISessionResetRequest>().SetAnswer(new ServiceAnswer(delegate
		{
			LoadingIndicator.Hide(StringLookup.Lookup(1458702417));
			// Without a clan the first tab creates one.
			ClanScreen.SendToClanScreen(new SocialMessage(SocialMessageType.ClanLeft, string.Empty, null));
			ClanScreen.SendToClanScreen(new SocialMessage(SocialMessageType.ChangeTabTypeAndSelect, string.Empty, new ChangeTabTypeData(0, ClanSectionType.CreateClan)));
		}, OnRequestFailed)).Execute();
	}

	private void Join()
	{
		LoadingIndicator.Show(StringLookup.Lookup(1458702417), false);
		IClanInfoRequest request = ((IServiceRequestFactory)RequestFactory).Create<IClanInfoRequest>();
		request.Inject(_clanName);
		request.SetAnswer(new ServiceAnswer<ClanDataAnswer>(delegate(ClanDataAnswer answer)
		{
			LoadingIndicator.Hide(StringLookup.Lookup(1458702417));
			// The clan joined is now the player's own, shown under the first tab.
			ClanScreen.SendToClanScreen(new SocialMessage(SocialMessageType.SingleTabOnTopBackClicked, string.Empty, null));
			ClanScreen.SendToClanScreen(new SocialMessage(SocialMessageType.ClanJoined, string.Empty, null));
			ClanScreen.SendToClanScreen(new SocialMessage(SocialMessageType.ChangeTabTypeAndSelect, string.Empty, new ChangeTabTypeData(0, ClanSectionType.YourClan)));
			ClanScreen.SendToClanScreen(new SocialMessage(SocialMessageType.ConfigureYourClanData, string.Empty, null));
			CommandFactory.Build<ShowMessageCommand>().Inject(answer.clanInfo.ClanName).Execute();
		}, OnRequestFailed)).Execute();
	}

	private void OnRequestFailed(ServiceBehaviour behaviour)
	{
		LoadingIndicator.Hide(StringLookup.Lookup(1458702417));
		ErrorReporter.pdf(behaviour);
	}
}
