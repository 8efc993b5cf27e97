// The engine's stand-in: the base of every engine object, its lifetime and its lookups.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Tracks lifetime, equality and cloning for engine objects. A destroyed flag makes == and the
	/// bool conversion treat an object as null. Destroy hands the object to EngineHost for later
	/// destruction. Instantiate copies a whole hierarchy and remaps references between its members.
	/// </summary>
	public class Object
	{
		static int _nextId;
		readonly int _id = ++_nextId;
		internal bool destroyed;
		string _name;

		public virtual string name { get { return _name ?? string.Empty; } set { _name = value; } }
		public HideFlags hideFlags { get; set; }

		public int GetInstanceID() { return _id; }
		public override int GetHashCode() { return _id; }
		public override bool Equals(object other) { return other is Object o ? this == o : other == null && destroyed; }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		static bool IsNull(Object o) { return (object)o == null || o.destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj))
				return;
			if (t > 0f)
				EngineHost.DestroyLater(obj, Time.time + t);
			else
				EngineHost.DestroyAtEndOfFrame(obj);
		}
		public static void DestroyImmediate(Object obj) { DestroyImmediate(obj, false); }
		/// <summary>
		/// allowDestroyingAssets is ignored here, whereas Unity refuses to destroy assets unless it
		/// is true.
		/// </summary>
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
		{
			if (!IsNull(obj))
				obj.DestroyNow();
		}
		internal virtual void DestroyNow() { destroyed = true; }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null)
				go.transform.root.gameObject.keptOnLoad = true;
		}

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object FindObjectOfType(Type type)
		{
			foreach (Object o in EngineHost.LiveObjects(type))
				return o;
			return null;
		}
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<T> found = new List<T>();
			foreach (Object o in EngineHost.LiveObjects(typeof(T)))
				found.Add((T)o);
			return found.ToArray();
		}

		public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, null, false, null); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Clone(original, parent, false, null); }
		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Clone(original, parent, worldPositionStays, null); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Clone(original, null, false, Tuple.Create(position, rotation)); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)Clone(original, parent, false, Tuple.Create(position, rotation)); }
		public static Object Instantiate(Object original) { return Clone(original, null, false, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, null, false, Tuple.Create(position, rotation)); }

		static Object Clone(Object original, Transform parent, bool worldPositionStays, Tuple<Vector3, Quaternion> pose)
		{
			if (IsNull(original))
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null)
			{
				// This is a shallow copy that also copies the readonly instance id and the
				// destroyed flag. The clone shares GetInstanceID and GetHashCode with the
				// original, and a Material clone shares its property dictionary. Unity gives the
				// clone a new id and independent data.
				Object copy = (Object)original.MemberwiseClone();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject clone = source.CloneHierarchy(map);
			clone.name = source.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Value is Component c)
					CopyFields((Component)pair.Key, c, map);
			// The copy starts at the root, not under the original's parent, whose fields it copied.
			clone.transform.SetParentRaw(null);
			if (pose != null)
			{
				clone.transform.position = pose.Item1;
				clone.transform.rotation = pose.Item2;
			}
			if (parent != null)
				clone.transform.SetParent(parent, worldPositionStays);
			clone.AwakeHierarchy();
			return map[original];
		}

		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					bool engine = t.Assembly == typeof(Object).Assembly;
					if (f.IsInitOnly || !engine && !Serialized(f))
						continue;
					f.SetValue(to, Remap(f.GetValue(from), map));
				}
		}

		static bool Serialized(FieldInfo f)
		{
			return !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), true));
		}

		internal static void InitSerializedFields(object target, int depth)
		{
			for (Type t = target.GetType(); t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || !Serialized(f))
						continue;
					Type type = f.FieldType;
					// The serializer leaves no element of an array of serializable objects null.
					if (f.GetValue(target) is Array elements && SerializableClass(type.GetElementType()) && depth < 7)
						for (int i = 0; i < elements.Length; i++)
							if (elements.GetValue(i) == null)
							{
								object element = Activator.CreateInstance(type.GetElementType());
								InitSerializedFields(element, depth + 1);
								elements.SetValue(element, i);
							}
					if (f.GetValue(target) != null)
						continue;
					if (type == typeof(string))
						f.SetValue(target, string.Empty);
					else if (type.IsArray && type.GetArrayRank() == 1)
						f.SetValue(target, Array.CreateInstance(type.GetElementType(), 0));
					else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
						f.SetValue(target, Activator.CreateInstance(type));
					else if (depth < 7 && SerializableClass(type))
					{
						object value = Activator.CreateInstance(type);
						InitSerializedFields(value, depth + 1);
						f.SetValue(target, value);
					}
				}
		}

		static bool SerializableClass(Type type)
		{
			return type.IsClass && !type.IsAbstract && type.IsDefined(typeof(SerializableAttribute), false) && !typeof(Object).IsAssignableFrom(type) && type.GetConstructor(Type.EmptyTypes) != null;
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o)
				return map.TryGetValue(o, out Object clone) ? clone : value;
			if (value is Array array)
			{
				Array copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++)
					copy.SetValue(Remap(copy.GetValue(i), map), i);
				return copy;
			}
			if (value is IList list && value.GetType().IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list)
					copy.Add(Remap(item, map));
				return copy;
			}
			return value;
		}
	}

	[Flags]
	public enum HideFlags
	{
		None = 0,
		HideInHierarchy = 1,
		HideInInspector = 2,
		DontSaveInEditor = 4,
		NotEditable = 8,
		DontSaveInBuild = 16,
		DontUnloadUnusedAsset = 32,
		DontSave = 52,
		HideAndDontSave = 61
	}
}
