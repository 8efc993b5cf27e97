/// <summary>
/// Bubbled from an invitable player's row when its invite button is clicked; names the player to
/// invite.
/// </summary>
internal sealed class etr
{
	public readonly string playerName;

	public etr(string name)
	{
		playerName = name;
	}
}
