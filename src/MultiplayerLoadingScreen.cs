using UnityEngine;

/// <summary>
/// The loading screen shown while a battle loads: the name of its map and the game mode that the
/// hints are about. It is destroyed with its root when the battle starts or the lobby is left.
/// </summary>
internal sealed class MultiplayerLoadingScreen : MonoBehaviour
{
	public UILabel sceneNameLabel;

	public UILabel gameModeLabel;

	public void SetSceneName(string sceneName)
	{
		sceneNameLabel.text = sceneName;
	}

	public void SetGameModeHints(GameModeType gameModeType)
	{
		gameModeLabel.text = gameModeType.ToString();
	}
}
