using System;

/// <summary>
/// A source of a list's data that tells when the data changed, as a whole or in one cell.
/// </summary>
internal interface IUiEventSource
{
	void AddChangedHandler(Action handler);
	void RemoveChangedHandler(Action handler);
	void AddItemChangedHandler(Action<int, int> handler);
	void RemoveItemChangedHandler(Action<int, int> handler);
}
