// The engine's stand-in: EngineHost, the frame loop that the start drives, and the registry of live objects.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class EngineHost
	{
		internal static readonly List<GameObject> gameObjects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly Stopwatch clock = Stopwatch.StartNew();
		internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static float levelLoadTime;
		internal static int fixedStep;
		static readonly List<Object> _destroyAtEnd = new List<Object>();
		static readonly List<KeyValuePair<Object, float>> _destroyLater = new List<KeyValuePair<Object, float>>();
		static readonly List<KeyValuePair<string, AsyncOperation>> _loads = new List<KeyValuePair<string, AsyncOperation>>();
		internal static readonly List<Action> nextFrame = new List<Action>();
		static double _lastFrame = -1;
		static float _fixedAccumulator;

		public static bool QuitRequested { get; set; }

		public static void RegisterScene(string name, Action build)
		{
			scenes[name] = build;
		}

		/// <summary>
		/// An asset of the project (a prefab, a scriptable object) that Resources.Load gives by its
		/// name: a blank one of its type, which the action given fills when it is first loaded.
		/// </summary>
		public static void RegisterAsset<T>(string name, Action<T> build) where T : Object
		{
			Resources.assets[name] = Tuple.Create(typeof(T), (Action<Object>)(asset => build((T)asset)));
		}

		public static void KeyDown(KeyCode key) { Input.Press(key, true); }
		public static void KeyUp(KeyCode key) { Input.Press(key, false); }
		public static void SetMousePosition(Vector3 position) { Input.mousePosition = position; }

		public static void RunFrame()
		{
			double now = clock.Elapsed.TotalSeconds;
			float real = _lastFrame < 0 ? Time.fixedDeltaTime : (float)Math.Min(now - _lastFrame, Time.maximumDeltaTime);
			_lastFrame = now;
			Time.frameCount++;
			Time.unscaledDeltaTime = real;
			Time.unscaledTime += real;
			float delta = real * Time.timeScale;
			Time.time += delta;
			Time.deltaTime = delta;
			Input.BeginFrame();
			LoadPendingScenes();
			Action[] queued = nextFrame.ToArray();
			nextFrame.Clear();
			foreach (Action action in queued)
				action();

			Starts();
			_fixedAccumulator += delta;
			while (_fixedAccumulator >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0f)
			{
				_fixedAccumulator -= Time.fixedDeltaTime;
				fixedStep++;
				Time.fixedTime += Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				Each("FixedUpdate");
				Physics.Step(Time.fixedDeltaTime);
				Resume(Coroutine.Phase.Fixed);
			}
			Time.deltaTime = delta;
			Each("Update");
			Resume(Coroutine.Phase.Update);
			Each("LateUpdate");
			Resume(Coroutine.Phase.EndOfFrame);

			foreach (KeyValuePair<Object, float> later in _destroyLater.ToArray())
				if (later.Value <= Time.time)
				{
					_destroyLater.Remove(later);
					DestroyAtEndOfFrame(later.Key);
				}
			while (_destroyAtEnd.Count > 0)
			{
				Object[] batch = _destroyAtEnd.ToArray();
				_destroyAtEnd.Clear();
				foreach (Object o in batch)
					if (!o.destroyed)
						o.DestroyNow();
			}
			behaviours.RemoveAll(b => b.destroyed);
		}

		static bool Runs(MonoBehaviour b) { return !b.destroyed && b.awoken && b.enabled && b.gameObject.activeInHierarchy; }

		static void Starts()
		{
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (!b.started && Runs(b))
				{
					b.started = true;
					b.Call("Start");
				}
		}

		static void Each(string message)
		{
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (b.started && Runs(b) && Component.FindMessage(b.GetType(), message) != null)
					b.Call(message);
		}

		static void Resume(Coroutine.Phase phase)
		{
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (b.coroutines.Count > 0)
					foreach (Coroutine c in b.coroutines.ToArray())
						if (c.Ready(phase))
							c.Step(phase);
		}

		// Counts the objects and components that came or went (Physics keeps its colliders until it changes).
		internal static int changes;
		internal static void Register(GameObject go) { gameObjects.Add(go); changes++; }
		internal static void Unregister(GameObject go) { gameObjects.Remove(go); changes++; }
		internal static void DestroyAtEndOfFrame(Object o) { if (!_destroyAtEnd.Contains(o)) _destroyAtEnd.Add(o); }
		internal static void DestroyLater(Object o, float when) { _destroyLater.Add(new KeyValuePair<Object, float>(o, when)); }

		internal static IEnumerable<Object> LiveObjects(Type type)
		{
			foreach (GameObject go in gameObjects.ToArray())
			{
				if (go.destroyed || !go.activeInHierarchy)
					continue;
				if (type.IsInstanceOfType(go))
					yield return go;
				foreach (Component c in go.components.ToArray())
					if (type.IsInstanceOfType(c) && !c.destroyed)
						yield return c;
			}
		}

		internal static AsyncOperation QueueLoad(string name)
		{
			// An unregistered name throws here, while Unity logs an error for a scene that is
			// missing from the build and loads nothing.
			if (!scenes.ContainsKey(name))
				throw new ArgumentException("Scene '" + name + "' couldn't be loaded because it has not been registered with EngineHost.RegisterScene");
			AsyncOperation op = new AsyncOperation { progressValue = 0.9f };
			_loads.Add(new KeyValuePair<string, AsyncOperation>(name, op));
			return op;
		}

		static void LoadPendingScenes()
		{
			KeyValuePair<string, AsyncOperation>[] loads = _loads.ToArray();
			_loads.Clear();
			foreach (KeyValuePair<string, AsyncOperation> load in loads)
			{
				foreach (GameObject go in gameObjects.ToArray())
					if (go.transform.parent == null && !go.keptOnLoad && !go.destroyed)
						go.DestroyNow();
				SceneManager.active = new Scene(load.Key);
				levelLoadTime = Time.time;
				scenes[load.Key]();
				load.Value.Finish();
			}
		}
	}
}
