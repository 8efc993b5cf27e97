/// <summary>
/// A row of a list of players: the player's name, whether the row can be acted on (a player not
/// yet in the party can be invited), and the player's avatar.
/// </summary>
internal sealed class ShieldEntry
{
	public readonly string Label;
	public readonly bool IsActive;
	public readonly FlagCountMessage Owner;

	public ShieldEntry(string label, bool isActive, FlagCountMessage owner)
	{
		Label = label;
		IsActive = isActive;
		Owner = owner;
	}
}
