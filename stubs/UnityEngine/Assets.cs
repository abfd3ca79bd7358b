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
		public TextureWrapMode wrapMode { get; set; }
		public int anisoLevel { get; set; }
	}
	public enum FilterMode { Point, Bilinear, Trilinear }
	public enum TextureWrapMode { Repeat, Clamp }
	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, DXT1 = 10, DXT5 = 12, RGBA4444 = 13, RGBAHalf = 17, PVRTC_RGB2 = 30, PVRTC_RGBA2 = 31, PVRTC_RGB4 = 32, PVRTC_RGBA4 = 33, ETC_RGB4 = 34, ETC2_RGB = 45, ETC2_RGBA8 = 47 }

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
		public bool LoadImage(byte[] data, bool markNonReadable) { return LoadImage(data); }
		public void LoadRawTextureData(byte[] data) { bytes = data; }
		public byte[] EncodeToPNG() { return bytes ?? new byte[0]; }
		public byte[] EncodeToJPG() { return bytes ?? new byte[0]; }
		public void Apply() { }
		public void Apply(bool updateMipmaps) { }
		public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }
		public bool Resize(int w, int h) { width = w; height = h; return true; }
		public void SetPixel(int x, int y, Color c) { }
		public Color GetPixel(int x, int y) { return Color.white; }
		public Color[] GetPixels() { return new Color[width * height]; }
		public void SetPixels(Color[] colors) { }
		public void Compress(bool highQuality) { }
	}

	public class RenderTexture : Texture
	{
		public RenderTexture() { }
		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
		public static RenderTexture active { get; set; }
		public bool Create() { return true; }
		public void Release() { }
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
		public byte[] bytes { get { return data; } }
	}

	public class AudioClip : Object
	{
		public float length { get; set; }
	}

	public class Mesh : Object
	{
		public Vector3[] vertices { get; set; } = new Vector3[0];
		public Vector2[] uv { get; set; } = new Vector2[0];
		public Vector3[] normals { get; set; } = new Vector3[0];
		public int[] triangles { get; set; } = new int[0];
		public Color[] colors { get; set; } = new Color[0];
		public Bounds bounds { get; set; }
		public void RecalculateBounds() { }
		public void RecalculateNormals() { }
		public void Clear() { vertices = new Vector3[0]; uv = new Vector2[0]; normals = new Vector3[0]; triangles = new int[0]; }
	}

	public class Shader : Object
	{
		public static Shader Find(string name) { return new Shader { name = name }; }
		public static int PropertyToID(string name) { return name.GetHashCode(); }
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
		public int renderQueue { get; set; }
		public Vector2 mainTextureOffset { get; set; }
		public Vector2 mainTextureScale { get; set; } = Vector2.one;
		public void SetTexture(string name, Texture t) { if (name == "_MainTex") mainTexture = t; props[name] = t; }
		public Texture GetTexture(string name) { object v; return name == "_MainTex" ? mainTexture : props.TryGetValue(name, out v) ? v as Texture : null; }
		public void SetColor(string name, Color c) { if (name == "_Color") color = c; props[name] = c; }
		public Color GetColor(string name) { object v; return name == "_Color" ? color : props.TryGetValue(name, out v) && v is Color ? (Color)v : Color.white; }
		public void SetFloat(string name, float f) { props[name] = f; }
		public float GetFloat(string name) { object v; return props.TryGetValue(name, out v) && v is float ? (float)v : 0f; }
		public void SetInt(string name, int i) { props[name] = (float)i; }
		public void SetVector(string name, Vector4 v) { props[name] = v; }
		public bool HasProperty(string name) { return true; }
		public void SetTextureOffset(string name, Vector2 offset) { mainTextureOffset = offset; }
		public void SetTextureScale(string name, Vector2 scale) { mainTextureScale = scale; }
		public void EnableKeyword(string keyword) { }
		public void DisableKeyword(string keyword) { }
	}

	public class Renderer : Component
	{
		Material[] _materials = new Material[] { new Material() };
		public bool enabled { get; set; } = true;
		public Material material { get { return _materials[0]; } set { _materials[0] = value; } }
		public Material sharedMaterial { get { return _materials[0]; } set { _materials[0] = value; } }
		public Material[] materials { get { return _materials; } set { _materials = value; } }
		public Material[] sharedMaterials { get { return _materials; } set { _materials = value; } }
		public int sortingOrder { get; set; }
		public int sortingLayerID { get; set; }
		public string sortingLayerName { get; set; }
		public Bounds bounds { get; set; }
		public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
	}
	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { public Mesh sharedMesh { get; set; } }
	public class SpriteRenderer : Renderer { public Sprite sprite { get; set; } public Color color { get; set; } = Color.white; }
	public class ParticleSystemRenderer : Renderer { }
	public class MeshFilter : Component
	{
		public Mesh mesh { get; set; } = new Mesh();
		public Mesh sharedMesh { get { return mesh; } set { mesh = value; } }
	}

	public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

	public class Camera : Behaviour
	{
		public static Camera main { get { GameObject go = GameObject.FindGameObjectWithTag("MainCamera"); return go == null ? null : go.GetComponent<Camera>(); } }
		public static Camera current { get { return main; } }
		public float orthographicSize { get; set; } = 1f;
		public bool orthographic { get; set; }
		public float fieldOfView { get; set; } = 60f;
		public float depth { get; set; }
		public int cullingMask { get; set; } = -1;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public Color backgroundColor { get; set; }
		public CameraClearFlags clearFlags { get; set; }
		public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
		public RenderTexture targetTexture { get; set; }
		public float aspect { get { return (float)Screen.width / Screen.height; } }
		public int pixelWidth { get { return Screen.width; } }
		public int pixelHeight { get { return Screen.height; } }
		public Ray ScreenPointToRay(Vector3 position) { return new Ray(position, Vector3.forward); }
		public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
		public Vector3 WorldToScreenPoint(Vector3 position) { return position; }
		public Vector3 ViewportToWorldPoint(Vector3 position) { return position; }
		public Vector3 WorldToViewportPoint(Vector3 position) { return position; }
		public Vector3 ScreenToViewportPoint(Vector3 position) { return position; }
		public void Render() { }
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
		public Vector3 GetPoint(float distance) { return origin + direction * distance; }
	}

	public struct RaycastHit
	{
		public Collider collider { get; set; }
		public Transform transform { get { return collider == null ? null : collider.transform; } }
		public Vector3 point { get; set; }
		public float distance { get; set; }
		public Rigidbody rigidbody { get { return collider == null ? null : collider.GetComponent<Rigidbody>(); } }
	}
	public struct RaycastHit2D
	{
		public Collider2D collider { get; set; }
		public Transform transform { get { return collider == null ? null : collider.transform; } }
		public Vector2 point { get; set; }
		public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
		public Bounds bounds { get; set; }
	}
	public class BoxCollider : Collider { public Vector3 center { get; set; } public Vector3 size { get; set; } = Vector3.one; }
	public class SphereCollider : Collider { public float radius { get; set; } = 0.5f; public Vector3 center { get; set; } }
	public class CapsuleCollider : Collider { }
	public class MeshCollider : Collider { }
	public class Collider2D : Behaviour { public bool isTrigger { get; set; } public Vector2 offset { get; set; } }
	public class BoxCollider2D : Collider2D { public Vector2 size { get; set; } = Vector2.one; }
	public class CircleCollider2D : Collider2D { public float radius { get; set; } = 0.5f; }
	public class Rigidbody : Component { public bool isKinematic { get; set; } public bool useGravity { get; set; } public Vector3 velocity { get; set; } }
	public class Rigidbody2D : Component { public bool isKinematic { get; set; } public Vector2 velocity { get; set; } public float gravityScale { get; set; } }

	public struct LayerMask
	{
		public int value;
		public static implicit operator int(LayerMask m) { return m.value; }
		public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
		public static int NameToLayer(string name) { return name == "UI" ? 5 : name == "Default" ? 0 : Math.Abs(name.GetHashCode() % 24) + 8; }
		public static string LayerToName(int layer) { return layer == 5 ? "UI" : layer == 0 ? "Default" : ""; }
		public static int GetMask(params string[] names) { int m = 0; foreach (string n in names) m |= 1 << NameToLayer(n); return m; }
	}

	/// <summary>Raycasts hit the collider of the object the host's last tap named, in the frame of the tap.</summary>
	public static class Physics
	{
		public const int DefaultRaycastLayers = -5;
		public static bool Raycast(Ray ray, out RaycastHit hit) { return Raycast(ray, out hit, float.PositiveInfinity); }
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance) { return Raycast(ray, out hit, maxDistance, -1); }
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask)
		{
			hit = new RaycastHit();
			GameObject target = Input.tappedObject;
			if (target == null || !target.activeInHierarchy) return false;
			Collider c = target.GetComponent<Collider>() ?? target.AddComponent<BoxCollider>();
			hit = new RaycastHit { collider = c, point = target.transform.position };
			return true;
		}
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance) { return Raycast(new Ray(origin, direction), out hit, maxDistance); }
		public static RaycastHit[] RaycastAll(Ray ray) { RaycastHit h; return Raycast(ray, out h) ? new[] { h } : new RaycastHit[0]; }
		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance) { return RaycastAll(ray); }
		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask) { return RaycastAll(ray); }
	}

	public static class Physics2D
	{
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
		{
			GameObject target = Input.tappedObject;
			if (target == null || !target.activeInHierarchy) return new RaycastHit2D();
			Collider2D c = target.GetComponent<Collider2D>() ?? target.AddComponent<BoxCollider2D>();
			return new RaycastHit2D { collider = c, point = origin };
		}
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance) { return Raycast(origin, direction); }
		public static Collider2D OverlapPoint(Vector2 point) { return Raycast(point, Vector2.zero).collider; }
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		public float speed { get; set; } = 1f;
		public bool applyRootMotion { get; set; }
		public RuntimeAnimatorController runtimeAnimatorController { get; set; }
		public void Play(string stateName) { parameters["@state"] = stateName; }
		public void Play(string stateName, int layer) { Play(stateName); }
		public void Play(string stateName, int layer, float normalizedTime) { Play(stateName); }
		public void SetTrigger(string name) { parameters[name] = true; }
		public void ResetTrigger(string name) { parameters.Remove(name); }
		public void SetBool(string name, bool value) { parameters[name] = value; }
		public bool GetBool(string name) { object v; return parameters.TryGetValue(name, out v) && v is bool && (bool)v; }
		public void SetInteger(string name, int value) { parameters[name] = value; }
		public int GetInteger(string name) { object v; return parameters.TryGetValue(name, out v) && v is int ? (int)v : 0; }
		public void SetFloat(string name, float value) { parameters[name] = value; }
		public float GetFloat(string name) { object v; return parameters.TryGetValue(name, out v) && v is float ? (float)v : 0f; }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) { return new AnimatorStateInfo { normalizedTime = 1f }; }
	}
	public struct AnimatorStateInfo
	{
		public float normalizedTime { get; set; }
		public float length { get; set; }
		public bool IsName(string name) { return true; }
	}
	public class RuntimeAnimatorController : Object { }

	public class AnimationClip : Object { public float length { get; set; } }
	public class AnimationState { public float speed { get; set; } = 1f; public float time { get; set; } public float length { get; set; } public string name { get; set; } }
	public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public class Animation : Behaviour, System.Collections.IEnumerable
	{
		string playing;
		public AnimationClip clip { get; set; }
		public bool playAutomatically { get; set; } = true;
		public WrapMode wrapMode { get; set; }
		public bool isPlaying { get { return false; } }
		public bool Play() { playing = clip == null ? "" : clip.name; return true; }
		public bool Play(string animation) { playing = animation; return true; }
		public void Stop() { playing = null; }
		public void Stop(string name) { playing = null; }
		public bool IsPlaying(string name) { return false; }
		public void CrossFade(string animation) { playing = animation; }
		public AnimationState this[string name] { get { return new AnimationState { name = name }; } }
		public System.Collections.IEnumerator GetEnumerator() { return new AnimationState[0].GetEnumerator(); }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public bool loop { get; set; }
		public bool mute { get; set; }
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; Engine.Report("audio " + (clip == null ? "" : clip.name)); }
		public void Stop() { isPlaying = false; }
		public void PlayOneShot(AudioClip clip) { Engine.Report("audio " + (clip == null ? "" : clip.name)); }
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public bool isStopped { get { return !isPlaying; } }
		public bool loop { get; set; }
		public float duration { get; set; } = 1f;
		public void Play() { isPlaying = true; }
		public void Play(bool withChildren) { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void Stop(bool withChildren) { isPlaying = false; }
		public void Pause() { }
		public void Clear() { }
		public bool IsAlive() { return isPlaying; }
		public bool IsAlive(bool withChildren) { return isPlaying; }
		public void Simulate(float t) { }
	}
}
