/// <summary>
/// What the entity map keeps for a remote player's machine: the updater that moves it along,
/// which a late message can move on by the time it missed.
/// </summary>
internal interface EntityRecord
{
	void AdvanceTime(float deltaTime);
}
