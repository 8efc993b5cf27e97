/*
 * Presents the clan season reward popup. SetView stores the view, builds a refresh message for it
 * and binds a ClanSeasonData built from injected services to the screen registry. LoadDataRoutine
 * sends a load request behind a busy indicator, then waits for the season data; if its count for 0
 * is above zero, it marks the reward claimed and sends a refresh to the view. A confirm click
 * sends a collect request, and on success the view plays its close animation, which is polled
 * until it ends before the view is hidden. SetView must run before any method that touches the
 * view, since _view starts null.
 */
using System;
using System.Collections;
using Authentication;
using Mothership;
using Robocraft.GUI;
using Svelto.Context;
using Svelto.ES.Legacy;
using Svelto.IoC;
using Svelto.ServiceLayer;
using Svelto.Tasks;

internal sealed class ClanSeasonRewardPresenter : IHudState, IWaitForFrameworkDestruction, IComponent
{
	private ClanRewardPresenter _screenRegistry;

	private LoadingScreenController _busyIndicator;

	private ServiceContext _serviceFactory;

	private ImageLoader _rewardData;

	private AvatarObserverHub _rewardSettings;

	private ITimestampListener _navigator;

	private ClanSeasonData _seasonData;

	private GenericComponentMessage _refreshMessage;

	private bool _rewardClaimed;

	private ClanSeasonRewardScreenView _view;

	/// <summary>
	/// One routine per presenter, reused each time a close animation is awaited.
	/// </summary>
	private ITaskRoutine _taskRoutine = TaskRunner.Instance.AllocateNewTaskRoutine();

	[Inject]
	internal ClanRewardPresenter ScreenRegistry
	{
		private get
		{
			return this._screenRegistry;
		}
		set
		{
			this._screenRegistry = value;
		}
	}

	[Inject]
	internal LoadingScreenController BusyIndicator
	{
		private get
		{
			return this._busyIndicator;
		}
		set
		{
			this._busyIndicator = value;
		}
	}

	[Inject]
	internal ServiceContext ServiceFactory
	{
		private get
		{
			return this._serviceFactory;
		}
		set
		{
			this._serviceFactory = value;
		}
	}

	[Inject]
	internal ImageLoader RewardData
	{
		private get
		{
			return this._rewardData;
		}
		set
		{
			this._rewardData = value;
		}
	}

	[Inject]
	internal AvatarObserverHub RewardSettings
	{
		private get
		{
			return this._rewardSettings;
		}
		set
		{
			this._rewardSettings = value;
		}
	}

	[Inject]
	internal ITimestampListener Navigator
	{
		private get
		{
			return this._navigator;
		}
		set
		{
			this._navigator = value;
		}
	}

	public ScreenLayer GetScreenLayer()
	{
		return ScreenLayer.Popup;
	}

	public bool IsThirdHudVisible()
	{
		return false;
	}

	public bool IsSecondHudVisible()
	{
		return false;
	}

	public bool IsFirstHudVisible()
	{
		return true;
	}

	public GuiScreens GetGuiScreen()
	{
		return GuiScreens.ClanSeasonRewardScreen;
	}

	public ShortCutMode GetShortCutMode()
	{
		return ShortCutMode.NoKeyboardInputAllowed;
	}

	public TopBarStyle GetTopBarStyle()
	{
		return TopBarStyle.OffScreen;
	}

	public void SetOwner(bool enabled)
	{
	}

	/// <summary>
	/// Hides the view and always returns true; the close-animation callback also calls this to
	/// dismiss the popup.
	/// </summary>
	public bool IsOwner()
	{
		this._view.Hide();
		return true;
	}

	public bool IsSynced()
	{
		return this._view.IsActive();
	}

	/// <summary>
	/// Shows the view and starts its open animation before reporting ScreenResult.None.
	/// </summary>
	public ScreenResult GetSyncState()
	{
		this._view.Show();
		this._view.PlayOpenAnimation();
		return ScreenResult.None;
	}

	internal IEnumerator LoadDataRoutine()
	{
		Utility.Console.Log(StringLookup.Lookup(1458706537));
		this.BusyIndicator.Show(StringLookup.Lookup(1458706516), false);
		ILoadClanSeasonRewardRequest request = this.ServiceFactory.Create<ILoadClanSeasonRewardRequest>();
		request.Inject(User.Instance().Username);
		TaskService task = new TaskService(request);
		// Yielding this enumerator suspends the routine until the wait sequence ends; both
		// delegates use the same busy-indicator key as the surrounding calls.
		yield return new TaskWaitSequence(task,
			() => this.BusyIndicator.Show(StringLookup.Lookup(1458706516), false),
			() => this.BusyIndicator.Hide(StringLookup.Lookup(1458706516))).GetEnumerator();
		if (task.succeeded)
		{
			Utility.Console.Log(StringLookup.Lookup(1458707377));
		}
		// The claim check runs whether or not the load succeeded; success only adds a log line.
		yield return this.ClaimRewardRoutine();
		this.BusyIndicator.Hide(StringLookup.Lookup(1458706516));
	}

	private IEnumerator ClaimRewardRoutine()
	{
		// The season data finishes its own service work before its count is read.
		yield return this._seasonData.WaitForService();
		if (this._seasonData.GetCount(0) > 0)
		{
			this._rewardClaimed = true;
			this.BroadcastToView(this._refreshMessage);
		}
	}

	internal void SetView(ClanSeasonRewardScreenView view)
	{
		this._view = view;
		// The refresh message is addressed with the view's name, so it can only be built once the
		// view is stored.
		this._refreshMessage = new GenericComponentMessage(MessageType.RefreshData, this._view.VIEW_NAME, string.Empty);
		this.BindView();
	}

	internal void OnViewMessage(GenericComponentMessage message)
	{
		// Only clicks from the confirm button start a collect request; all other messages are
		// ignored.
		if (message.Message == MessageType.ButtonClicked && message.Originator == ClanSeasonRewardScreenComponentNames.CONFIRM_BUTTON_NAME)
		{
			this.BusyIndicator.Show(StringLookup.Lookup(1458702417), false);
			ICollectSeasonRewardRequest request = this.ServiceFactory.Create<ICollectSeasonRewardRequest>();
			request.Inject(User.Instance().Username);
			request.SetAnswer(new ServiceAnswer<TimestampedEntry>(delegate(TimestampedEntry entry)
			{
				this.BusyIndicator.Hide(StringLookup.Lookup(1458702417));
				this._view.PlayCloseAnimation();
				// Polls the close animation frame by frame; OnCloseAnimationFinished runs once
				// CurrentAnimationFinished returns true.
				this._taskRoutine.SetEnumerator(this.WaitForAnimation(new Action(this.OnCloseAnimationFinished))).Start(null, null);
				this.Navigator.RefreshTimestamp(null);
				AnalyticsEvents.SendCollectedSeasonReward(entry.Id);
			}, delegate(ServiceBehaviour behaviour)
			{
				this.BusyIndicator.Hide(StringLookup.Lookup(1458702417));
			})).Execute();
		}
	}

	internal bool IsRewardClaimed()
	{
		return this._rewardClaimed;
	}

	private IEnumerator WaitForAnimation(Action onFinished)
	{
		// Checks once per frame, so the end of the animation is noticed at most one frame late.
		while (!this._view.CurrentAnimationFinished())
		{
			yield return null;
		}
		onFinished();
	}

	private void OnCloseAnimationFinished()
	{
		this.IsOwner();
	}

	private void BindView()
	{
		this._seasonData = new ClanSeasonData(this.ServiceFactory, this.RewardData, this.RewardSettings);
		this.ScreenRegistry.BindRewardScreen(this._view, this._seasonData);
	}

	private void BroadcastToView(GenericComponentMessage message)
	{
		this._view.DeepBroadcastDownMessage(message);
	}

	public void OnFrameworkDestroyed()
	{
		// Releases the season data created in BindView; before SetView it is still null.
		this._seasonData.Dispose();
	}
}
