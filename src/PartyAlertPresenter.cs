/// <summary>
/// Turns party roster updates into one alert-bar state, and plays a repeating countdown sound while
/// a queue state is active.
/// </summary>
internal sealed class PartyAlertPresenter : Svelto.Context.IWaitForFrameworkInitialization, Svelto.Context.IWaitForFrameworkDestruction
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private ChatServiceProvider partyService;
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private LocalizationListener partyEvents;
	private bool silentCountdown;
	private bool countdownActive;
	private bool destroyed;
	private System.DateTime lastCountdownTime;
	private AlertState currentState;
	private EventDispatcher4 eventDispatcher;
	private Mothership.PartyAlertBarView alertBar;
	/// <summary>
	/// Seconds between countdown sounds. The default 1.0 gives one sound per second, and
	/// SetCountdownThreshold can change it.
	/// </summary>
	private double countdownThreshold = 1.0;
	[Svelto.IoC.Inject]
	internal ChatServiceProvider PartyService
	{
		private get
		{
			return this.partyService;
		}
		set
		{
			this.partyService = value;
		}
	}
	[Svelto.IoC.Inject]
	internal LocalizationListener PartyEvents
	{
		private get
		{
			return this.partyEvents;
		}
		set
		{
			this.partyEvents = value;
		}
	}
	public void OnFrameworkInitialized()
	{
		// The loop runs for the presenter's whole life. It does nothing until countdownActive or
		// silentCountdown is set.
		TaskRunner.Instance.Run(new System.Func<System.Collections.IEnumerator>(this.CountdownLoop));
		this.eventDispatcher = this.PartyService.GetRecord();
		this.eventDispatcher.Subscribe<ChatMessageEvent, RosterList>(new System.Action<RosterList>(this.OnRosterChanged), null);
		this.PartyEvents.localizeCallback += new System.Action(this.OnLocalize);
	}
	public void OnFrameworkDestroyed()
	{
		this.destroyed = true;
		if (this.eventDispatcher != null)
		{
			this.eventDispatcher.Dispose();
			this.eventDispatcher = null;
		}
		// A new delegate over the same target and method compares equal, so this removes the
		// handler added at initialization.
		this.PartyEvents.localizeCallback -= new System.Action(this.OnLocalize);
	}
	public void SetAlertBar(Mothership.PartyAlertBarView alertBarView)
	{
		this.alertBar = alertBarView;
	}
	public void ClearAlertBar()
	{
		this.alertBar = null;
	}
	public void SetCountdownThreshold(float seconds)
	{
		this.countdownThreshold = (double)seconds;
	}
	public void HandleLobbyEvent(object lobbyEvent)
	{
		// A ResourceReference event keeps the countdown timing running but mutes it. A
		// FallbackSource event unmutes it, and any other event type changes nothing.
		if (lobbyEvent is ResourceReference)
		{
			this.silentCountdown = true;
			return;
		}
		if (lobbyEvent is FallbackSource)
		{
			this.silentCountdown = false;
		}
	}
	private void OnRosterChanged(RosterList roster)
	{
		// A roster that is not new always resolves to None, which hides the bar.
		AlertState state = AlertState.None;
		if (roster.IsNew())
		{
			// num counts entries that are InQueue or Ready; num2 counts only InQueue entries.
			int num = 0;
			int num2 = 0;
			bool flag = false;
			for (int i = 0; i < roster.Entries().Length; i++)
			{
				if (roster.Entries()[i].Status == PlayerQueueEntry.PlayerStatus.InQueue)
				{
					// The comparison ignores case under the current culture, so "Bob" and "bob"
					// both match the signed-in user.
					if (roster.Entries()[i].Name.Equals(Authentication.User.Instance().Username, System.StringComparison.CurrentCultureIgnoreCase))
					{
						flag = true;
					}
					num++;
					num2++;
				}
				else if (roster.Entries()[i].Status == PlayerQueueEntry.PlayerStatus.Ready)
				{
					num++;
				}
			}
			if (flag)
			{
				// The current user being queued wins over leader status. All entries queued gives
				// AllQueued, otherwise SelfQueued.
				if (num2 == roster.Entries().Length)
				{
					state = AlertState.AllQueued;
				}
				else
				{
					state = AlertState.SelfQueued;
				}
			}
			else if (roster.IsOwnedByCurrentUser())
			{
				// The leader is not queued here, so with 4 entries and 3 queued everyone but the
				// leader is waiting: LeaderMustQueue.
				if (num2 == roster.Entries().Length - 1)
				{
					state = AlertState.LeaderMustQueue;
				}
				else if (num > 1)
				{
					state = AlertState.LeaderPartyReady;
				}
				else
				{
					state = AlertState.None;
				}
			}
			else if (num2 > 0)
			{
				state = AlertState.MemberQueued;
			}
			else if (num > 1)
			{
				state = AlertState.PartyReady;
			}
			else
			{
				state = AlertState.None;
			}
		}
		// The timer restarts only when the countdown switches on or off. A new roster in the same
		// state keeps the timing steady.
		bool flag2 = this.countdownActive;
		this.countdownActive = (state == AlertState.LeaderMustQueue || state == AlertState.MemberQueued);
		if (this.countdownActive != flag2)
		{
			this.lastCountdownTime = System.DateTime.UtcNow;
		}
		// The bar is redrawn only when the state changes. OnLocalize redraws it on language
		// changes.
		if (this.currentState != state)
		{
			this.ShowAlertState(state);
			this.currentState = state;
		}
	}
	/// <summary>
	/// alertBar must be set before any non-default state is shown, because every case dereferences
	/// it.
	/// </summary>
	private void ShowAlertState(AlertState state)
	{
		switch (state)
		{
		case AlertState.None:
			this.alertBar.Hide();
			return;
		default:
			return;
		case AlertState.MemberQueued:
			this.alertBar.SetStateRed(StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458720796)).ToUpper());
			return;
		case AlertState.LeaderMustQueue:
			this.alertBar.SetStateRed(string.Format(StringLookup.Lookup(1458720860), StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458720844)).ToUpper(), StringLookup.Lookup(1458721710), StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458721702)).ToUpper()));
			return;
		case AlertState.SelfQueued:
			this.alertBar.SetStateGreen(StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458721776)).ToUpper());
			return;
		case AlertState.AllQueued:
			this.alertBar.SetStateGreen(StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458721759)).ToUpper());
			return;
		case AlertState.LeaderPartyReady:
			this.alertBar.SetStateGreen(StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458720891)).ToUpper());
			return;
		case AlertState.PartyReady:
			this.alertBar.SetStateGreen(StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458720829)).ToUpper());
			return;
		}
	}
	private System.Collections.IEnumerator CountdownLoop()
	{
		double elapsedSeconds = 0.0;
		while (!this.destroyed)
		{
			if (this.countdownActive || this.silentCountdown)
			{
				System.DateTime now = System.DateTime.UtcNow;
				elapsedSeconds = (now - this.lastCountdownTime).TotalSeconds;
				// When muted the loop still advances lastCountdownTime, so unmuting does not fire
				// a backlog of sounds at once.
				if (elapsedSeconds > this.countdownThreshold)
				{
					if (!this.silentCountdown)
					{
						Fabric.EventManager.Instance.PostEvent(AudioFabricEvent.Name(AudioFabricGameEvents.LobbyCountdownLoud));
					}
					this.lastCountdownTime = now;
				}
			}
			yield return null;
		}
	}
	private void OnLocalize()
	{
		this.ShowAlertState(this.currentState);
	}
}
