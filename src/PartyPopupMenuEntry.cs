/// <summary>
/// Immutable pairing of a player name with the popup menu items offered for it.
/// </summary>
internal sealed class PartyPopupMenuEntry
{
	public PartyPopupMenuEntry(string playerName, PartyPopupMenuItems item)
	{
		this.label = playerName;
		this.menuItems = item;
	}

	public readonly string label;

	public readonly PartyPopupMenuItems menuItems;
}
