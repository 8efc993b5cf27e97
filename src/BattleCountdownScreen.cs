using Svelto.IoC;

/// <summary>
/// The battle countdown: shown once a mode is chosen, it starts the lobby's session, which joins
/// the queue for the chosen mode and moves to the battle that is found; closed while still queued,
/// it leaves the queue.
/// </summary>
internal sealed class BattleCountdownScreen : IHudState
{
	private bool shown;

	[Inject]
	internal PhotonLobby Lobby { private get; set; }

	public GuiScreens GetGuiScreen()
	{
		return GuiScreens.BattleCountdown;
	}

	public TopBarStyle GetTopBarStyle()
	{
		return TopBarStyle.SameAsPrevious;
	}

	public ShortCutMode GetShortCutMode()
	{
		return ShortCutMode.OnlyGUINoSwitching;
	}

	public bool IsFirstHudVisible()
	{
		return true;
	}

	public bool IsSecondHudVisible()
	{
		return false;
	}

	public bool IsThirdHudVisible()
	{
		return false;
	}

	public ScreenLayer GetScreenLayer()
	{
		return ScreenLayer.Overlay;
	}

	public ScreenResult GetSyncState()
	{
		shown = true;
		Lobby.StartSession();
		return ScreenResult.Done;
	}

	public bool IsOwner()
	{
		shown = false;
		if (Lobby.IsReady())
		{
			Lobby.LeaveQueue();
		}
		return true;
	}

	public void SetOwner(bool isOwner)
	{
	}

	public bool IsSynced()
	{
		return shown;
	}
}
