// The engine's stand-in: Component, Behaviour and MonoBehaviour, with the calls of their messages and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Component : Object
	{
		internal bool awoken;
		GameObject _gameObject;

		public GameObject gameObject { get { return _gameObject; } internal set { _gameObject = value; } }
		public Transform transform { get { return _gameObject?.transform; } }
		public string tag { get { return _gameObject.tag; } set { _gameObject.tag = value; } }
		public override string name { get { return _gameObject != null ? _gameObject.name : base.name; } set { if (_gameObject != null) _gameObject.name = value; else base.name = value; } }

		public bool CompareTag(string tag) { return _gameObject.CompareTag(tag); }
		public T GetComponent<T>() { return _gameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return _gameObject.GetComponent(type); }
		public Component GetComponent(string type) { return _gameObject.GetComponent(type); }
		public T[] GetComponents<T>() { return _gameObject.GetComponents<T>(); }
		public void GetComponents<T>(List<T> results) { _gameObject.GetComponents(results); }
		public Component[] GetComponents(Type type) { return _gameObject.GetComponents(type); }
		public T GetComponentInChildren<T>() { return _gameObject.GetComponentInChildren<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive) { return _gameObject.GetComponentInChildren<T>(includeInactive); }
		public Component GetComponentInChildren(Type type) { return _gameObject.GetComponentInChildren(type); }
		public Component GetComponentInChildren(Type type, bool includeInactive) { return _gameObject.GetComponentInChildren(type, includeInactive); }
		public T[] GetComponentsInChildren<T>() { return _gameObject.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return _gameObject.GetComponentsInChildren<T>(includeInactive); }
		public void GetComponentsInChildren<T>(List<T> results) { _gameObject.GetComponentsInChildren(results); }
		public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) { _gameObject.GetComponentsInChildren(includeInactive, results); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) { return _gameObject.GetComponentsInChildren(type, includeInactive); }
		public T GetComponentInParent<T>() { return _gameObject.GetComponentInParent<T>(); }
		public Component GetComponentInParent(Type type) { return _gameObject.GetComponentInParent(type); }
		public T[] GetComponentsInParent<T>() { return _gameObject.GetComponentsInParent<T>(); }
		public T[] GetComponentsInParent<T>(bool includeInactive) { return _gameObject.GetComponentsInParent<T>(includeInactive); }
		public void SendMessage(string methodName) { _gameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { _gameObject.SendMessage(methodName, value); }
		public void SendMessage(string methodName, SendMessageOptions options) { _gameObject.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { _gameObject.SendMessage(methodName, value, options); }
		public void BroadcastMessage(string methodName) { _gameObject.BroadcastMessage(methodName); }
		public void BroadcastMessage(string methodName, object parameter) { _gameObject.BroadcastMessage(methodName, parameter); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { _gameObject.BroadcastMessage(methodName, options); }
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { _gameObject.BroadcastMessage(methodName, parameter, options); }

		internal void Wake()
		{
			if (destroyed)
				return;
			if (!awoken)
			{
				awoken = true;
				Call("Awake");
			}
			if (this is Behaviour b && b.enabled && !destroyed)
				Call("OnEnable");
		}

		internal override void DestroyNow()
		{
			if (destroyed || this is Transform)
				return;
			if (this is Behaviour b && b.enabled && awoken && _gameObject.activeInHierarchy)
			{
				if (this is MonoBehaviour mb)
					mb.StopAllCoroutines();
				Call("OnDisable");
			}
			if (awoken)
				Call("OnDestroy");
			destroyed = true;
			_gameObject.RemoveComponent(this);
		}

		static readonly Dictionary<(Type, string), MethodInfo> _messages = new Dictionary<(Type, string), MethodInfo>();

		internal static MethodInfo FindMessage(Type type, string name)
		{
			lock (_messages)
			{
				if (!_messages.TryGetValue((type, name), out MethodInfo found))
				{
					for (Type t = type; found == null && t != null && t != typeof(Component); t = t.BaseType)
						foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
							if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition)
							{
								found = m;
								if (m.GetParameters().Length == 0)
									break;
							}
					_messages[(type, name)] = found;
				}
				return found;
			}
		}

		internal void Call(string message)
		{
			if (!(this is MonoBehaviour))
				return;
			MethodInfo m = FindMessage(GetType(), message);
			if (m == null || m.GetParameters().Length != 0)
				return;
			try
			{
				object result = m.Invoke(this, null);
				// Any message that returns an IEnumerator is started as a coroutine here, while
				// Unity accepts this for Start and event messages but rejects Awake, Update,
				// FixedUpdate and LateUpdate written as coroutines.
				if (result is IEnumerator routine)
					((MonoBehaviour)this).StartCoroutine(routine);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
		}

		internal bool CallWith(string message, object value)
		{
			MethodInfo m = FindMessage(GetType(), message);
			if (m == null)
				return false;
			try
			{
				object result = m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
				if (result is IEnumerator routine)
					((MonoBehaviour)this).StartCoroutine(routine);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
			return true;
		}
	}

	public class Behaviour : Component
	{
		internal bool enabledField = true;

		public bool enabled
		{
			get { return enabledField; }
			set
			{
				if (value == enabledField)
					return;
				enabledField = value;
				if (!awoken || destroyed || gameObject == null || !gameObject.activeInHierarchy)
					return;
				Call(value ? "OnEnable" : "OnDisable");
			}
		}

		public bool isActiveAndEnabled { get { return enabledField && !destroyed && gameObject != null && gameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;
		internal readonly List<Coroutine> coroutines = new List<Coroutine>();

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null)
				throw new NullReferenceException("routine is null");
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine(this, routine);
			coroutines.Add(c);
			c.Step(null);
			return c;
		}
		public void StopCoroutine(IEnumerator routine)
		{
			foreach (Coroutine c in coroutines.ToArray())
				if (c.root == routine)
					c.Stop();
		}
		public void StopCoroutine(Coroutine routine) { routine?.Stop(); }
		public void StopAllCoroutines()
		{
			foreach (Coroutine c in coroutines.ToArray())
				c.Stop();
		}
	}
}
