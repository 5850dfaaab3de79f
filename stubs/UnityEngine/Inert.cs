// Stand-in for Unity's rendering, audio, animation, physics, IMGUI and inspector attributes: inert, they keep the values they are given.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }
    public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, DXT1 = 10, DXT5 = 12, RGBA4444 = 13, BGRA32 = 14, ETC_RGB4 = 34 }
    public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }
    public enum TextureWrapMode { Repeat = 0, Clamp = 1 }
    public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }
    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public class Camera : Behaviour
    {
        public float depth, fieldOfView = 60, nearClipPlane = 0.3f, farClipPlane = 1000, orthographicSize = 5;
        public bool orthographic;
        public int cullingMask = -1;
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0);
        public Rect rect = new Rect(0, 0, 1, 1);
        public RenderTexture targetTexture;
        public bool useOcclusionCulling = true;
        public int eventMask = -1;

        public static Camera main => allCameras.FirstOrDefault(c => c.CompareTag("MainCamera"));
        public static Camera current => main;
        public static Camera[] allCameras => Object.FindObjectsOfType<Camera>().Where(c => c.enabled).ToArray();
        public static int allCamerasCount => allCameras.Length;
        public float aspect { get { return m_Aspect ?? (float)Screen.width / Screen.height; } set { m_Aspect = value; } }
        float? m_Aspect;
        public Rect pixelRect { get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); } set { rect = new Rect(value.x / Screen.width, value.y / Screen.height, value.width / Screen.width, value.height / Screen.height); } }
        public int pixelWidth => (int)pixelRect.width;
        public int pixelHeight => (int)pixelRect.height;
        public void Render() { }
        public void ResetAspect() => m_Aspect = null;

        // Half extents of the view at a distance in front of the camera.
        Vector2 Half(float dist)
        {
            float h = orthographic ? orthographicSize : Mathf.Max(dist, 0) * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            return new Vector2(h * aspect, h);
        }
        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            Vector2 h = Half(v.z);
            return transform.TransformPoint(Vector3.zero) + transform.rotation * new Vector3((v.x * 2 - 1) * h.x, (v.y * 2 - 1) * h.y, v.z);
        }
        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            Vector2 h = Half(l.z);
            return new Vector3(h.x == 0 ? 0.5f : (l.x / h.x + 1) / 2, h.y == 0 ? 0.5f : (l.y / h.y + 1) / 2, l.z);
        }
        public Vector3 ScreenToViewportPoint(Vector3 s) { Rect r = pixelRect; return new Vector3((s.x - r.x) / r.width, (s.y - r.y) / r.height, s.z); }
        public Vector3 ViewportToScreenPoint(Vector3 v) { Rect r = pixelRect; return new Vector3(r.x + v.x * r.width, r.y + v.y * r.height, v.z); }
        public Vector3 ScreenToWorldPoint(Vector3 s) => ViewportToWorldPoint(ScreenToViewportPoint(s));
        public Vector3 WorldToScreenPoint(Vector3 p) => ViewportToScreenPoint(WorldToViewportPoint(p));
        public Ray ScreenPointToRay(Vector3 s) => ViewportPointToRay(ScreenToViewportPoint(s));
        public Ray ViewportPointToRay(Vector3 v)
        {
            Vector3 a = ViewportToWorldPoint(new Vector3(v.x, v.y, nearClipPlane)), b = ViewportToWorldPoint(new Vector3(v.x, v.y, farClipPlane));
            return new Ray(a, b - a);
        }
    }

    public struct Ray
    {
        Vector3 m_Origin, m_Direction;
        public Ray(Vector3 origin, Vector3 direction) { m_Origin = origin; m_Direction = direction.normalized; }
        public Vector3 origin { get { return m_Origin; } set { m_Origin = value; } }
        public Vector3 direction { get { return m_Direction; } set { m_Direction = value.normalized; } }
        public Vector3 GetPoint(float d) => m_Origin + m_Direction * d;
    }
    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; set; }
        public Transform transform => collider != null ? collider.transform : null;
        public Rigidbody rigidbody => collider != null ? collider.GetComponent<Rigidbody>() : null;
    }
    /// <summary>No physics runs here: rays hit nothing.</summary>
    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hit) { hit = default; return false; }
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance) { hit = default; return false; }
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask) { hit = default; return false; }
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity) => false;
        public static RaycastHit[] RaycastAll(Ray ray) => new RaycastHit[0];
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask) => new RaycastHit[0];
        public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);
    }

    public class Collider : Component
    {
        public bool enabled = true, isTrigger;
        public Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }
    public class BoxCollider : Collider
    {
        public Vector3 center, size = Vector3.one;
    }
    public class SphereCollider : Collider { public Vector3 center; public float radius = 0.5f; }
    public class Collider2D : Behaviour { public bool isTrigger; public Vector2 offset; }
    public class BoxCollider2D : Collider2D { public Vector2 size = Vector2.one; }
    public class PolygonCollider2D : Collider2D { public Vector2[] points = new Vector2[0]; public int pathCount = 1; }
    public class Rigidbody : Component { public bool isKinematic, useGravity = true; public Vector3 velocity; public float mass = 1; }
    public class Rigidbody2D : Component { public bool isKinematic; public Vector2 velocity; public float gravityScale = 1; }

    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder, sortingLayerID;
        public string sortingLayerName = "Default";
        public bool isVisible => enabled && gameObject.activeInHierarchy;
        public Bounds bounds => new Bounds(transform.position, Vector3.zero);
        Material[] m_Materials = new Material[0];
        public Material sharedMaterial { get { return m_Materials.Length > 0 ? m_Materials[0] : null; } set { m_Materials = new[] { value }; } }
        public Material material { get { return sharedMaterial ?? (sharedMaterial = new Material((Shader)null)); } set { sharedMaterial = value; } }
        public Material[] sharedMaterials { get { return m_Materials; } set { m_Materials = value ?? new Material[0]; } }
        public Material[] materials { get { return m_Materials; } set { m_Materials = value ?? new Material[0]; } }
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }
    public class SpriteRenderer : Renderer { public Sprite sprite; public Color color = Color.white; public bool flipX, flipY; }
    public class ParticleSystemRenderer : Renderer { }
    public class Sprite : Object { public Rect rect; public Texture2D texture; public Bounds bounds; }
    public class MeshFilter : Component { public Mesh mesh, sharedMesh; }
    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0], normals = new Vector3[0];
        public Vector2[] uv = new Vector2[0];
        public Color[] colors = new Color[0];
        public Color32[] colors32 = new Color32[0];
        public int[] triangles = new int[0];
        public Bounds bounds;
        public void Clear() { vertices = new Vector3[0]; uv = new Vector2[0]; colors = new Color[0]; triangles = new int[0]; }
        public void RecalculateBounds() { }
        public void RecalculateNormals() { }
        public void MarkDynamic() { }
        public void SetTriangles(int[] t, int submesh) => triangles = t;
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, int> s_Ids = new Dictionary<string, int>();
        public static Shader Find(string name) => new Shader { name = name };
        public static int PropertyToID(string name) { if (!s_Ids.TryGetValue(name, out int id)) s_Ids[name] = id = s_Ids.Count + 1; return id; }
        public bool isSupported => true;
        public int renderQueue = 2000;
        public static void SetGlobalColor(string name, Color c) { }
        public static void SetGlobalFloat(string name, float f) { }
    }
    public class Material : Object
    {
        readonly Dictionary<string, object> m_Props = new Dictionary<string, object>();
        public Shader shader;
        public int renderQueue = 2000;
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source) { shader = source.shader; renderQueue = source.renderQueue; m_Props = new Dictionary<string, object>(source.m_Props); }
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public Vector2 mainTextureOffset { get; set; }
        public Vector2 mainTextureScale { get; set; } = Vector2.one;
        public bool HasProperty(string name) => true;
        public void SetColor(string name, Color c) => m_Props[name] = c;
        public Color GetColor(string name) => m_Props.TryGetValue(name, out object v) && v is Color c ? c : Color.white;
        public void SetFloat(string name, float f) => m_Props[name] = f;
        public float GetFloat(string name) => m_Props.TryGetValue(name, out object v) && v is float f ? f : 0;
        public void SetInt(string name, int i) => m_Props[name] = (float)i;
        public int GetInt(string name) => (int)GetFloat(name);
        public void SetVector(string name, Vector4 v) => m_Props[name] = v;
        public Vector4 GetVector(string name) => m_Props.TryGetValue(name, out object v) && v is Vector4 x ? x : Vector4.zero;
        public void SetTexture(string name, Texture t) => m_Props[name] = t;
        public Texture GetTexture(string name) => m_Props.TryGetValue(name, out object v) ? v as Texture : null;
        public void SetTextureOffset(string name, Vector2 o) { if (name == "_MainTex") mainTextureOffset = o; }
        public void SetTextureScale(string name, Vector2 s) { if (name == "_MainTex") mainTextureScale = s; }
        public void EnableKeyword(string k) { }
        public void DisableKeyword(string k) { }
        public void CopyPropertiesFromMaterial(Material m) { foreach (var kv in m.m_Props) m_Props[kv.Key] = kv.Value; }
    }
    public class Texture : Object
    {
        public int width, height;
        public FilterMode filterMode = FilterMode.Bilinear;
        public TextureWrapMode wrapMode;
        public int anisoLevel = 1;
    }
    public class Texture2D : Texture
    {
        Color[] m_Pixels;
        public TextureFormat format;
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) { this.width = width; this.height = height; this.format = format; m_Pixels = new Color[Math.Max(0, width * height)]; }
        public static Texture2D whiteTexture => new Texture2D(4, 4);
        public static Texture2D blackTexture => new Texture2D(4, 4);
        public void Compress(bool highQuality) { }
        public void Apply() { }
        public void Apply(bool updateMipmaps, bool makeNoLongerReadable = false) { }
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps = true) { }
        public Color GetPixel(int x, int y) => x >= 0 && y >= 0 && x < width && y < height ? m_Pixels[y * width + x] : Color.clear;
        public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < width && y < height) m_Pixels[y * width + x] = c; }
        public Color[] GetPixels() => (Color[])m_Pixels.Clone();
        public void SetPixels(Color[] colors) { if (colors.Length == m_Pixels.Length) m_Pixels = (Color[])colors.Clone(); }
        public bool Resize(int w, int h) { width = w; height = h; m_Pixels = new Color[w * h]; return true; }
        /// <summary>No image encoder here: the PNG is empty.</summary>
        public byte[] EncodeToPNG() => new byte[0];
        public byte[] EncodeToJPG() => new byte[0];
        public bool LoadImage(byte[] data) => data != null && data.Length > 0;
    }
    public class RenderTexture : Texture
    {
        public int depth;
        public static RenderTexture active { get; set; }
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; this.depth = depth; }
        public static RenderTexture GetTemporary(int width, int height, int depth = 0) => new RenderTexture(width, height, depth);
        public static void ReleaseTemporary(RenderTexture t) { }
        public bool Create() => true;
        public void Release() { }
    }
    public class Font : Object
    {
        public Material material;
        public bool dynamic = true;
        public int fontSize;
        public void RequestCharactersInTexture(string characters, int size = 0, FontStyle style = FontStyle.Normal) { }
    }
    public class Skybox : Behaviour { public Material material; }
    public class Light : Behaviour { public Color color = Color.white; public float intensity = 1; }

    public class AudioClip : Object
    {
        public float length;
        public int samples, channels = 1, frequency = 44100;
    }
    public class AudioListener : Behaviour { public static float volume { get; set; } = 1; public static bool pause { get; set; } }
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1, pitch = 1, time, panStereo, spatialBlend;
        public bool loop, mute, playOnAwake = true, ignoreListenerPause;
        bool m_Playing;
        public bool isPlaying => m_Playing;
        public void Play() => m_Playing = clip != null;
        public void Play(ulong delay) => Play();
        public void PlayDelayed(float delay) => Play();
        public void Stop() => m_Playing = false;
        public void Pause() => m_Playing = false;
        public void UnPause() => Play();
        public void PlayOneShot(AudioClip c) { }
        public void PlayOneShot(AudioClip c, float volumeScale) { }
        public static void PlayClipAtPoint(AudioClip c, Vector3 p) { }
        public static void PlayClipAtPoint(AudioClip c, Vector3 p, float volume) { }
    }

    public class AnimationClip : Object
    {
        public WrapMode wrapMode;
        public float length = 1, frameRate = 30;
        public bool legacy = true;
    }
    public class AnimationState
    {
        public string name;
        public AnimationClip clip;
        public float time, speed = 1, weight, length;
        public bool enabled;
        public WrapMode wrapMode;
        public float normalizedTime { get { return length > 0 ? time / length : 0; } set { time = value * length; } }
    }
    public class Animation : Behaviour, System.Collections.IEnumerable
    {
        public AnimationClip clip;
        public WrapMode wrapMode;
        public bool playAutomatically = true, animatePhysics;
        readonly Dictionary<string, AnimationState> m_States = new Dictionary<string, AnimationState>();
        string m_Playing;
        public bool isPlaying => m_Playing != null;
        public AnimationState this[string name] => GetState(name);
        AnimationState GetState(string name)
        {
            if (name == null) return null;
            if (!m_States.TryGetValue(name, out AnimationState s))
                m_States[name] = s = new AnimationState { name = name, clip = clip != null && clip.name == name ? clip : new AnimationClip { name = name }, length = 1 };
            return s;
        }
        public AnimationClip GetClip(string name) => clip != null && clip.name == name ? clip : m_States.TryGetValue(name, out AnimationState s) ? s.clip : null;
        public void AddClip(AnimationClip c, string name) { GetState(name).clip = c; }
        public int GetClipCount() => m_States.Count + (clip != null ? 1 : 0);
        public bool Play() => Play(clip?.name ?? m_States.Keys.FirstOrDefault());
        public bool Play(string name) { if (name == null) return false; m_Playing = name; GetState(name).enabled = true; return true; }
        public bool Play(string name, PlayMode mode) => Play(name);
        public bool Play(PlayMode mode) => Play();
        public void CrossFade(string name) => Play(name);
        public void CrossFade(string name, float fadeLength) => Play(name);
        public bool IsPlaying(string name) => m_Playing == name;
        public void Stop() => m_Playing = null;
        public void Stop(string name) { if (m_Playing == name) m_Playing = null; }
        public void Rewind() { }
        public void Rewind(string name) { }
        public void Sample() { }
        public System.Collections.IEnumerator GetEnumerator() => m_States.Values.ToList().GetEnumerator();
    }
    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> m_Params = new Dictionary<string, object>();
        public float speed = 1;
        public void Play(string stateName, int layer = -1, float normalizedTime = 0) { }
        public void SetTrigger(string name) => m_Params[name] = true;
        public void ResetTrigger(string name) => m_Params.Remove(name);
        public void SetBool(string name, bool v) => m_Params[name] = v;
        public bool GetBool(string name) => m_Params.TryGetValue(name, out object v) && v is bool b && b;
        public void SetInteger(string name, int v) => m_Params[name] = v;
        public int GetInteger(string name) => m_Params.TryGetValue(name, out object v) && v is int i ? i : 0;
        public void SetFloat(string name, float v) => m_Params[name] = v;
        public float GetFloat(string name) => m_Params.TryGetValue(name, out object v) && v is float f ? f : 0;
    }
    public class ParticleSystem : Component
    {
        bool m_Playing;
        public bool playOnAwake = true, loop;
        public float duration = 1, startDelay, playbackSpeed = 1, time;
        public bool isPlaying => m_Playing;
        public bool isStopped => !m_Playing;
        public bool isPaused { get; private set; }
        public int particleCount => 0;
        public void Play() => Play(true);
        public void Play(bool withChildren) { m_Playing = true; isPaused = false; }
        public void Stop() => Stop(true);
        public void Stop(bool withChildren) => m_Playing = false;
        public void Pause() => Pause(true);
        public void Pause(bool withChildren) { isPaused = true; m_Playing = false; }
        public void Clear() => Clear(true);
        public void Clear(bool withChildren) { }
        public void Simulate(float t) => time = t;
        public void Simulate(float t, bool withChildren, bool restart = true) => time = t;
        public bool IsAlive() => m_Playing;
        public bool IsAlive(bool withChildren) => m_Playing;
    }

    // ---------- IMGUI (debug windows): nothing is drawn, buttons are never pressed ----------
    public class GUIStyleState { public Texture2D background; public Color textColor = Color.black; }
    public class GUIStyle
    {
        public GUIStyleState normal = new GUIStyleState(), hover = new GUIStyleState(), active = new GUIStyleState();
        public int fontSize;
        public FontStyle fontStyle;
        public TextAnchor alignment;
        public bool wordWrap, richText = true;
        public Font font;
        public GUIStyle() { }
        public GUIStyle(GUIStyle other) { normal = other.normal; fontSize = other.fontSize; fontStyle = other.fontStyle; alignment = other.alignment; wordWrap = other.wordWrap; }
    }
    public class GUISkin : Object { public GUIStyle label = new GUIStyle(), button = new GUIStyle(), box = new GUIStyle(), window = new GUIStyle(), textField = new GUIStyle(); }
    public class GUIContent { public string text; public Texture image; public GUIContent(string text) { this.text = text; } public GUIContent() { } }
    public static class GUI
    {
        public delegate void WindowFunction(int id);
        public static Color color { get; set; } = Color.white;
        public static Color backgroundColor { get; set; } = Color.white;
        public static Color contentColor { get; set; } = Color.white;
        public static bool enabled { get; set; } = true;
        public static int depth { get; set; }
        public static GUISkin skin { get; set; } = new GUISkin();
        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
        public static void Label(Rect position, string text) { }
        public static void Label(Rect position, string text, GUIStyle style) { }
        public static void Label(Rect position, Texture image) { }
        public static void Box(Rect position, string text) { }
        public static void DrawTexture(Rect position, Texture image) { }
        public static bool Button(Rect position, string text) => false;
        public static bool Button(Rect position, string text, GUIStyle style) => false;
        public static bool Toggle(Rect position, bool value, string text) => value;
        public static string TextField(Rect position, string text) => text;
        public static string TextField(Rect position, string text, int maxLength) => text;
        public static string TextArea(Rect position, string text) => text;
        public static void DragWindow() { }
        public static void DragWindow(Rect position) { }
        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text) => clientRect;
        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text, GUIStyle style) => clientRect;
        public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue) => value;
    }

    // ---------- inspector and script attributes ----------
    public abstract class PropertyAttribute : Attribute { public int order { get; set; } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : PropertyAttribute { public readonly float min, max; public RangeAttribute(float min, float max) { this.min = min; this.max = max; } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class SpaceAttribute : PropertyAttribute { public readonly float height; public SpaceAttribute() { height = 8; } public SpaceAttribute(float height) { this.height = height; } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class HeaderAttribute : PropertyAttribute { public readonly string header; public HeaderAttribute(string header) { this.header = header; } }
    [AttributeUsage(AttributeTargets.Field)] public class TooltipAttribute : PropertyAttribute { public readonly string tooltip; public TooltipAttribute(string tooltip) { this.tooltip = tooltip; } }
    [AttributeUsage(AttributeTargets.Field)] public class TextAreaAttribute : PropertyAttribute { public TextAreaAttribute() { } public TextAreaAttribute(int minLines, int maxLines) { } }
    [AttributeUsage(AttributeTargets.Field)] public class MultilineAttribute : PropertyAttribute { public MultilineAttribute() { } public MultilineAttribute(int lines) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class DisallowMultipleComponent : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class SelectionBaseAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)] public sealed class ContextMenu : Attribute { public ContextMenu(string itemName) { } }
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
        public AddComponentMenu(string menuName, int order) { }
    }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        internal Type m_Type0, m_Type1, m_Type2;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; m_Type2 = requiredComponent3; }
    }
}

namespace UnityEngine.Serialization
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class FormerlySerializedAsAttribute : Attribute
    {
        public string oldName { get; }
        public FormerlySerializedAsAttribute(string oldName) { this.oldName = oldName; }
    }
}

namespace UnityEngine.UI
{
    // The game names this namespace only in `using`.
    internal static class NamespacePlaceholder { }
}

namespace UnityEngine.Rendering
{
    public enum BlendMode { Zero = 0, One = 1, SrcAlpha = 5, OneMinusSrcAlpha = 10 }
}

namespace AOT
{
    [AttributeUsage(AttributeTargets.Method)]
    public class MonoPInvokeCallbackAttribute : Attribute
    {
        public MonoPInvokeCallbackAttribute(Type type) { }
    }
}
