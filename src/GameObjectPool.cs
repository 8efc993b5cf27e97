using UnityEngine;

/// <summary>
/// The pool of game objects shared by a world, keyed by prefab name (or by number for the audio
/// carriers). Instances made from a prefab keep the prefab's name, which is their key.
/// </summary>
internal sealed class GameObjectPool : ObjectPool<GameObject>
{
	public static GameObject CreateGameObjectFromPrefab(GameObject prefab)
	{
		GameObject instance = Object.Instantiate(prefab);
		instance.name = prefab.name;
		return instance;
	}
}
