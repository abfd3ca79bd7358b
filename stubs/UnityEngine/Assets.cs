// Stand-in for Unity's assets and rendering components: textures keep their bytes and size, materials and
// renderers keep their values, cameras and colliders exist; nothing is drawn. Physics.Raycast hits what the
// host's last tap named, in that frame.
using System;
using System.Collections.Generic;
using System.Text;
using StandIn;

namespace UnityEngine
{
	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
		public FilterMode filterMode { get; set; }
	}
	public enum FilterMode { Point }
	public enum TextureFormat { RGBA32 = 4, RGBAHalf = 17 }

	public class Texture2D : Texture
	{
		public byte[] bytes;
		public TextureFormat format { get; private set; } = TextureFormat.RGBA32;
		public Texture2D() : this(2, 2) { }
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) { this.width = width; this.height = height; this.format = format; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap, bool linear) : this(width, height, format, mipmap) { }
		/// <summary>Keeps the bytes; the size is read from a PNG or JPEG header when there is one.</summary>
		public bool LoadImage(byte[] data)
		{
			bytes = data;
			// Any non-empty array gives true and no pixels are decoded; Unity's LoadImage decodes
			// PNG or JPEG data and returns false for data it cannot read.
			if (data == null || data.Length == 0) return false;
			if (data.Length > 24 && data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
			{
				width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
				height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
			}
			else if (data.Length > 4 && data[0] == 0xFF && data[1] == 0xD8)
			{
				for (int i = 2; i + 8 < data.Length;)
				{
					if (data[i] != 0xFF) break;
					int marker = data[i + 1], len = (data[i + 2] << 8) | data[i + 3];
					if (marker >= 0xC0 && marker <= 0xC3) { height = (data[i + 5] << 8) | data[i + 6]; width = (data[i + 7] << 8) | data[i + 8]; break; }
					i += 2 + len;
				}
			}
			return true;
		}
		public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }
	}

	public class RenderTexture : Texture
	{
		public RenderTexture() { }
		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; set; }
		public Rect rect { get; set; }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture, rect = rect, name = texture == null ? "" : texture.name }; }
	}

	public class TextAsset : Object
	{
		readonly byte[] data;
		public TextAsset() : this(new byte[0]) { }
		public TextAsset(byte[] data) { this.data = data; }
		public TextAsset(string text) { data = Encoding.UTF8.GetBytes(text); }
		public string text { get { return Encoding.UTF8.GetString(data); } }
	}

	public class AudioClip : Object
	{
	}

	public class Mesh : Object
	{
		public Vector3[] vertices { get; set; } = new Vector3[0];
		public Vector2[] uv { get; set; } = new Vector2[0];
		public Vector3[] normals { get; set; } = new Vector3[0];
		public int[] triangles { get; set; } = new int[0];
		public void RecalculateBounds() { }
		public void Clear() { vertices = new Vector3[0]; uv = new Vector2[0]; normals = new Vector3[0]; triangles = new int[0]; }
	}

	public class Shader : Object
	{
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> props = new Dictionary<string, object>();
		public Material() { }
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source) { shader = source.shader; mainTexture = source.mainTexture; color = source.color; }
		public Shader shader { get; set; }
		public Texture mainTexture { get; set; }
		public Color color { get; set; } = Color.white;
		public void SetColor(string name, Color c) { if (name == "_Color") color = c; props[name] = c; }
		public void SetFloat(string name, float f) { props[name] = f; }
	}

	public class Renderer : Component
	{
		Material[] _materials = new Material[] { new Material() };
		public bool enabled { get; set; } = true;
		/// <summary>
		/// The getter returns the stored material itself; Unity's Renderer.material returns a copy
		/// of the shared material, made for this renderer.
		/// </summary>
		public Material material { get { return _materials[0]; } set { _materials[0] = value; } }
		public int sortingLayerID { get; set; }
	}
	public class MeshRenderer : Renderer { }
	public class SpriteRenderer : Renderer { public Sprite sprite { get; set; } public Color color { get; set; } = Color.white; }
	public class MeshFilter : Component
	{
		public Mesh mesh { get; set; } = new Mesh();
	}

	public class Camera : Behaviour
	{
		public float orthographicSize { get; set; } = 1f;
		public float depth { get; set; }
		/// <summary>
		/// No projection happens here: the ray starts at the screen point itself, and a world point
		/// comes back unchanged as its viewport point.
		/// </summary>
		public Ray ScreenPointToRay(Vector3 position) { return new Ray(position, Vector3.forward); }
		public Vector3 WorldToViewportPoint(Vector3 position) { return position; }
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
	}

	public struct RaycastHit
	{
		public Collider collider { get; set; }
		public Vector3 point { get; set; }
	}
	public struct RaycastHit2D
	{
		public Collider2D collider { get; set; }
		public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
	}
	public class BoxCollider : Collider { public Vector3 center { get; set; } public Vector3 size { get; set; } = Vector3.one; }
	public class Collider2D : Behaviour { public bool isTrigger { get; set; } public Vector2 offset { get; set; } }
	public class BoxCollider2D : Collider2D { public Vector2 size { get; set; } = Vector2.one; }

	public struct LayerMask
	{
		public int value;
		public static implicit operator int(LayerMask m) { return m.value; }
		public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
		/// <summary>
		/// Any name other than UI or Default gets a layer from 8 to 31 out of its hash here;
		/// Unity's NameToLayer gives -1 for a name that has no layer.
		/// </summary>
		public static int NameToLayer(string name) { return name == "UI" ? 5 : name == "Default" ? 0 : Math.Abs(name.GetHashCode() % 24) + 8; }
		public static string LayerToName(int layer) { return layer == 5 ? "UI" : layer == 0 ? "Default" : ""; }
	}

	/// <summary>Raycasts hit the collider of the object the host's last tap named, in the frame of the tap.</summary>
	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hit) { return Raycast(ray, out hit, float.PositiveInfinity); }
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance) { return Raycast(ray, out hit, maxDistance, -1); }
		/// <summary>
		/// The ray, distance and mask are ignored, unlike Unity, which tests colliders along the
		/// ray: the tapped object is hit, and it is given a BoxCollider if it has no collider.
		/// </summary>
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask)
		{
			hit = new RaycastHit();
			GameObject target = Input.tappedObject;
			if (target == null || !target.activeInHierarchy) return false;
			Collider c = target.GetComponent<Collider>() ?? target.AddComponent<BoxCollider>();
			hit = new RaycastHit { collider = c, point = target.transform.position };
			return true;
		}
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		public float speed { get; set; } = 1f;
		public bool applyRootMotion { get; set; }
		public void Play(string stateName) { parameters["@state"] = stateName; }
		public void SetBool(string name, bool value) { parameters[name] = value; }
	}

	public class AnimationClip : Object { public float length { get; set; } }
	public class AnimationState { public float speed { get; set; } = 1f; public float time { get; set; } public float length { get; set; } public string name { get; set; } }
	public class Animation : Behaviour, System.Collections.IEnumerable
	{
		string playing;
		public System.Collections.IEnumerator GetEnumerator() { return new AnimationState[0].GetEnumerator(); }
	}
}
