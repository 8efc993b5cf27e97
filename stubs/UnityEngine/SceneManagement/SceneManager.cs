// The engine's stand-in: scenes, loaded by name through the builders registered with EngineHost.
namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		readonly string _name;

		internal Scene(string name) { _name = name; }

		public string name { get { return _name; } }

		/// <summary>
		/// Equal by name here; Unity compares scene handles instead.
		/// </summary>
		public static bool operator ==(Scene a, Scene b) { return a._name == b._name; }
		public static bool operator !=(Scene a, Scene b) { return a._name != b._name; }
		public override bool Equals(object other) { return other is Scene s && s == this; }
		public override int GetHashCode() { return _name == null ? 0 : _name.GetHashCode(); }
	}

	public static class SceneManager
	{
		internal static Scene active;

		public static Scene GetActiveScene() { return active; }
		public static void LoadScene(string sceneName) { EngineHost.QueueLoad(sceneName); }
		public static AsyncOperation LoadSceneAsync(string sceneName) { return EngineHost.QueueLoad(sceneName); }
	}
}
