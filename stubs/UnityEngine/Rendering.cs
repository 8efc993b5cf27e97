// The engine's stand-in: what renders (textures, shaders, materials, renderers, meshes, fonts) keeps the values set on it and draws nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Textures, shaders, materials and renderers keep the values set on them in fields and
	/// dictionaries keyed by Shader.PropertyToID ids, and they draw nothing.
	/// </summary>
	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
		public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
		public TextureWrapMode wrapMode { get; set; }
		public int anisoLevel { get; set; } = 1;
	}

	public class Texture2D : Texture
	{
		Color[] _pixels;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width;
			this.height = height;
			this.format = format;
			_pixels = new Color[Math.Max(0, width * height)];
		}

		public TextureFormat format { get; private set; }

		/// <summary>
		/// This always clamps out-of-range coordinates, whereas Unity repeats them when wrapMode is
		/// Repeat.
		/// </summary>
		public Color GetPixel(int x, int y) { return _pixels.Length == 0 ? Color.clear : _pixels[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)]; }
		public void SetPixel(int x, int y, Color color)
		{
			if (x >= 0 && y >= 0 && x < width && y < height)
				_pixels[y * width + x] = color;
		}
		public Color[] GetPixels() { return (Color[])_pixels.Clone(); }
		public void SetPixels(Color[] colors) { Array.Copy(colors, _pixels, Math.Min(colors.Length, _pixels.Length)); }
		public Color32[] GetPixels32() { return Array.ConvertAll(_pixels, c => (Color32)c); }
		public void SetPixels32(Color32[] colors) { SetPixels(Array.ConvertAll(colors, c => (Color)c)); }
		public void Apply() { }
		public void Apply(bool updateMipmaps) { }
		public bool Resize(int width, int height)
		{
			this.width = width;
			this.height = height;
			_pixels = new Color[width * height];
			return true;
		}
		/// <summary>
		/// This reads only a PNG header's width and height and leaves every pixel clear. Other
		/// non-empty data returns true with the size unchanged, whereas Unity decodes the image.
		/// </summary>
		public bool LoadImage(byte[] data)
		{
			if (data == null || data.Length == 0)
				return false;
			if (data.Length >= 24 && data[0] == 0x89 && data[1] == (byte)'P' && data[2] == (byte)'N' && data[3] == (byte)'G')
				Resize(data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19], data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23]);
			return true;
		}
		/// <summary>
		/// These encoders return an empty array, and LoadRawTextureData ignores its data, whereas
		/// Unity produces and loads real pixel bytes.
		/// </summary>
		public byte[] EncodeToPNG() { return new byte[0]; }
		public byte[] EncodeToJPG() { return new byte[0]; }
		public void LoadRawTextureData(byte[] data) { }
		public void LoadRawTextureData(IntPtr data, int size) { }
	}

	public enum TextureFormat
	{
		Alpha8 = 1,
		ARGB4444 = 2,
		RGB24 = 3,
		RGBA32 = 4,
		ARGB32 = 5,
		RGB565 = 7,
		DXT1 = 10,
		DXT5 = 12,
		RGBAFloat = 20
	}

	public enum FilterMode
	{
		Point,
		Bilinear,
		Trilinear
	}

	public enum TextureWrapMode
	{
		Repeat,
		Clamp
	}

	public sealed class Shader : Object
	{
		static readonly Dictionary<string, int> _ids = new Dictionary<string, int>();
		static readonly HashSet<string> _keywords = new HashSet<string>();
		internal static readonly Dictionary<int, object> globals = new Dictionary<int, object>();

		/// <summary>
		/// This returns a new shader for any name, whereas Unity returns null when no shader has
		/// that name.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
		public static int PropertyToID(string name)
		{
			lock (_ids)
			{
				if (!_ids.TryGetValue(name, out int id))
					_ids[name] = id = _ids.Count + 1;
				return id;
			}
		}
		public static void EnableKeyword(string keyword) { _keywords.Add(keyword); }
		public static void DisableKeyword(string keyword) { _keywords.Remove(keyword); }
		public static bool IsKeywordEnabled(string keyword) { return _keywords.Contains(keyword); }
		public static void SetGlobalTexture(string name, Texture value) { globals[PropertyToID(name)] = value; }
		public static void SetGlobalTexture(int nameID, Texture value) { globals[nameID] = value; }
	}

	public sealed class MaterialPropertyBlock
	{
		internal readonly Dictionary<int, object> values = new Dictionary<int, object>();

		public void SetFloat(string name, float value) { values[Shader.PropertyToID(name)] = value; }
		public void SetFloat(int nameID, float value) { values[nameID] = value; }
		public void SetColor(string name, Color value) { values[Shader.PropertyToID(name)] = value; }
		public void SetColor(int nameID, Color value) { values[nameID] = value; }
		public void SetMatrixArray(int nameID, Matrix4x4[] values) { this.values[nameID] = values.Clone(); }
		public void Clear() { values.Clear(); }
	}

	public class Material : Object
	{
		readonly Dictionary<int, object> _properties = new Dictionary<int, object>();
		readonly HashSet<string> _keywords = new HashSet<string>();

		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source)
		{
			shader = source.shader;
			name = source.name;
			CopyPropertiesFromMaterial(source);
		}

		T Get<T>(int id, T fallback) { return _properties.TryGetValue(id, out object v) && v is T t ? t : fallback; }

		public Shader shader { get; set; }
		public int renderQueue { get; set; } = 2000;
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Vector2 mainTextureOffset { get; set; }
		public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }
		public string[] shaderKeywords { get { return new List<string>(_keywords).ToArray(); } set { _keywords.Clear(); _keywords.UnionWith(value); } }

		public bool HasProperty(string name) { return _properties.ContainsKey(Shader.PropertyToID(name)); }
		public bool HasProperty(int nameID) { return _properties.ContainsKey(nameID); }
		public void SetFloat(string name, float value) { _properties[Shader.PropertyToID(name)] = value; }
		public void SetFloat(int nameID, float value) { _properties[nameID] = value; }
		public void SetInt(string name, int value) { _properties[Shader.PropertyToID(name)] = (float)value; }
		public void SetColor(string name, Color value) { _properties[Shader.PropertyToID(name)] = value; }
		public void SetColor(int nameID, Color value) { _properties[nameID] = value; }
		public void SetVector(string name, Vector4 value) { _properties[Shader.PropertyToID(name)] = value; }
		public void SetVector(int nameID, Vector4 value) { _properties[nameID] = value; }
		public void SetTexture(string name, Texture value) { _properties[Shader.PropertyToID(name)] = value; }
		public void SetTexture(int nameID, Texture value) { _properties[nameID] = value; }
		public float GetFloat(string name) { return Get(Shader.PropertyToID(name), 0f); }
		public float GetFloat(int nameID) { return Get(nameID, 0f); }
		public int GetInt(string name) { return (int)GetFloat(name); }
		public Color GetColor(string name) { return Get(Shader.PropertyToID(name), Color.clear); }
		public Color GetColor(int nameID) { return Get(nameID, Color.clear); }
		public Vector4 GetVector(string name) { return Get(Shader.PropertyToID(name), Vector4.zero); }
		public Texture GetTexture(string name) { return Get<Texture>(Shader.PropertyToID(name), null); }
		public Texture GetTexture(int nameID) { return Get<Texture>(nameID, null); }
		public Vector2 GetTextureScale(string name) { return Get(Shader.PropertyToID(name + "_ST"), Vector2.one); }
		public void SetTextureScale(string name, Vector2 value) { _properties[Shader.PropertyToID(name + "_ST")] = value; }
		public void EnableKeyword(string keyword) { _keywords.Add(keyword); }
		public void DisableKeyword(string keyword) { _keywords.Remove(keyword); }
		public bool IsKeywordEnabled(string keyword) { return _keywords.Contains(keyword); }
		public void CopyPropertiesFromMaterial(Material mat)
		{
			foreach (KeyValuePair<int, object> pair in mat._properties)
				_properties[pair.Key] = pair.Value;
			_keywords.UnionWith(mat._keywords);
			renderQueue = mat.renderQueue;
		}
	}

	public class Renderer : Component
	{
		Material[] _materials = new Material[0];
		bool _instanced;
		MaterialPropertyBlock _block;
		bool _enabled = true;

		public bool enabled { get { return _enabled; } set { _enabled = value; } }
		/// <summary>
		/// This is true whenever the renderer is enabled and active, whereas Unity reports whether
		/// any camera sees it.
		/// </summary>
		public bool isVisible { get { return _enabled && gameObject.activeInHierarchy; } }
		public bool receiveShadows { get; set; } = true;
		public Rendering.ShadowCastingMode shadowCastingMode { get; set; } = Rendering.ShadowCastingMode.On;
		public int sortingOrder { get; set; }
		/// <summary>
		/// These bounds are a box at the transform's position with size lossyScale, whereas Unity
		/// derives them from the rendered geometry.
		/// </summary>
		public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }

		public Material sharedMaterial
		{
			get { return _materials.Length > 0 ? _materials[0] : null; }
			set { _materials = new[] { value }; _instanced = false; }
		}
		public Material[] sharedMaterials
		{
			get { return (Material[])_materials.Clone(); }
			set { _materials = (Material[])value.Clone(); _instanced = false; }
		}
		public Material material
		{
			get { Instance(); return sharedMaterial; }
			set { sharedMaterial = value; _instanced = true; }
		}
		public Material[] materials
		{
			get { Instance(); return sharedMaterials; }
			set { sharedMaterials = value; _instanced = true; }
		}

		void Instance()
		{
			if (_instanced)
				return;
			_instanced = true;
			for (int i = 0; i < _materials.Length; i++)
				if (_materials[i] != null)
					_materials[i] = new Material(_materials[i]) { name = _materials[i].name + " (Instance)" };
		}

		public void UpdateGIMaterials() { }

		public void SetPropertyBlock(MaterialPropertyBlock properties)
		{
			_block = new MaterialPropertyBlock();
			if (properties != null)
				foreach (KeyValuePair<int, object> pair in properties.values)
					_block.values[pair.Key] = pair.Value;
		}
		public void GetPropertyBlock(MaterialPropertyBlock dest)
		{
			dest.Clear();
			if (_block != null)
				foreach (KeyValuePair<int, object> pair in _block.values)
					dest.values[pair.Key] = pair.Value;
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SkinnedMeshRenderer : Renderer
	{
		public Transform[] bones { get; set; } = new Transform[0];
	}

	public sealed class Font : Object
	{
		public Material material { get; set; }
		/// <summary>
		/// This is fixed at true, whereas Unity reports false for fonts that are not dynamic.
		/// </summary>
		public bool dynamic { get { return true; } }
	}
}

namespace UnityEngine.Rendering
{
	public enum ShadowCastingMode
	{
		Off,
		On,
		TwoSided,
		ShadowsOnly
	}
}
