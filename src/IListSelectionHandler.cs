using UnityEngine;

internal interface IListSelectionHandler
{
	/// <summary>
	/// Gives back the spawned object's IIndexSetter, not the GameObject itself.
	/// </summary>
	IIndexSetter Spawn(GameObject prefab, Transform parent);
}
