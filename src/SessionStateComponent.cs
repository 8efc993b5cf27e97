/// <summary>
/// The activation request of a shield entity: IsJustSpawned reads whether the
/// shield was just placed, and SetJustSpawned sets or clears that flag.
/// </summary>
internal interface SessionStateComponent
{
	bool IsJustSpawned();

	void SetJustSpawned(bool activated);
}
