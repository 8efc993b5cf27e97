/// <summary>
/// The activation request of a shield entity: __na1fdb215038d8e9b8adb4a10 reads whether the
/// shield was just activated, and __n84f1a78848f6371fd69bdd54 sets or clears that flag.
/// </summary>
internal interface SessionStateComponent
{
	bool __na1fdb215038d8e9b8adb4a10();

	void __n84f1a78848f6371fd69bdd54(bool activated);
}
