/*
 * Sets up a GenericPopupMenuView according to its popupMenuType. The clan, friend and party types
 * each get their own looked-up view name and their own injected controller. That controller is
 * handed to the view and then initialized with it. The three controllers are injected once into
 * this installer, so every popup of the same type shares one controller instance.
 */
using System.Diagnostics;
using Svelto.IoC;
using UnityEngine;
using Robocraft.GUI;

internal sealed class PopupMenuInstaller : IGameObjectReceiver
{
	public PopupMenuInstaller() { }

	[Inject]
	internal IContainer Container
	{
		private get { return this.m_Container; }
		set { this.m_Container = value; }
	}

	[Inject]
	internal GroupInvitePresenter ClanController
	{
		private get { return this.m_ClanPopupMenuController; }
		set { this.m_ClanPopupMenuController = value; }
	}

	[Inject]
	internal FriendPopupController FriendController
	{
		private get { return this.m_FriendPopupMenuController; }
		set { this.m_FriendPopupMenuController = value; }
	}

	[Inject]
	internal PartyPopupMenu PartyController
	{
		private get { return this.m_PartyPopupMenuController; }
		set { this.m_PartyPopupMenuController = value; }
	}

	public void ReceiveGameObject(GameObject gameObject)
	{
		var _popupMenuView = gameObject.GetComponent<GenericPopupMenuView>();
		// A popupMenuType that matches none of these cases leaves the view without a name or a
		// controller.
		switch(_popupMenuView.popupMenuType)
		{
		case PopupMenuType.Clan:
		{
			_popupMenuView.SetViewName(StringLookup.Lookup(1458716698));
			// In every case the view receives its controller before the controller initializes
			// with the view.
			_popupMenuView.InjectController(this.ClanController);
			this.ClanController.InitializeView(_popupMenuView);
			break;
		}
		case PopupMenuType.Friend:
		{
			_popupMenuView.SetViewName(StringLookup.Lookup(1458716792));
			_popupMenuView.InjectController(this.FriendController);
			this.FriendController.InitializeView(_popupMenuView);
			break;
		}
		case PopupMenuType.Party:
		{
			_popupMenuView.SetViewName(StringLookup.Lookup(1458716760));
			_popupMenuView.InjectController(this.PartyController);
			this.PartyController.InitializeView(_popupMenuView);
			break;
		}
		}
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)] IContainer m_Container;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] GroupInvitePresenter m_ClanPopupMenuController;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] FriendPopupController m_FriendPopupMenuController;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] PartyPopupMenu m_PartyPopupMenuController;
}
