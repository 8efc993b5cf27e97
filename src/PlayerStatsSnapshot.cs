/// <summary>
/// Holds one player's kill, death, assist, score and streak counts together with a session id. The
/// default constructor zeroes the counts and sets the id to -1, and the copy constructor copies
/// every field from another snapshot.
/// </summary>
internal sealed class PlayerStatsSnapshot
{
	long _sessionId;

	public int kills;
	public int deaths;
	public int assists;
	public int score;
	public int streak;

	public PlayerStatsSnapshot()
	{
		SetSessionId(-1L);
		kills = 0;
		deaths = 0;
		assists = 0;
		score = 0;
		streak = 0;
	}

	public PlayerStatsSnapshot(PlayerStatsSnapshot other)
	{
		SetSessionId(other.GetSessionId());
		kills = other.kills;
		deaths = other.deaths;
		assists = other.assists;
		score = other.score;
		streak = other.streak;
	}

	public long GetSessionId()
	{
		return _sessionId;
	}

	public void SetSessionId(long sessionId)
	{
		_sessionId = sessionId;
	}
}
