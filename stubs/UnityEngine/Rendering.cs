// Stand-in for the engine's rendering types, as state only (nothing is drawn): Renderer with sorting
// layers and materials, Material properties, Shader ids, textures with real pixels, Sprite, and an
// orthographic Camera that maps screen pixels to world units.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Behaviour
	{
		private static readonly List<string> _layers = new List<string> { "Default" };
		private int _sortingLayerID;
		private Material[] _materials = { new Material((Shader)null) };
		[NonSerialized] private bool _instanced;

		public int sortingOrder { get; set; }

		// One id a layer name, in the order the layers are first named; "Default" is 0.
		public string sortingLayerName
		{
			get { return _sortingLayerID < _layers.Count ? _layers[_sortingLayerID] : string.Empty; }
			set
			{
				int id = _layers.IndexOf(value);
				if (id < 0)
				{
					id = _layers.Count;
					_layers.Add(value);
				}
				_sortingLayerID = id;
			}
		}

		public int sortingLayerID { get { return _sortingLayerID; } set { _sortingLayerID = value; } }

		public Material sharedMaterial
		{
			get { return _materials[0]; }
			set { _materials[0] = value; }
		}

		public Material material
		{
			get { return materials[0]; }
			set { _materials[0] = value; _instanced = true; }
		}

		// Instances made from the shared materials on first use.
		public Material[] materials
		{
			get
			{
				if (!_instanced)
				{
					_materials = Array.ConvertAll(_materials, m => m == null ? null : new Material(m));
					_instanced = true;
				}
				return _materials;
			}
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
	}

	public class MeshRenderer : Renderer { }

	public class Shader : Object
	{
		private static readonly Dictionary<string, Shader> _shaders = new Dictionary<string, Shader>();
		private static readonly Dictionary<string, int> _ids = new Dictionary<string, int>();

		public static Shader Find(string name)
		{
			Shader s;
			// Any name gives a shader, and the same name gives the same instance each time, unlike
			// Unity, which returns null for a shader it cannot find.
			if (!_shaders.TryGetValue(name, out s)) _shaders[name] = s = new Shader { name = name };
			return s;
		}

		public static int PropertyToID(string name)
		{
			int id;
			if (!_ids.TryGetValue(name, out id)) _ids[name] = id = _ids.Count + 1;
			return id;
		}
	}

	public class Material : Object
	{
		private readonly Dictionary<int, object> _properties = new Dictionary<int, object>();

		public Material(Shader shader) { this.shader = shader; }

		public Material(Material source)
		{
			shader = source.shader;
			name = source.name;
			_properties = new Dictionary<int, object>(source._properties);
		}

		public Shader shader { get; set; }

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }

		private T Get<T>(int id, T fallback)
		{
			object v;
			return _properties.TryGetValue(id, out v) && v is T ? (T)v : fallback;
		}

		public void SetColor(string name, Color value) { SetColor(Shader.PropertyToID(name), value); }
		public void SetColor(int id, Color value) { _properties[id] = (Vector4)value; }
		public Color GetColor(string name) { return GetColor(Shader.PropertyToID(name)); }
		public Color GetColor(int id) { return Get(id, (Vector4)Color.white); }

		public void SetVector(string name, Vector4 value) { SetVector(Shader.PropertyToID(name), value); }
		public void SetVector(int id, Vector4 value) { _properties[id] = value; }
		public Vector4 GetVector(string name) { return GetVector(Shader.PropertyToID(name)); }
		public Vector4 GetVector(int id) { return Get(id, new Vector4()); }

		public void SetTexture(string name, Texture value) { _properties[Shader.PropertyToID(name)] = value; }
		public Texture GetTexture(string name) { return Get<Texture>(Shader.PropertyToID(name), null); }

		public void SetTextureOffset(string name, Vector2 value) { _properties[Shader.PropertyToID(name + "_ST.offset")] = value; }
		public void SetTextureScale(string name, Vector2 value) { _properties[Shader.PropertyToID(name + "_ST.scale")] = value; }
		public Vector2 GetTextureScale(string name) { return Get(Shader.PropertyToID(name + "_ST.scale"), Vector2.one); }
	}

	public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		private Color[] _pixels;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, false) { }

		public Texture2D(int width, int height, TextureFormat format, bool mipChain)
		{
			this.width = width;
			this.height = height;
			_pixels = new Color[width * height];
		}

		public Color[] GetPixels() { return GetPixels(0); }
		/// <summary>
		/// The mip level is ignored, and every level gives a copy of the full-size pixels, unlike
		/// Unity, where higher levels return smaller arrays.
		/// </summary>
		public Color[] GetPixels(int miplevel) { return (Color[])_pixels.Clone(); }
		public void SetPixels(Color[] colors) { _pixels = (Color[])colors.Clone(); }
		public Color GetPixel(int x, int y) { return _pixels[y * width + x]; }
		public void Apply() { }

		internal override Object CloneAsset()
		{
			var copy = (Texture2D)base.CloneAsset();
			copy._pixels = (Color[])_pixels.Clone();
			return copy;
		}
	}

	public class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth)
		{
			this.width = width;
			this.height = height;
		}

		public static RenderTexture GetTemporary(int width, int height) { return new RenderTexture(width, height, 0); }

		public static void ReleaseTemporary(RenderTexture temp) { temp.destroyed = true; }
	}

	public class Sprite : Object
	{
		public Rect rect { get; private set; }
		public Texture2D texture { get; private set; }
		public float pixelsPerUnit { get; private set; }

		// In pixels from the rect's corner.
		public Vector2 pivot { get; private set; }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100)
		{
			return new Sprite
			{
				texture = texture, rect = rect, pixelsPerUnit = pixelsPerUnit,
				pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height)
			};
		}
	}

	// Orthographic and full screen: the view spans orthographicSize world units above and below its position.
	public class Camera : Behaviour
	{
		public bool orthographic { get; set; } = true;
		public float orthographicSize { get; set; } = 5;
		public RenderTexture targetTexture { get; set; }

		// The renderer is not rebuilt: rendering draws nothing.
		public void Render() { }

		private float HalfWidth { get { return orthographicSize * Screen.width / Screen.height; } }

		/// <summary>
		/// Neither orthographic nor targetTexture is read: the mapping always uses the screen size
		/// and an orthographic view, whereas Unity applies perspective when it is set and uses the
		/// target texture's size.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x / Screen.width * 2 - 1) * HalfWidth, c.y + (p.y / Screen.height * 2 - 1) * orthographicSize, c.z + p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(((p.x - c.x) / HalfWidth + 1) / 2 * Screen.width, ((p.y - c.y) / orthographicSize + 1) / 2 * Screen.height, p.z - c.z);
		}
	}
}
