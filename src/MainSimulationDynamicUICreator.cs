using UnityEngine;

/// <summary>
/// Put beside the battle's context holder: builds the interface prefabs that the battle scene does
/// not hold, under this object, when the context wakes.
/// </summary>
internal sealed class MainSimulationDynamicUICreator : MonoBehaviour
{
	public GameObject[] dynamicPrefabs = new GameObject[0];

	public void BuildAllDynamicPrefabs()
	{
		foreach (GameObject prefab in dynamicPrefabs)
		{
			GameObject instance = Object.Instantiate(prefab, transform);
			instance.name = prefab.name;
		}
	}
}
