/// <summary>
/// Holds match settings that are fixed at construction and exposes them through getters; nothing in
/// the class changes them afterwards.
/// </summary>
internal sealed class MatchOptions
{
	private string name;

	private bool teamBased;

	private bool friendlyFire;

	private bool botsEnabled;

	private GameModeType mode;

	private bool locked;

	/// <summary>
	/// Name-only form: every flag is false and mode keeps its enum default.
	/// </summary>
	public MatchOptions(string name, bool reserved)
	{
		this.name = name;
		this.teamBased = false;
		this.friendlyFire = false;
		this.botsEnabled = false;
		this.locked = false;
	}

	/// <summary>
	/// locked is not set here and stays false.
	/// </summary>
	public MatchOptions(string name, bool teamBased, bool friendlyFire, bool botsEnabled, GameModeType mode)
	{
		this.name = name;
		this.teamBased = teamBased;
		this.friendlyFire = friendlyFire;
		this.botsEnabled = botsEnabled;
		this.mode = mode;
	}

	public string GetName()
	{
		return this.name;
	}

	public bool GetTeamBased()
	{
		return this.teamBased;
	}

	public bool GetFriendlyFire()
	{
		return this.friendlyFire;
	}

	public bool GetBotsEnabled()
	{
		return this.botsEnabled;
	}

	public GameModeType GetMode()
	{
		return this.mode;
	}

	public bool IsLocked()
	{
		return this.locked;
	}
}
