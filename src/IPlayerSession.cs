/// <summary>
/// The local player's combat activity, as the pause menu sees it: a self-destruct is asked for,
/// allowed only when the player has been out of combat long enough, and finished later.
/// </summary>
internal interface IPlayerSession
{
	void RaiseRegenTick();
	bool hasTimeoutOccurred();
	void RaiseRespawnTick();
}
