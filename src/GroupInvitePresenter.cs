/*
 * Builds a clan context menu for one target player. BeginInvite places the menu where the touch
 * happened and chooses a prompt kind from the two roles and fleet membership. It may then run
 * roster and membership requests before ShowPrompt adds an optional first item and the items for
 * that role. Menu ids that arrive through OnComponentMessage stage an action behind a confirmation
 * dialog, run or cancel the staged action, or dispatch the target name. Role change, kick and
 * disband each send a service request under a loading overlay, and on success they send a Refresh
 * message to the clan screen.
 */
using System;
using System.Collections.Generic;
using Mothership;
using Robocraft.GUI;
using Svelto.IoC;
using Svelto.ServiceLayer;
using Svelto.SignalChain;
using UnityEngine;

internal sealed class GroupInvitePresenter : PopupMenuPresenter
{
	/// <summary>
	/// These getters are private, so only this presenter reads the injected services.
	/// RequestFactory creates every service request used here.
	/// </summary>
	[Inject]
	internal ServiceContext RequestFactory { private get; set; }

	[Inject]
	internal LoadingScreenController LoadingOverlay { private get; set; }

	[Inject]
	internal ClanScreenPresenter SocialService { private get; set; }

	[Inject]
	internal GuiScreenService ScreenState { private get; set; }

	/// <summary>
	/// Fleet membership is checked before the target role for both leaders and officers. A viewer
	/// who is neither leader nor officer gets no role items, and neither does any role pair that is
	/// not listed below.
	/// </summary>
	public void BeginInvite(string targetName, ClanRole viewerRole, ClanRole targetRole, bool isFleetMember, bool isFriend)
	{
		// The context holds the check flag and name for the roster callback, which runs after this
		// method has returned.
		GroupInvitePresenter.InviteContext context = new GroupInvitePresenter.InviteContext();
		context.requiresCheck = isFriend;
		context.targetName = targetName;
		context.owner = this;
		// Divides the touch position by the screen size and clamps the result to 0..1 to get
		// viewport coordinates, then converts those to a world point. For example, a touch at
		// (960, 540) on a 1920x1080 screen gives viewport (0.5, 0.5).
		Vector3 vector = UICamera.currentCamera.ViewportToWorldPoint(new Vector3(Mathf.Clamp01(UICamera.currentTouch.pos.x / (float)Screen.width), Mathf.Clamp01(UICamera.currentTouch.pos.y / (float)Screen.height), 0f));
		this.PositionAt(vector);
		this._targetName = context.targetName;
		this._targetRole = targetRole;
		this.CloseMenu();
		this._promptKind = PromptKind.None;
		// The kind chosen here is stored in a field because ShowPrompt may read it only after
		// asynchronous requests finish. A Leader viewer looking at a Leader gets LeaderOnLeader,
		// which adds no role items.
		if (viewerRole == ClanRole.Leader)
		{
			if (isFleetMember)
			{
				this._promptKind = PromptKind.LeaderOnFleet;
			}
			else if (targetRole == ClanRole.Leader)
			{
				this._promptKind = PromptKind.LeaderOnLeader;
			}
			else if (targetRole == ClanRole.Member)
			{
				this._promptKind = PromptKind.LeaderOnMember;
			}
			else if (targetRole == ClanRole.Officer)
			{
				this._promptKind = PromptKind.LeaderOnOfficer;
			}
		}
		else if (viewerRole == ClanRole.Officer)
		{
			if (isFleetMember)
			{
				this._promptKind = PromptKind.OfficerOnFleet;
			}
			else if (targetRole == ClanRole.Officer)
			{
				this._promptKind = PromptKind.OfficerOnOfficer;
			}
			else if (targetRole == ClanRole.Member)
			{
				this._promptKind = PromptKind.OfficerOnMember;
			}
			else if (targetRole == ClanRole.Leader)
			{
				this._promptKind = PromptKind.OfficerOnLeader;
			}
		}
		else
		{
			this._promptKind = PromptKind.None;
		}
		// A roster check runs only for a friend, and never when the target name equals the current
		// user's name.
		if (context.requiresCheck && !context.targetName.Equals(Authentication.User.Instance().Username))
		{
			// The overlay is shown under one key, and every later path hides it under the same
			// key: failure, a roster that needs no check, or the membership answer.
			this.LoadingOverlay.Show(StringLookup.Lookup(1458706178), false);
			((IAnswerOnComplete<RosterList>)this.RequestFactory.Create<ClanDataRequest2>()).SetAnswer(new ServiceAnswer<RosterList>(new Action<RosterList>(context.OnCheckComplete), new Action<ServiceBehaviour>(this.OnRequestFailed))).Execute();
		}
		else
		{
			// With no check, the first optional item is left out and only role items appear.
			this.ShowPrompt(false);
		}
	}

	/// <summary>
	/// A failed roster or membership request still shows the prompt, just without the optional
	/// first item.
	/// </summary>
	private void OnRequestFailed(ServiceBehaviour behaviour)
	{
		this.LoadingOverlay.Hide(StringLookup.Lookup(1458706178));
		this.ShowPrompt(false);
	}

	/// <summary>
	/// Membership is checked when the roster is empty, or when the target is missing from a roster
	/// the current user owns. In every other case the overlay is hidden and the prompt shows
	/// without the optional item.
	/// </summary>
	private void HandleRoster(RosterList roster, bool requiresCheck, string username)
	{
		if (requiresCheck && (roster.Count() <= 0 || (!roster.ContainsMember(username) && roster.IsOwnedByCurrentUser())))
		{
			this.RequestFactory.Create<CheckMembershipRequest>().SetAnswer(new ServiceAnswer<InviteRequestResponse>(new Action<InviteRequestResponse>(this.OnMembershipChecked), new Action<ServiceBehaviour>(this.OnRequestFailed))).Execute();
		}
		else
		{
			this.LoadingOverlay.Hide(StringLookup.Lookup(1458706178));
			this.ShowPrompt(false);
		}
	}

	private void OnMembershipChecked(InviteRequestResponse response)
	{
		this.LoadingOverlay.Hide(StringLookup.Lookup(1458706178));
		// The optional item is offered only when the response is null and the current screen is
		// not BattleCountdown.
		if (response == null && this.ScreenState.GetCurrentScreen() != GuiScreens.BattleCountdown)
		{
			this.ShowPrompt(true);
		}
		else
		{
			this.ShowPrompt(false);
		}
	}

	/// <summary>
	/// The optional item is added first, so it comes before any role items. The default case covers
	/// None, LeaderOnLeader, OfficerOnOfficer and OfficerOnLeader, and it opens the menu only when
	/// that item was added, so a menu with no items is never shown.
	/// </summary>
	public void ShowPrompt(bool canInvite)
	{
		if (canInvite)
		{
			this.AddMenuItem(StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458706285)), StringLookup.Lookup(1458706260));
		}
		switch (this._promptKind)
		{
		// These three item ids stage, in order, a role promotion, a role demotion and a kick, as
		// mapped in ExecutePendingAction. Different labels can share one id, as the LeaderOnMember
		// case shows.
		case PromptKind.LeaderOnOfficer:
			this.AddMenuItem(StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458706247)), StringLookup.Lookup(1458706067));
			this.AddMenuItem(StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458706049)), StringLookup.Lookup(1458706140));
			this.AddMenuItem(StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458706123)), StringLookup.Lookup(1458705956));
			this.ShowMenu();
			break;
		case PromptKind.LeaderOnMember:
			this.AddMenuItem(StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458705937)), StringLookup.Lookup(1458706067));
			this.AddMenuItem(StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458706123)), StringLookup.Lookup(1458705956));
			this.ShowMenu();
			break;
		// Both fleet prompts offer one item, and its id stages Disband.
		case PromptKind.LeaderOnFleet:
			this.AddMenuItem(StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458706123)), StringLookup.Lookup(1458706028));
			this.ShowMenu();
			break;
		case PromptKind.OfficerOnMember:
			this.AddMenuItem(StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458706123)), StringLookup.Lookup(1458705956));
			this.ShowMenu();
			break;
		case PromptKind.OfficerOnFleet:
			this.AddMenuItem(StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458706123)), StringLookup.Lookup(1458706028));
			this.ShowMenu();
			break;
		default:
			if (canInvite)
			{
				this.ShowMenu();
			}
			break;
		}
	}

	/// <summary>
	/// Indices 0 to 3 only record an action and open the confirmation. Index 4 runs the recorded
	/// action and index 5 clears it; both close the confirmation and the popup. Index 6 dispatches
	/// the target name. A null or unknown originator is ignored.
	/// </summary>
	internal override void OnComponentMessage(GenericComponentMessage message)
	{
		string id = message.Originator;
		if (id != null)
		{
			// The id-to-index table is built lazily on the first message and is then shared by
			// every instance through the static field.
			if (GroupInvitePresenter.s_actionIndices == null)
			{
				Dictionary<string, int> dictionary = new Dictionary<string, int>(7);
				dictionary.Add(StringLookup.Lookup(1458706067), 0);
				dictionary.Add(StringLookup.Lookup(1458706140), 1);
				dictionary.Add(StringLookup.Lookup(1458705956), 2);
				dictionary.Add(StringLookup.Lookup(1458706028), 3);
				dictionary.Add(StringLookup.Lookup(1458706014), 4);
				dictionary.Add(StringLookup.Lookup(1458706878), 5);
				dictionary.Add(StringLookup.Lookup(1458706260), 6);
				GroupInvitePresenter.s_actionIndices = dictionary;
			}
			int num;
			if (GroupInvitePresenter.s_actionIndices.TryGetValue(id, out num))
			{
				switch (num)
				{
				case 0:
					this._pendingAction = StringLookup.Lookup(1458706067);
					this.ShowConfirmation();
					return;
				case 1:
					this._pendingAction = StringLookup.Lookup(1458706140);
					this.ShowConfirmation();
					return;
				case 2:
					this._pendingAction = StringLookup.Lookup(1458705956);
					this.ShowConfirmation();
					return;
				case 3:
					this._pendingAction = StringLookup.Lookup(1458706028);
					this.ShowConfirmation();
					return;
				case 4:
					this.HideConfirmation();
					this.popupView.Hide();
					// Hiding happens before the action runs, and the action then shows its own
					// loading overlay.
					this.ExecutePendingAction();
					return;
				case 5:
					this.HideConfirmation();
					this.popupView.Hide();
					// After clearing, a later confirm does nothing, because an empty action
					// matches none of the ids in ExecutePendingAction.
					this._pendingAction = string.Empty;
					return;
				case 6:
					this.DispatchSessionName(this._targetName);
					this.popupView.Hide();
					return;
				default:
					return;
				}
			}
		}
	}

	/// <summary>
	/// Compares the recorded id with the four action ids. Both role ids go through GetNewRole, with
	/// promote set to true for the first id. An empty or unmatched id does nothing.
	/// </summary>
	private void ExecutePendingAction()
	{
		string action = this._pendingAction;
		if (action != null)
		{
			if (!(action == StringLookup.Lookup(1458706067)))
			{
				if (!(action == StringLookup.Lookup(1458706140)))
				{
					if (!(action == StringLookup.Lookup(1458705956)))
					{
						if (action == StringLookup.Lookup(1458706028))
						{
							this.Disband();
						}
					}
					else
					{
						this.KickMember();
					}
				}
				else
				{
					this.ChangeRole(this.GetNewRole(false));
				}
			}
			else
			{
				this.ChangeRole(this.GetNewRole(true));
			}
		}
	}

	/// <summary>
	/// Depends on InitializeView having created _bubbleSignal on the view's transform.
	/// </summary>
	private void DispatchSessionName(string name)
	{
		this._bubbleSignal.TargetedDispatch<SessionNameHolder>(new SessionNameHolder(name));
	}

	private void ShowConfirmation()
	{
		this.popupView.DispatchGenericMessage(new GenericComponentMessage(MessageType.Show, StringLookup.Lookup(1458706847), StringLookup.Lookup(1458706823)));
	}

	private void HideConfirmation()
	{
		this.popupView.DispatchGenericMessage(new GenericComponentMessage(MessageType.Hide, StringLookup.Lookup(1458706847), StringLookup.Lookup(1458706823)));
	}

	/// <summary>
	/// A promoted Member becomes Officer. An Officer becomes Officer on promote and Member on
	/// demote. A demoted Leader becomes Officer. Every other pair keeps the current role; for
	/// example, demoting a Member returns Member, and promoting a Leader returns Leader.
	/// </summary>
	private ClanRole GetNewRole(bool promote)
	{
		ClanRole result = this._targetRole;
		if (this._targetRole == ClanRole.Member && promote)
		{
			result = ClanRole.Officer;
		}
		else if (this._targetRole == ClanRole.Officer)
		{
			ClanRole clanRole = (!promote) ? ClanRole.Member : ClanRole.Officer;
			result = clanRole;
		}
		else if (this._targetRole == ClanRole.Leader && !promote)
		{
			result = ClanRole.Officer;
		}
		return result;
	}

	/// <summary>
	/// Sends the target name together with the new role. Success hides the overlay and refreshes
	/// the clan screen, and failure goes to OnActionFailed.
	/// </summary>
	private void ChangeRole(ClanRole newRole)
	{
		this.LoadingOverlay.Show(StringLookup.Lookup(1458702417), false);
		ChangeRoleRequest serviceRequest = this.RequestFactory.Create<ChangeRoleRequest>();
		serviceRequest.Inject(new NamedRequest(this._targetName, newRole));
		serviceRequest.SetAnswer(new ServiceAnswer<ClanMemberEntry[]>(new Action<ClanMemberEntry[]>(this.OnRoleChanged), new Action<ServiceBehaviour>(this.OnActionFailed))).Execute();
	}

	private void KickMember()
	{
		this.LoadingOverlay.Show(StringLookup.Lookup(1458702417), false);
		KickRequest2 serviceRequest = this.RequestFactory.Create<KickRequest2>();
		serviceRequest.Inject(this._targetName);
		// The returned member array is discarded; only the overlay is hidden and the clan screen
		// refreshed.
		serviceRequest.SetAnswer(new ServiceAnswer<ClanMemberEntry[]>(delegate(ClanMemberEntry[] _)
		{
			this.LoadingOverlay.Hide(StringLookup.Lookup(1458702417));
			this.RefreshAfterKick();
		}, new Action<ServiceBehaviour>(this.OnActionFailed))).Execute();
	}

	private void Disband()
	{
		this.LoadingOverlay.Show(StringLookup.Lookup(1458702417), false);
		DisbandRequest serviceRequest = this.RequestFactory.Create<DisbandRequest>();
		serviceRequest.Inject(this._targetName);
		// This answer carries no payload, so success just calls OnDisbanded.
		serviceRequest.SetAnswer(new ServiceAnswer(new Action(this.OnDisbanded), new Action<ServiceBehaviour>(this.OnActionFailed))).Execute();
	}

	/// <summary>
	/// All three refresh helpers send the same Refresh message, with an empty string and null data,
	/// to the clan screen.
	/// </summary>
	private void RefreshAfterDisband()
	{
		this.SocialService.SendToClanScreen(new SocialMessage(SocialMessageType.Refresh, string.Empty, null));
	}

	private void RefreshAfterKick()
	{
		this.SocialService.SendToClanScreen(new SocialMessage(SocialMessageType.Refresh, string.Empty, null));
	}

	private void RefreshAfterRoleChange()
	{
		this.SocialService.SendToClanScreen(new SocialMessage(SocialMessageType.Refresh, string.Empty, null));
	}

	/// <summary>
	/// Hides the action overlay, whose key differs from the roster-check overlay key, and then
	/// reports the service's error title and body in a dialog.
	/// </summary>
	private void OnActionFailed(ServiceBehaviour behaviour)
	{
		this.LoadingOverlay.Hide(StringLookup.Lookup(1458702417));
		DialogOptions dialogOptions = new DialogOptions(behaviour.errorTitle, behaviour.errorBody, Localization.Get(StringLookup.Lookup(1458748550), true));
		ErrorReporter.pdg(dialogOptions, null, true);
	}

	/// <summary>
	/// Has to run before any session-name dispatch, because the bubble signal used there is created
	/// here.
	/// </summary>
	internal override void InitializeView(GenericPopupMenuView view)
	{
		base.InitializeView(view);
		this._bubbleSignal = new BubbleSignal<PopupSignal>(view.transform);
	}

	private void OnRoleChanged(ClanMemberEntry[] members)
	{
		this.LoadingOverlay.Hide(StringLookup.Lookup(1458702417));
		this.RefreshAfterRoleChange();
	}

	private void OnDisbanded()
	{
		this.LoadingOverlay.Hide(StringLookup.Lookup(1458702417));
		this.RefreshAfterDisband();
	}

	/// <summary>
	/// Set by BeginInvite and passed to every role change, kick, disband and session-name dispatch.
	/// </summary>
	private string _targetName = string.Empty;

	/// <summary>
	/// Holds one of the four action ids from the moment a menu item is picked until the
	/// confirmation is answered. It is empty when nothing is staged.
	/// </summary>
	private string _pendingAction = string.Empty;

	private ClanRole _targetRole;

	/// <summary>
	/// Written by BeginInvite and read by ShowPrompt, which may run later, after the roster and
	/// membership requests complete.
	/// </summary>
	private PromptKind _promptKind;

	private BubbleSignal<PopupSignal> _bubbleSignal;

	private static Dictionary<string, int> s_actionIndices;

	/// <summary>
	/// Captures the values of each call, so the roster callback uses the flag and name of the
	/// BeginInvite call that started it.
	/// </summary>
	private sealed class InviteContext
	{
		internal void OnCheckComplete(RosterList roster)
		{
			this.owner.HandleRoster(roster, this.requiresCheck, this.targetName);
		}

		internal bool requiresCheck;

		internal string targetName;

		internal GroupInvitePresenter owner;
	}
}
