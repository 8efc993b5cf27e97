// The engine's stand-in: assets. Resources.Load gives the asset registered with EngineHost under its name, else a blank placeholder of the type asked for (a prefab when no type is given); PlayerPrefs are kept in a file under Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class ScriptableObject : Object
	{
	}

	public class TextAsset : Object
	{
		readonly byte[] _bytes;

		public TextAsset() : this(string.Empty) { }
		public TextAsset(string text) { _bytes = Encoding.UTF8.GetBytes(text); }

		public string text { get { return Encoding.UTF8.GetString(_bytes); } }
		public byte[] bytes { get { return (byte[])_bytes.Clone(); } }
	}

	public static class Resources
	{
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
		public static Object Load(string path) { return Load(path, typeof(Object)); }
		internal static readonly Dictionary<string, Tuple<Type, Action<Object>>> assets = new Dictionary<string, Tuple<Type, Action<Object>>>();
		static readonly Dictionary<string, Object> _loaded = new Dictionary<string, Object>();

		public static Object Load(string path, Type systemTypeInstance)
		{
			Tuple<Type, Action<Object>> registered;
			Object asset;
			// An unregistered path, or one registered under a type that doesn't fit, gives a fresh
			// placeholder on every call, where Unity gives null.
			if (!assets.TryGetValue(path, out registered) || !systemTypeInstance.IsAssignableFrom(registered.Item1))
				return Placeholder(systemTypeInstance, Path.GetFileName(path));
			if (!_loaded.TryGetValue(path, out asset))
			{
				_loaded[path] = asset = Placeholder(registered.Item1, Path.GetFileName(path));
				registered.Item2(asset);
			}
			return asset;
		}
		public static AsyncOperation UnloadUnusedAssets()
		{
			// Unloads nothing and is done at once, where Unity frees unreferenced assets over
			// later frames.
			AsyncOperation op = new AsyncOperation();
			op.Finish();
			return op;
		}

		internal static Object Placeholder(Type type, string name)
		{
			Object asset;
			if (type == typeof(GameObject) || type == typeof(Object))
				asset = GameObject.Asset(name);
			else if (typeof(Component).IsAssignableFrom(type))
				asset = GameObject.Asset(name).AddComponent(type);
			else if (type == typeof(Texture2D) || type == typeof(Texture))
				asset = new Texture2D(1, 1);
			else if (type == typeof(Material))
				asset = new Material(Shader.Find("Standard"));
			else
				asset = (Object)Activator.CreateInstance(type, true);
			if (asset is ScriptableObject)
				Object.InitSerializedFields(asset, 0);
			asset.name = name;
			return asset;
		}
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, object> _values;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		static Dictionary<string, object> Values
		{
			get
			{
				if (_values == null)
				{
					_values = new Dictionary<string, object>();
					// Read once on first use, from one tab-separated line per key: kind i, f or s,
					// then the percent-escaped key and value.
					if (File.Exists(FilePath))
						foreach (string line in File.ReadAllLines(FilePath))
						{
							string[] parts = line.Split('\t');
							if (parts.Length != 3)
								continue;
							string key = Uri.UnescapeDataString(parts[1]), value = Uri.UnescapeDataString(parts[2]);
							if (parts[0] == "i")
								_values[key] = int.Parse(value, CultureInfo.InvariantCulture);
							else if (parts[0] == "f")
								_values[key] = float.Parse(value, CultureInfo.InvariantCulture);
							else
								_values[key] = value;
						}
				}
				return _values;
			}
		}

		static T Get<T>(string key, T defaultValue) { return Values.TryGetValue(key, out object v) && v is T t ? t : defaultValue; }
		static void Set(string key, object value)
		{
			Values[key] = value;
			// Every Set rewrites the whole file, where Unity keeps changes in memory until Save or
			// quitting.
			Save();
		}

		public static int GetInt(string key) { return Get(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
		public static float GetFloat(string key) { return Get(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
		public static string GetString(string key) { return Get(key, string.Empty); }
		public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }
		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value); }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { if (Values.Remove(key)) Save(); }

		public static void Save()
		{
			StringBuilder text = new StringBuilder();
			foreach (KeyValuePair<string, object> pair in Values)
			{
				string kind = pair.Value is int ? "i" : pair.Value is float ? "f" : "s";
				string value = pair.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(pair.Value, CultureInfo.InvariantCulture);
				text.Append(kind).Append('\t').Append(Uri.EscapeDataString(pair.Key)).Append('\t').Append(Uri.EscapeDataString(value)).Append('\n');
			}
			File.WriteAllText(FilePath, text.ToString());
		}
	}
}
