using System.Collections.Generic;
using Svelto.Factories;
using Svelto.IoC;
using UnityEngine;

/// <summary>
/// The battle's stats screen: it builds its interface once its dependencies are injected, and
/// keeps every player's in-game stats as the match reports them. Subclasses build their own
/// interface in OnBuild and may fold stats together in UpdateStat. While it shows, its view lists
/// the players by name with their scores, and the battle stats mode is on.
/// </summary>
internal class ArenaBuildStateBase : IHudState, IInitialize
{
	readonly Dictionary<int, PlayerStatsRecord> _statsByPlayer = new Dictionary<int, PlayerStatsRecord>();
	bool _isOwner;
	bool _shown;
	BattleStatsView _view;
	protected SpriteAtlas teamAtlas;
	protected SpriteAtlas otherTeamAtlas;

	[Inject]
	internal IGameObjectFactory Builder { get; set; }

	[Inject]
	internal BattleStatsSource StatsMode { get; set; }

	[Inject]
	internal StringTable2 PlayerNames { get; set; }

	void IInitialize.OnDependenciesInjected()
	{
		OnBuild();
	}

	public void RegisterView(BattleStatsView view)
	{
		_view = view;
	}

	protected virtual void OnBuild()
	{
	}

	/// <summary>
	/// Keeps the service layer's value of the stat for the player; the interface's value and the
	/// popup flag are for subclasses that show them.
	/// </summary>
	public virtual void UpdateStat(int playerId, InGameStatId stat, uint serviceLayerValue, uint interfaceValue, bool showPopup = false)
	{
		PlayerStatsRecord record;
		if (!_statsByPlayer.TryGetValue(playerId, out record))
		{
			record = new PlayerStatsRecord();
			_statsByPlayer.Add(playerId, record);
		}
		record.StatValues[stat] = serviceLayerValue;
	}

	/// <summary>
	/// The stats of the player with that name, or null when none are kept for it.
	/// </summary>
	public PlayerStatsRecord GetPlayerStats(string playerName)
	{
		NameRecords();
		foreach (PlayerStatsRecord record in _statsByPlayer.Values)
		{
			if (record.PlayerName == playerName)
				return record;
		}
		return null;
	}

	/// <summary>
	/// Each player's name, from the match's names by player id, once the match has it.
	/// </summary>
	void NameRecords()
	{
		foreach (KeyValuePair<int, PlayerStatsRecord> pair in _statsByPlayer)
		{
			if (pair.Value.PlayerName == null)
				PlayerNames.TryGetString(pair.Key, out pair.Value.PlayerName);
		}
	}

	/// <summary>
	/// Takes the atlases of the players' identity boxes, of the player's team and of the others,
	/// for the interface that subclasses build.
	/// </summary>
	public void aanb(Texture2D teamTexture, IDictionary<string, Rect> teamRects, Texture2D otherTexture, IDictionary<string, Rect> otherRects)
	{
		teamAtlas = new SpriteAtlas(teamTexture, teamRects);
		otherTeamAtlas = new SpriteAtlas(otherTexture, otherRects);
	}

	public GuiScreens GetGuiScreen()
	{
		return GuiScreens.BattleStatsScreen;
	}

	public TopBarStyle GetTopBarStyle()
	{
		return TopBarStyle.Default;
	}

	public ShortCutMode GetShortCutMode()
	{
		return ShortCutMode.AllShortCuts;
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
		_shown = true;
		StatsMode.SetMode(BSMode.ShowBattleStats);
		NameRecords();
		if (_view != null)
			_view.Show(_statsByPlayer.Values);
		return ScreenResult.Done;
	}

	public bool IsOwner()
	{
		_shown = false;
		StatsMode.SetMode(BSMode.HideBattleStats);
		if (_view != null)
			_view.Hide();
		return true;
	}

	public void SetOwner(bool isOwner)
	{
		_isOwner = isOwner;
	}

	public bool IsSynced()
	{
		return _shown;
	}
}
