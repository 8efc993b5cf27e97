/*
 * Keeps a notifications box's alert in step with the friend list. SetNotificationsBox builds a
 * friend list model, hands it to the number label presenter, computes the alert once and
 * subscribes to six friend events. Each of those events, and any FriendListHolder2 message, leads
 * to the same recount. The recount waits for the model's service, counts friends with a pending
 * invite, toggles the alert and broadcasts a refresh message naming the box. OnFrameworkDestroyed
 * disposes the event dispatcher obtained during setup.
 */
using Axion;
using Fabric;
using Mothership.GUI.Social;
using Robocraft.GUI;
using Svelto.Context;
using Svelto.DataStructures;
using Svelto.IoC;
using Svelto.ServiceLayer;
using Svelto.Tasks;
using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using UnityEngine;

internal sealed class NotificationsBoxPresenter2 : NotificationsBoxPresenter, IWaitForFrameworkDestruction
{
	[Inject]
	internal NumberLabelPresenter ViewStack
	{
		private get
		{
			return this.numberLabelPresenter;
		}
		set
		{
			this.numberLabelPresenter = value;
		}
	}

	[Inject]
	internal ChatServiceProvider ObservableFactory
	{
		private get
		{
			return this.chatServiceProvider;
		}
		set
		{
			this.chatServiceProvider = value;
		}
	}

	[Inject]
	internal ServiceContext FriendsRepository
	{
		private get
		{
			return this.serviceContext;
		}
		set
		{
			this.serviceContext = value;
		}
	}

	[Inject]
	internal IServiceRequestFactory RequestFactory
	{
		private get
		{
			return this.requestFactory;
		}
		set
		{
			this.requestFactory = value;
		}
	}

	/// <summary>
	/// Relies on SetNotificationsBox having run first, since that is where the dispatcher is
	/// assigned.
	/// </summary>
	public void OnFrameworkDestroyed()
	{
		this.eventDispatcher.Dispose();
	}

	public override void InitializeView(GameObject gameObject)
	{
		EventManager.Instance.PostEvent(AudioFabricEvent.StringEvents[136], EventAction.PlaySound, null, gameObject);
	}

	public override void SetNotificationsBox(NotificationsBoxView box)
	{
		base.SetNotificationsBox(box);
		// The model must exist before ShowNumber and RefreshAlert, which both read it.
		this.friendListModel = new FriendListModel(this.FriendsRepository, this.RequestFactory, null, null);
		this.ViewStack.ShowNumber(box, this.friendListModel, -2);
		this.RefreshAlert();
		this.eventDispatcher = this.ObservableFactory.GetRecord();
		this.SubscribeToFriendEvents();
	}

	private void SubscribeToFriendEvents()
	{
		// Only FriendAddedEvent passes the added friend together with the full list. The other
		// five pass a FriendListEntry, whose friends list is forwarded.
		this.eventDispatcher.Subscribe<FriendAddedEvent, Friend, IList<Friend>>(new Action<Friend, IList<Friend>>(this.OnFriendAdded), null);
		this.eventDispatcher.Subscribe<FriendAddedEvent2, FriendListEntry>(new Action<FriendListEntry>(this.OnFriendListChanged), null);
		this.eventDispatcher.Subscribe<FriendListUpdatedEvent, FriendListEntry>(new Action<FriendListEntry>(this.OnFriendListChanged), null);
		this.eventDispatcher.Subscribe<FriendStatusEvent, FriendListEntry>(new Action<FriendListEntry>(this.OnFriendListChanged), null);
		this.eventDispatcher.Subscribe<FriendInviteEvent, FriendListEntry>(new Action<FriendListEntry>(this.OnFriendListChanged), null);
		this.eventDispatcher.Subscribe<FriendRequestEvent, FriendListEntry>(new Action<FriendListEntry>(this.OnFriendListChanged), null);
	}

	/// <summary>
	/// The list argument is not read; every change triggers a full recount from the model.
	/// </summary>
	private void OnFriendListChanged(IList<Friend> friends)
	{
		this.RefreshAlert();
	}

	private void OnFriendListChanged(FriendListEntry entry)
	{
		this.OnFriendListChanged(entry.friends);
	}

	private void OnFriendAdded(Friend friend, IList<Friend> friends)
	{
		this.OnFriendListChanged(friends);
	}

	/// <summary>
	/// Generic messages have no effect here.
	/// </summary>
	public override void HandleGenericMessage(GenericComponentMessage message)
	{
	}

	public override void HandleOtherMessage(object message)
	{
		bool isFriendList = message is FriendListHolder2;
		if (isFriendList)
		{
			this.OnFriendListChanged((message as FriendListHolder2).GetFriends());
		}
	}

	private void RefreshAlert()
	{
		// Wrapping the wait in a task collection means the count runs only once the model's
		// service is ready, and the caller is not blocked.
		ParallelTaskCollection parallelTaskCollection = new ParallelTaskCollection();
		parallelTaskCollection.Add(this.friendListModel.WaitForService());
		parallelTaskCollection.onComplete += delegate()
		{
			int count = this.friendListModel.GetCount(0);
			int pending = 0;
			for (int i = 0; i < count; i++)
			{
				FriendEntry entry = this.friendListModel.GetData<FriendEntry>(i, 0);
				bool isPending = entry.friend.InviteStatus == FriendInviteStatus.InvitePending;
				if (isPending)
				{
					pending++;
				}
			}
			// Example: three entries with one invite pending gives pending 1 and shows the alert;
			// zero entries, or none pending, hides it.
			bool showAlert = pending > 0;
			this.notificationsBox.ShowAlert(showAlert);
			this.Broadcast(new GenericComponentMessage(MessageType.RefreshData, this.notificationsBox.Name, string.Empty));
		};
		TaskRunner.Instance.Run(parallelTaskCollection);
	}

	private NumberLabelPresenter numberLabelPresenter;

	private ChatServiceProvider chatServiceProvider;

	private ServiceContext serviceContext;

	private IServiceRequestFactory requestFactory;

	private FriendListModel friendListModel;

	private EventDispatcher4 eventDispatcher;
}
