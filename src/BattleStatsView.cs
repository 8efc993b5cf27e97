using System.Collections.Generic;
using System.Text;
using Svelto.IoC;
using UnityEngine;

/// <summary>
/// The battle stats screen's view: a line a player, its name and its score. It hands itself to the
/// screen, which shows and hides it.
/// </summary>
internal sealed class BattleStatsView : MonoBehaviour, IInitialize
{
	public UILabel playersLabel;

	[Inject]
	internal ArenaBuildStateBase Screen { private get; set; }

	public void OnDependenciesInjected()
	{
		Screen.RegisterView(this);
	}

	public void Show(IEnumerable<PlayerStatsRecord> players)
	{
		StringBuilder lines = new StringBuilder();
		foreach (PlayerStatsRecord player in players)
		{
			uint score;
			player.StatValues.TryGetValue(InGameStatId.Score, out score);
			lines.Append(player.PlayerName).Append(' ').Append(score).Append('\n');
		}
		playersLabel.text = lines.ToString().TrimEnd('\n');
		gameObject.SetActive(true);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}
}
