// The engine's stand-in: scenes, loaded by name through the builders registered with EngineHost.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		readonly string _name;
		readonly int _buildIndex;

		internal Scene(string name, int buildIndex) { _name = name; _buildIndex = buildIndex; }

		public string name { get { return _name; } }
		public int buildIndex { get { return _buildIndex; } }
		public bool isLoaded { get { return _name != null && SceneManager.loaded.Contains(this); } }
		public bool IsValid() { return _name != null; }
		public int rootCount { get { return GetRootGameObjects().Length; } }

		public GameObject[] GetRootGameObjects()
		{
			Scene self = this;
			return EngineHost.gameObjects.FindAll(go => go.transform.parent == null && go.scene == self).ToArray();
		}

		public static bool operator ==(Scene a, Scene b) { return a._name == b._name; }
		public static bool operator !=(Scene a, Scene b) { return a._name != b._name; }
		public override bool Equals(object other) { return other is Scene s && s == this; }
		public override int GetHashCode() { return _name == null ? 0 : _name.GetHashCode(); }
	}

	public enum LoadSceneMode
	{
		Single,
		Additive
	}

	public static class SceneManager
	{
		internal static Scene active;
		internal static readonly List<Scene> loaded = new List<Scene>();

		public static event Action<Scene, LoadSceneMode> sceneLoaded;

		public static int sceneCount { get { return loaded.Count; } }

		public static Scene GetActiveScene() { return active; }
		public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
		public static void LoadScene(string sceneName, LoadSceneMode mode) { EngineHost.QueueLoad(sceneName, mode); }
		public static void LoadScene(int sceneBuildIndex) { LoadScene(EngineHost.sceneOrder[sceneBuildIndex]); }
		public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }
		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) { return EngineHost.QueueLoad(sceneName, mode); }
		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return LoadSceneAsync(EngineHost.sceneOrder[sceneBuildIndex]); }

		internal static void RaiseLoaded(Scene scene, LoadSceneMode mode)
		{
			if (mode == LoadSceneMode.Single)
				loaded.RemoveAll(s => s != scene);
			sceneLoaded?.Invoke(scene, mode);
		}
	}
}
