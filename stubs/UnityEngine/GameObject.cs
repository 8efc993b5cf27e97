// The engine's stand-in: GameObject, the holder of components, with its active state and lookups.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool keptOnLoad;
		internal bool isAsset;
		internal Scene sceneOf;
		bool _activeSelf = true;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, new Type[0]) { }
		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			sceneOf = SceneManager.GetActiveScene();
			this.components.Add(new Transform { gameObject = this });
			EngineHost.Register(this);
			foreach (Type type in components)
				AddComponent(type);
		}

		internal static GameObject Asset(string name)
		{
			GameObject asset = new GameObject(name) { isAsset = true };
			EngineHost.Unregister(asset);
			return asset;
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }
		public int layer { get; set; }
		public string tag { get; set; } = "Untagged";
		public bool isStatic { get; set; }
		public Scene scene { get { return transform.root.gameObject.sceneOf; } }
		public bool activeSelf { get { return _activeSelf; } }
		public bool activeInHierarchy
		{
			get
			{
				Transform parent = transform.parent;
				return _activeSelf && !destroyed && !isAsset && (parent == null || parent.gameObject.activeInHierarchy);
			}
		}

		public void SetActive(bool value)
		{
			if (value == _activeSelf)
				return;
			bool was = activeInHierarchy;
			_activeSelf = value;
			if (activeInHierarchy != was)
				ActiveChanged(!was, true);
		}

		// A child that is itself inactive hears nothing; the object switched itself hears it too.
		internal void ActiveChanged(bool nowActive, bool switched = false)
		{
			if (!_activeSelf && !switched)
				return;
			foreach (Component c in components.ToArray())
			{
				if (nowActive)
					c.Wake();
				else if (c is Behaviour b && b.enabled && b.awoken)
				{
					if (b is MonoBehaviour mb)
						mb.StopAllCoroutines();
					b.Call("OnDisable");
				}
			}
			foreach (Transform child in transform.children.ToArray())
				child.gameObject.ActiveChanged(nowActive);
		}

		internal void AwakeHierarchy()
		{
			if (activeInHierarchy)
				ActiveChanged(true);
		}

		public bool CompareTag(string tag) { return this.tag == tag; }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type componentType)
		{
			Component c = AddUnawake(componentType);
			if (activeInHierarchy)
				c.Wake();
			return c;
		}

		internal Component AddUnawake(Type componentType)
		{
			foreach (RequireComponent require in componentType.GetCustomAttributes<RequireComponent>(true))
				foreach (Type needed in new[] { require.m_Type0, require.m_Type1, require.m_Type2 })
					if (needed != null && GetComponent(needed) == null)
						AddComponent(needed);
			Component c = (Component)Activator.CreateInstance(componentType, true);
			InitSerializedFields(c, 0);
			c.gameObject = this;
			components.Add(c);
			EngineHost.changes++;
			if (c is MonoBehaviour mb)
				EngineHost.behaviours.Add(mb);
			return c;
		}

		internal void RemoveComponent(Component c)
		{
			components.Remove(c);
			EngineHost.changes++;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType(c) && !c.destroyed)
					return c;
			return null;
		}
		public Component GetComponent(string type)
		{
			foreach (Component c in components)
				if (c.GetType().Name == type && !c.destroyed)
					return c;
			return null;
		}
		public T[] GetComponents<T>() { return Collect<T>(false, false, false); }
		public void GetComponents<T>(List<T> results) { results.Clear(); results.AddRange(GetComponents<T>()); }
		public Component[] GetComponents(Type type) { return Array.ConvertAll(CollectTyped(type, false, false, true), o => (Component)o); }
		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive)
		{
			T[] all = Collect<T>(true, false, includeInactive);
			return all.Length > 0 ? all[0] : default(T);
		}
		public Component GetComponentInChildren(Type type) { return GetComponentInChildren(type, false); }
		public Component GetComponentInChildren(Type type, bool includeInactive)
		{
			object[] all = CollectTyped(type, true, false, includeInactive);
			return all.Length > 0 ? (Component)all[0] : null;
		}
		public T[] GetComponentsInChildren<T>() { return Collect<T>(true, false, false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return Collect<T>(true, false, includeInactive); }
		public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) { results.Clear(); results.AddRange(Collect<T>(true, false, includeInactive)); }
		public void GetComponentsInChildren<T>(List<T> results) { GetComponentsInChildren(false, results); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) { return Array.ConvertAll(CollectTyped(type, true, false, includeInactive), o => (Component)o); }
		public T GetComponentInParent<T>()
		{
			T[] all = Collect<T>(false, true, false);
			return all.Length > 0 ? all[0] : default(T);
		}
		public Component GetComponentInParent(Type type)
		{
			object[] all = CollectTyped(type, false, true, false);
			return all.Length > 0 ? (Component)all[0] : null;
		}
		public T[] GetComponentsInParent<T>() { return Collect<T>(false, true, false); }
		public T[] GetComponentsInParent<T>(bool includeInactive) { return Collect<T>(false, true, includeInactive); }

		T[] Collect<T>(bool children, bool parents, bool includeInactive)
		{
			return Array.ConvertAll(CollectTyped(typeof(T), children, parents, includeInactive), o => (T)o);
		}

		object[] CollectTyped(Type type, bool children, bool parents, bool includeInactive)
		{
			List<object> found = new List<object>();
			Gather(type, children, parents, includeInactive, found, true);
			return found.ToArray();
		}

		void Gather(Type type, bool children, bool parents, bool includeInactive, List<object> found, bool first)
		{
			if (includeInactive || first && !children && !parents || activeInHierarchy)
				foreach (Component c in components)
					if (type.IsInstanceOfType(c) && !c.destroyed)
						found.Add(c);
			if (children)
				foreach (Transform child in transform.children)
					child.gameObject.Gather(type, true, false, includeInactive, found, false);
			if (parents && transform.parent != null)
				transform.parent.gameObject.Gather(type, false, true, includeInactive, found, false);
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!Send(methodName, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, object parameter) { BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			if (!Broadcast(methodName, parameter) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
		}

		bool Broadcast(string methodName, object value)
		{
			bool any = Send(methodName, value);
			foreach (Transform child in transform.children.ToArray())
				if (child.gameObject.activeInHierarchy)
					any |= child.gameObject.Broadcast(methodName, value);
			return any;
		}

		internal bool Send(string methodName, object value)
		{
			bool any = false;
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour mb && !mb.destroyed)
					any |= mb.CallWith(methodName, value);
			return any;
		}

		public static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				string[] path = name.TrimStart('/').Split(new[] { '/' }, 2);
				foreach (GameObject go in EngineHost.gameObjects)
					if (go.transform.parent == null && go.name == path[0] && go.activeInHierarchy)
					{
						Transform found = path.Length > 1 ? go.transform.Find(path[1]) : go.transform;
						if (found != null && found.gameObject.activeInHierarchy)
							return found.gameObject;
					}
				return null;
			}
			foreach (GameObject go in EngineHost.gameObjects)
				if (go.name == name && go.activeInHierarchy)
					return go;
			return null;
		}
		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
		public static GameObject FindGameObjectWithTag(string tag)
		{
			GameObject[] all = FindGameObjectsWithTag(tag);
			return all.Length > 0 ? all[0] : null;
		}
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return EngineHost.gameObjects.FindAll(go => go.tag == tag && go.activeInHierarchy).ToArray();
		}

		internal GameObject CloneHierarchy(Dictionary<Object, Object> map)
		{
			GameObject clone = new GameObject(name);
			map[this] = clone;
			clone._activeSelf = false;
			clone.layer = layer;
			clone.tag = tag;
			Transform t = transform, ct = clone.transform;
			map[t] = ct;
			ct.localPosition = t.localPosition;
			ct.localRotation = t.localRotation;
			ct.localScale = t.localScale;
			foreach (Component c in components)
				if (!(c is Transform) && !c.destroyed)
				{
					Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
					copy.gameObject = clone;
					clone.components.Add(copy);
					EngineHost.changes++;
					if (copy is MonoBehaviour mb)
						EngineHost.behaviours.Add(mb);
					if (c is Behaviour b)
						((Behaviour)copy).enabledField = b.enabled;
					map[c] = copy;
				}
			foreach (Transform child in t.children)
				child.gameObject.CloneHierarchy(map).transform.SetParent(ct, false);
			clone._activeSelf = _activeSelf;
			return clone;
		}

		internal override void DestroyNow()
		{
			if (destroyed)
				return;
			if (activeInHierarchy)
			{
				_activeSelf = false;
				ActiveChangedForDestroy();
			}
			DestroyComponents();
		}

		void ActiveChangedForDestroy()
		{
			_activeSelf = true;
			ActiveChanged(false);
			_activeSelf = false;
		}

		void DestroyComponents()
		{
			foreach (Transform child in transform.children.ToArray())
				child.gameObject.DestroyComponents();
			foreach (Component c in components.ToArray())
				if (!c.destroyed)
				{
					if (c.awoken)
						c.Call("OnDestroy");
					c.destroyed = true;
				}
			transform.SetParentRaw(null);
			destroyed = true;
			EngineHost.Unregister(this);
		}
	}

	public enum SendMessageOptions
	{
		RequireReceiver,
		DontRequireReceiver
	}
}
