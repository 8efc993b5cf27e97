using System;

/// <summary>
/// Relays the player's level, message and stat events to their listeners; a changed stat is
/// handed in from outside.
/// </summary>
internal interface IInventoryProvider
{
	void AddLevelListener(Action<int> listener);
	void RemoveLevelListener(Action<int> listener);
	void AddMessageListener(Action<int, string> listener);
	void RemoveMessageListener(Action<int, string> listener);
	void AddStatListener(Action<int, int> listener);
	void RemoveStatListener(Action<int, int> listener);
	void HandleStatChanged(int first, int second);
}
