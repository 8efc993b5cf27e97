using Svelto.ECS;

internal interface InventoryComponent2
{
	bool effectActive { get; set; }
	/// <summary>
	/// Svelto DispatchOnChange notifies listeners only when the assigned value differs from the
	/// current one. Setting the same value again is silent.
	/// </summary>
	DispatchOnChange<bool> activateReadyEffect { get; }
}
