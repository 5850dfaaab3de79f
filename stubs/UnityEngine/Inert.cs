// Stand-in for Unity's rendering, audio, animation, colliders, IMGUI and inspector attributes: inert, they keep the values they are given.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
    public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }
    public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

    public class Camera : Behaviour
    {
        public float depth, fieldOfView = 60, orthographicSize = 5;
        public bool orthographic;
        public int cullingMask = -1;
        public Rect rect = new Rect(0, 0, 1, 1);

        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera");
        /// <summary>
        /// Uses the whole screen's width over height and ignores rect. Unity takes the aspect of
        /// the camera's own pixel rect.
        /// </summary>
        public float aspect => (float)Screen.width / Screen.height;
        public Rect pixelRect => new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height);

        // Half extents of the view at a distance in front of the camera.
        Vector2 Half(float dist)
        {
            float h = orthographic ? orthographicSize : Mathf.Max(dist, 0) * (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            return new Vector2(h * aspect, h);
        }
        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            Vector2 h = Half(v.z);
            return transform.position + transform.rotation * new Vector3((v.x * 2 - 1) * h.x, (v.y * 2 - 1) * h.y, v.z);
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
    }

    public class Collider : Component { public bool enabled = true, isTrigger; }
    public class BoxCollider : Collider { public Vector3 center, size = Vector3.one; }
    public class Collider2D : Behaviour { }
    public class PolygonCollider2D : Collider2D { public Vector2[] points = new Vector2[0]; }

    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
        Material[] m_Materials = new Material[0];
        public Material sharedMaterial { get { return m_Materials.Length > 0 ? m_Materials[0] : null; } set { m_Materials = new[] { value }; } }
        /// <summary>
        /// Returns the shared material itself and creates one only when the renderer has none.
        /// Unity gives the renderer its own copy of the shared material.
        /// </summary>
        public Material material { get { return sharedMaterial ?? (sharedMaterial = new Material((Shader)null)); } set { sharedMaterial = value; } }
        public Material[] materials { get { return m_Materials; } set { m_Materials = value ?? new Material[0]; } }
    }
    public class MeshRenderer : Renderer { }

    public class Shader : Object
    {
        /// <summary>
        /// Always gives a new shader with that name. Unity returns null when no shader of that name
        /// exists.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }
    public class Material : Object
    {
        readonly Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
        public Shader shader;
        public int renderQueue = 2000;
        public Material(Shader shader) { this.shader = shader; }
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public void SetColor(string name, Color c) => m_Colors[name] = c;
        public Color GetColor(string name) => m_Colors.TryGetValue(name, out Color c) ? c : Color.white;
    }
    public class Texture : Object
    {
        public int width, height;
        public FilterMode filterMode = FilterMode.Bilinear;
    }
    public class Texture2D : Texture
    {
        public TextureFormat format;
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) { this.width = width; this.height = height; this.format = format; }
        public void Compress(bool highQuality) { }
        public void Apply() { }
        /// <summary>
        /// Copies nothing, unlike Unity, which reads pixels from the active render target into the
        /// texture.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps = true) { }
        /// <summary>No image encoder here: the PNG is empty.</summary>
        public byte[] EncodeToPNG() => new byte[0];
    }
    public class RenderTexture : Texture
    {
        public int depth;
        public static RenderTexture active { get; set; }
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; this.depth = depth; }
    }
    public class Skybox : Behaviour { public Material material; }

    public class AudioClip : Object { public float length; }
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1, pitch = 1;
        public bool loop, mute;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Stays playing until Stop or Pause, even after the clip's length has passed. Unity's
        /// isPlaying turns false when a non-looping clip ends.
        /// </summary>
        public void Play() => isPlaying = clip != null;
        public void Stop() => isPlaying = false;
        public void Pause() => isPlaying = false;
    }

    public class AnimationClip : Object
    {
        public WrapMode wrapMode;
        public float length = 1;
    }
    public class Animation : Behaviour
    {
        public AnimationClip clip;
        public WrapMode wrapMode;
        public string playing { get; private set; }
        public bool isPlaying => playing != null;
        public AnimationClip GetClip(string name) => clip != null && clip.name == name ? clip : null;
        public bool Play() => Play(clip?.name ?? "");
        /// <summary>
        /// Always succeeds and records the name, even when no clip has that name. Unity returns
        /// false when the clip does not exist.
        /// </summary>
        public bool Play(string name) { playing = name; return true; }
        public void Stop() => playing = null;
    }
    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    // ---------- IMGUI (debug windows): nothing is drawn, buttons are never pressed ----------
    public class GUIStyleState { public Texture2D background; public Color textColor = Color.black; }
    public class GUIStyle { public GUIStyleState normal = new GUIStyleState(); public int fontSize; }
    public static class GUI
    {
        public delegate void WindowFunction(int id);
        public static void Label(Rect position, string text) { }
        public static void Label(Rect position, string text, GUIStyle style) { }
        public static bool Button(Rect position, string text) => false;
        public static string TextField(Rect position, string text, int maxLength) => text;
        public static void DragWindow() { }
        /// <summary>
        /// Never calls func and returns the rect unchanged. Unity calls func to draw the window's
        /// contents.
        /// </summary>
        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text) => clientRect;
    }

    // ---------- inspector and script attributes ----------
    [AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class SpaceAttribute : Attribute { public SpaceAttribute(float height) { } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
    public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        internal Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }
}

namespace UnityEngine.UI
{
    // The game names this namespace only in `using`.
    internal static class NamespacePlaceholder { }
}

namespace UnityEngine.Rendering
{
    // The game names this namespace only in `using`.
    internal static class NamespacePlaceholder { }
}

namespace AOT
{
    [AttributeUsage(AttributeTargets.Method)]
    public class MonoPInvokeCallbackAttribute : Attribute
    {
        public MonoPInvokeCallbackAttribute(Type type) { }
    }
}
