/*
 * Drives a clan notifications box. When the box is set, it binds a number label, requests clan
 * info and subscribes to clan member and invite events. The clan info answer picks the branch:
 * with a clan the label shows and members refresh; with none the label hides and pending invites
 * switch on the alert. Member changes update the data source and broadcast a RefreshData message
 * carrying the box name, while invite lists toggle the alert. The dispatcher obtained in
 * SetNotificationsBox is disposed when the framework is destroyed.
 */
using System;
using UnityEngine;
using Svelto.Context;
using Svelto.IoC;
using Svelto.ServiceLayer;
using Svelto.Tasks;
using SocialServiceLayer;
using Robocraft.GUI;
using Mothership.GUI.Social;

internal sealed class ClanNotificationsPresenter : NotificationsBoxPresenter, IWaitForFrameworkDestruction
{
	[Inject]
	internal ServiceContext RequestFactory { private get; set; }

	[Inject]
	internal NumberLabelPresenter ViewBinder { private get; set; }

	[Inject]
	internal ChatServiceProvider DisposableFactory { private get; set; }

	public void OnFrameworkDestroyed()
	{
		_eventDispatcher.Dispose();
	}

	/// <summary>
	/// Posts a Fabric PlaySound event with the view object as its target.
	/// </summary>
	public override void InitializeView(GameObject view)
	{
		Fabric.EventManager.Instance.PostEvent(AudioFabricEvent.StringEvents[132], Fabric.EventAction.PlaySound, null, view);
	}

	public override void SetNotificationsBox(NotificationsBoxView box)
	{
		base.SetNotificationsBox(box);
		// The data source must exist before ShowNumber binds it, and before any member event
		// reaches UpdateFromItems.
		_dataSource = new ServiceRequestHandler(RequestFactory);
		ViewBinder.ShowNumber(box, _dataSource, 0);
		LoadClanInfo();
		// The dispatcher must be assigned here, before SubscribeToEvents registers handlers on it.
		_eventDispatcher = DisposableFactory.GetRecord();
		SubscribeToEvents();
	}

	public override void HandleGenericMessage(GenericComponentMessage message)
	{
		base.HandleGenericMessage(message);
		// Clan info is requested again on every show, so the label and alert match the current
		// membership each time the box opens.
		if (message.Message == MessageType.Show)
			LoadClanInfo();
	}

	public override void HandleOtherMessage(object message)
	{
		if (message is ItemListHolder)
			OnInvitesChanged((message as ItemListHolder).GetItems());
	}

	private void LoadClanInfo()
	{
		ClanInfoRequest request = ((IServiceRequestFactory)RequestFactory).Create<ClanInfoRequest>();
		((IAnswerOnComplete<ClanInfo>)request).SetAnswer(new ServiceAnswer<ClanInfo>(new Action<ClanInfo>(OnClanInfoLoaded), new Action<ServiceBehaviour>(OnServiceError))).Execute();
	}

	private void SubscribeToEvents()
	{
		// The sorted-list handler drops the query parameters and reuses the single-argument member
		// handler.
		_eventDispatcher.Subscribe<ClanMemberListSortedEvent, ClanMemberEntry[], CubeQueryParams>(new Action<ClanMemberEntry[], CubeQueryParams>((members, query) => OnMembersChanged(members)), null);
		_eventDispatcher.Subscribe<ClanMembersLoadedEvent, ClanMemberEntry[], ClanMemberEntry>(new Action<ClanMemberEntry[], ClanMemberEntry>(OnMembersChanged), null);
		_eventDispatcher.Subscribe<ClanMemberChangedEvent, ClanMemberEntry[], ClanMemberEntry>(new Action<ClanMemberEntry[], ClanMemberEntry>(OnMembersChanged), null);
		_eventDispatcher.Subscribe<InvitesLoadedSignal, ServerEndpoint, ServerEndpoint[]>(new Action<ServerEndpoint, ServerEndpoint[]>(OnInvitesChanged), null);
		_eventDispatcher.Subscribe<IEventSubscriber, ServerEndpoint[]>(new Action<ServerEndpoint[]>(OnInvitesChanged), null);
	}

	private void OnMembersChanged(ClanMemberEntry[] members, ClanMemberEntry member)
	{
		OnMembersChanged(members);
	}

	private void OnMembersChanged(ClanMemberEntry[] members)
	{
		(_dataSource as ServiceRequestHandler).UpdateFromItems(members);
		Broadcast(new GenericComponentMessage(MessageType.RefreshData, notificationsBox.Name, string.Empty));
	}

	private void OnInvitesChanged(ServerEndpoint invite, ServerEndpoint[] invites)
	{
		OnInvitesChanged(invites);
	}

	private void OnInvitesChanged(ServerEndpoint[] invites)
	{
		// A null list counts as no invites and turns the alert off; otherwise the alert shows only
		// for a non-empty list.
		if (invites == null)
			notificationsBox.ShowAlert(false);
		else
			notificationsBox.ShowAlert(invites.Length > 0);
	}

	private void OnClanInfoLoaded(ClanInfo clanInfo)
	{
		if (clanInfo != null)
		{
			notificationsBox.ShowLabel(true);
			RefreshMembers();
		}
		else
		{
			notificationsBox.ShowLabel(false);
			LoadInvites();
		}
	}

	private void OnServiceError(ServiceBehaviour behaviour)
	{
		DialogOptions options = new DialogOptions(behaviour.errorTitle, behaviour.errorBody, Localization.Get(StringLookup.Lookup(1458748550), true));
		ErrorReporter.pdg(options, null, true);
	}

	private void LoadInvites()
	{
		ClanInvitesRequest request = ((IServiceRequestFactory)RequestFactory).Create<ClanInvitesRequest>();
		((IAnswerOnComplete<ServerEndpoint[]>)request).SetAnswer(new ServiceAnswer<ServerEndpoint[]>(new Action<ServerEndpoint[]>(invites =>
		{
			// Unlike OnInvitesChanged, a null answer here leaves the alert as it was.
			if (invites != null)
				notificationsBox.ShowAlert(invites.Length > 0);
		}), new Action<ServiceBehaviour>(OnServiceError))).Execute();
	}

	private void RefreshMembers()
	{
		// Broadcasting from onComplete sends the refresh message only after the data source's
		// Initialize task has finished.
		ParallelTaskCollection tasks = new ParallelTaskCollection();
		tasks.Add(_dataSource.Initialize());
		tasks.onComplete += () => Broadcast(new GenericComponentMessage(MessageType.RefreshData, notificationsBox.Name, string.Empty));
		TaskRunner.Instance.Run(tasks);
	}

	private BrawlInfo _dataSource;
	private EventDispatcher4 _eventDispatcher;
}
