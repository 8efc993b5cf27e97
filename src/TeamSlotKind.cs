/// <summary>
/// Which team a custom game's slot is on, seen from the player who fills it.
/// </summary>
public enum TeamSlotKind
{
	Ally,
	Enemy,
}
