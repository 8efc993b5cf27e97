using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The minimap on screen, which MinimapPresenter drives: the map texture, the local player's
/// marker with its body and camera turn, a marker per other player (teammate or enemy, highlighted
/// or not, shown or hidden, pinged when spotted), the two bases, the capture points with their
/// team, and the equalizer. Positions are in map space, 0 to 1 across the map. The markers' art is
/// not here: the view keeps what it is told to show. As the minimap component of the ping engines
/// it holds its settings (its size on screen, unscaled and scaled, and its zoom, the pixel offset,
/// the time the ping context stays open, the cursors and each ping type's indicator) and whether it
/// is zoomed, in the ping context and may ping; when injected it hands itself to the presenter.
/// </summary>
internal sealed class MinimapView : MonoBehaviour, MinimapComponent, Svelto.IoC.IInitialize
{
	public float unscaledHalfMapSize = 100f;
	public float scaledHalfMapSize = 100f;
	public float zoomedMapFactor = 2f;
	public float closeTime = 1f;
	public Vector2 pixelOffset;
	public Texture2D defaultMouseCursor;
	public Texture2D pingMouseCursor;
	public string[] pingIndicatorNames = new string[0];

	private bool zoomed, pingContextActive, canPing;

	[Svelto.IoC.Inject]
	internal IMinimapView Presenter { private get; set; }

	void Svelto.IoC.IInitialize.OnDependenciesInjected() { Presenter.SetMinimapView(this); }

	public bool GetIsMinimapZoomed() { return zoomed; }
	public bool GetIsPingContextActive() { return pingContextActive; }
	public float GetZoomedMapFactor() { return zoomedMapFactor; }
	public float GetCloseTime() { return closeTime; }
	public float GetScaledHalfMapSize() { return zoomed ? scaledHalfMapSize * zoomedMapFactor : scaledHalfMapSize; }
	public float GetUnscaledHalfMapSize() { return unscaledHalfMapSize; }
	public bool GetCanPing() { return canPing; }
	public string GetPingIndicatorNameOfType(Simulation.PingType pingType) { return (int)pingType < pingIndicatorNames.Length ? pingIndicatorNames[(int)pingType] : string.Empty; }
	public Vector2 GetPixelOffset() { return pixelOffset; }
	public Texture2D GetDefaultMouseCursor() { return defaultMouseCursor; }
	public Texture2D GetPingMouseCursor() { return pingMouseCursor; }
	public void SetIsPingContextActive(bool active) { pingContextActive = active; }
	public void SetCanPing(bool value) { canPing = value; }
	public void ToggleMinimap() { zoomed = !zoomed; }

	internal sealed class PlayerMarker
	{
		public bool isTeammate;
		public bool isHighlighted;
		public bool isEnabled;
		public int pings;
		public Vector2 position;
		public Quaternion rotation = Quaternion.identity;
	}

	private readonly Dictionary<int, PlayerMarker> _players = new Dictionary<int, PlayerMarker>();
	private readonly Dictionary<int, Vector2> _capturePoints = new Dictionary<int, Vector2>();
	private readonly Dictionary<int, bool> _capturePointTeams = new Dictionary<int, bool>();

	public Texture mapTexture { get; private set; }
	public bool mainPlayerShown { get; private set; }
	public bool initialGuiDisabled { get; private set; }
	public Vector2 mainPlayerPosition { get; private set; }
	public Quaternion mainPlayerRotation { get; private set; }
	public Quaternion cameraRotation { get; private set; }
	public Vector2 ownBasePosition { get; private set; }
	public Vector2 enemyBasePosition { get; private set; }
	public Vector2 equalizerPosition { get; private set; }
	public bool equalizerShown { get; private set; }
	public bool equalizerOwned { get; private set; }

	public void SetTexture(Texture texture)
	{
		mapTexture = texture;
	}

	public void RegisterMainPlayer()
	{
		mainPlayerShown = true;
	}

	public void UnregisterMainPlayer()
	{
		mainPlayerShown = false;
	}

	public void OnInitialGuiDisabled()
	{
		initialGuiDisabled = true;
	}

	public void UpdatePlayerSprite(Vector2 position, Quaternion bodyRotation, Quaternion cameraRotation)
	{
		mainPlayerPosition = position;
		mainPlayerRotation = bodyRotation;
		this.cameraRotation = cameraRotation;
	}

	public void RegisterPlayer(int playerId, bool isTeammate, bool isHighlighted)
	{
		PlayerMarker marker = new PlayerMarker();
		marker.isTeammate = isTeammate;
		marker.isHighlighted = isHighlighted;
		_players[playerId] = marker;
	}

	public void UnregisterPlayer(int playerId)
	{
		_players.Remove(playerId);
	}

	public void Enable(int playerId, bool isEnabled)
	{
		PlayerMarker marker;
		if (_players.TryGetValue(playerId, out marker))
			marker.isEnabled = isEnabled;
	}

	public void PingSpottedPlayer(int playerId)
	{
		PlayerMarker marker;
		if (_players.TryGetValue(playerId, out marker))
			marker.pings++;
	}

	public void UpdateSprite(int playerId, Vector2 position, Quaternion rotation)
	{
		PlayerMarker marker;
		if (_players.TryGetValue(playerId, out marker))
		{
			marker.position = position;
			marker.rotation = rotation;
		}
	}

	public void SetBasePosition(Vector2 position, bool isOwnTeam)
	{
		if (isOwnTeam)
			ownBasePosition = position;
		else
			enemyBasePosition = position;
	}

	public void SetCapturePointPosition(Vector2 position, int capturePointId)
	{
		_capturePoints[capturePointId] = position;
	}

	public void SetCapturePointTeam(bool isOwnTeam, int capturePointId)
	{
		_capturePointTeams[capturePointId] = isOwnTeam;
	}

	public void SetEqualizerPosition(Vector2 position)
	{
		equalizerPosition = position;
		equalizerShown = true;
	}

	public void SetEqualizerOwner(bool isOwnTeam)
	{
		equalizerOwned = isOwnTeam;
	}

	public void HideEqualizer()
	{
		equalizerShown = false;
	}
}
