using Svelto.DataStructures;
using UnityEngine;

/// <summary>
/// The surrender vote panel of a battle: the yes votes against the team's size, the seconds left,
/// and the prompt that asks the player to vote until the player has voted.
/// </summary>
internal sealed class SurrenderVoteView : MonoBehaviour
{
	public UILabel votesLabel;

	public UILabel timerLabel;

	public GameObject votePrompt;

	public void Show(int totalPlayers)
	{
		gameObject.SetActive(true);
		votePrompt.SetActive(true);
		votesLabel.text = 0 + "/" + totalPlayers;
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	public void ShowTimer()
	{
		timerLabel.gameObject.SetActive(true);
	}

	public void UpdateTimer(double timeLeft)
	{
		timerLabel.text = Mathf.CeilToInt((float)timeLeft).ToString();
	}

	public void UpdateVotes(FasterList<bool> votes, int totalPlayers)
	{
		int yes = 0;
		for (int i = 0; i < votes.Count; i++)
		{
			if (votes[i])
			{
				yes++;
			}
		}
		votesLabel.text = yes + "/" + totalPlayers;
	}

	public void PlayerVoted()
	{
		votePrompt.SetActive(false);
		timerLabel.gameObject.SetActive(false);
	}
}
