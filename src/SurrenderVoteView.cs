using Svelto.DataStructures;
using Svelto.IoC;
using UnityEngine;

/// <summary>
/// The surrender vote panel of a battle: the yes votes against the team's size, the seconds left,
/// and the prompt that asks the player to vote until the player has voted. It hands itself to the
/// battle's vote presenter, which shows it.
/// </summary>
internal sealed class SurrenderVoteView : MonoBehaviour, IInitialize
{
	[Inject]
	internal SurrenderVotePresenter Presenter { private get; set; }

	private int teamSize;

	public UILabel votesLabel;

	public UILabel timerLabel;

	public GameObject votePrompt;

	public void OnDependenciesInjected()
	{
		Presenter.BindVoteView(this);
	}

	private void OnDestroy()
	{
		Presenter.UnbindVoteView(this);
	}

	public void Show(int totalPlayers)
	{
		teamSize = totalPlayers;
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

	/// <summary>
	/// The votes so far, and how many of them are new; the yes votes are shown against the team.
	/// </summary>
	public void UpdateVotes(FasterList<bool> votes, int newVotes)
	{
		int yes = 0;
		for (int i = 0; i < votes.Count; i++)
		{
			if (votes[i])
			{
				yes++;
			}
		}
		votesLabel.text = yes + "/" + teamSize;
	}

	public void PlayerVoted()
	{
		votePrompt.SetActive(false);
		timerLabel.gameObject.SetActive(false);
	}
}
