// Stand-in for the Unity engine: rendering types as plain data holders. Nothing is drawn: GL, Graphics, GUI,
// GUILayout and Gizmos calls do nothing (buttons are never pressed), and Camera, Renderer, Material hold their values.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Shader : Object
    {
        Shader() { }
        // Every shader is there: it is only a name.
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> m_values = new Dictionary<string, object>();
        Material() { }
        public Material(Shader shader) { this.shader = shader; name = shader?.name ?? ""; }
        public Material(Material source) { shader = source.shader; name = source.name; m_values = new Dictionary<string, object>(source.m_values); }

        public Shader shader { get; set; }
        public int renderQueue { get; set; } = 2000;
        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }

        /// <summary>
        /// Always true here; Unity returns false when the pass cannot be used, and callers then
        /// skip drawing.
        /// </summary>
        public bool SetPass(int pass) => true;
        /// <summary>
        /// True here only once a value was set on this material. Unity answers from the shader's
        /// declared properties, so a property the shader declares but nobody set reads false here.
        /// </summary>
        public bool HasProperty(string name) => m_values.ContainsKey(name);
        public void SetColor(string name, Color value) => m_values[name] = value;
        public Color GetColor(string name) => m_values.TryGetValue(name, out var v) ? (Color)v : Color.white;
        public void SetInt(string name, int value) => m_values[name] = value;
        public void SetTexture(string name, Texture value) => m_values[name] = value;
    }

    public class Texture : Object
    {
        protected Texture() { }
    }


    public class RenderTexture : Texture
    {
        /// <summary>
        /// No constructor can be reached, so unlike Unity, where width/height constructors are
        /// public, no RenderTexture can be created here.
        /// </summary>
        RenderTexture() { }
    }

    public class Mesh : Object
    {
    }

    public enum CameraClearFlags { Skybox = 1, Nothing = 4 }

    public class Camera : Behaviour
    {
        // The first enabled camera tagged "MainCamera".
        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));

        public int cullingMask { get; set; } = -1;
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);
        public float depth { get; set; }
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float fieldOfView { get; set; } = 60f;
        float? m_aspect;
        public float aspect { get => m_aspect ?? (float)Screen.width / Screen.height; set => m_aspect = value; }
        public Matrix4x4 worldToCameraMatrix => Inverse(Matrix4x4.TRS(transform.position, transform.rotation, new Vector3(1f, 1f, -1f)));

        // Screen points map onto the camera's view: orthographic cameras by their size, perspective ones by their field of view.
        public Ray ScreenPointToRay(Vector3 p)
        {
            // Rays start at the camera's position (or its plane, when orthographic). Unity starts
            // them on the near clip plane.
            var (dx, dy) = ViewOffset(p);
            if (orthographic) return new Ray(transform.TransformPoint(new Vector3(dx * orthographicSize, dy * orthographicSize, 0f)), transform.forward);
            float t = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            return new Ray(transform.position, transform.TransformDirection(new Vector3(dx * t, dy * t, 1f)));
        }
        public Ray ViewportPointToRay(Vector3 p) => ScreenPointToRay(new Vector3(p.x * Screen.width, p.y * Screen.height, p.z));
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            var ray = ScreenPointToRay(p);
            return orthographic ? ray.origin + ray.direction * p.z : ray.origin + ray.direction * (p.z / Vector3.Dot(ray.direction, transform.forward));
        }
        (float, float) ViewOffset(Vector3 p)
        {
            return ((p.x / Screen.width * 2f - 1f) * aspect, p.y / Screen.height * 2f - 1f);
        }
        static Matrix4x4 Inverse(Matrix4x4 m)
        {
            // Rigid transform with a flipped z: transpose the rotation part and move back.
            var r = Matrix4x4.identity;
            for (int i = 0; i < 3; i++) for (int j = 0; j < 3; j++) r[i, j] = m[j, i];
            var t = r.MultiplyVector(new Vector3(m.m03, m.m13, m.m23));
            r.m03 = -t.x; r.m13 = -t.y; r.m23 = -t.z;
            return r;
        }
    }

    public class Renderer : Component
    {
        Material[] m_materials = new Material[0];
        public bool enabled { get; set; } = true;
        // Like Unity, reading material gives this renderer its own copy.
        public Material material
        {
            get
            {
                if (m_materials.Length == 0) m_materials = new[] { new Material(Shader.Find("Standard")) };
                else if (!m_owned) m_materials = m_materials.Select(x => x == null ? null : new Material(x)).ToArray();
                m_owned = true;
                return m_materials[0];
            }
            set { m_materials = new[] { value }; m_owned = true; }
        }
        public Material[] materials { get { var _ = material; return m_materials; } set { m_materials = value; m_owned = true; } }
        [NonSerialized] bool m_owned;
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Color color { get; set; } = Color.white;
    }

    public static class GL
    {
        public const int LINES = 1;
        public static void PushMatrix() { }
        public static void PopMatrix() { }
        public static void LoadIdentity() { }
        public static void MultMatrix(Matrix4x4 m) { }
        public static void Begin(int mode) { }
        public static void End() { }
        public static void Color(Color c) { }
        public static void Vertex3(float x, float y, float z) { }
        public static void IssuePluginEvent(int eventID) { }
    }

    public static class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest, Material mat, int pass = -1) { }
    }

    public enum FontStyle { Normal, Bold }


    public class GUILayoutOption { }

    public static class GUI
    {
        public delegate void WindowFunction(int id);
        public static void Label(Rect position, string text) { }
        public static bool Button(Rect position, string text) => false;
        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text) => clientRect;
        public static void DragWindow() { }
    }

    public static class GUILayout
    {
        public static void Label(string text, params GUILayoutOption[] options) { }
        public static bool Button(string text, params GUILayoutOption[] options) => false;
        public static bool Toggle(bool value, string text, params GUILayoutOption[] options) => value;
        public static void BeginVertical(params GUILayoutOption[] options) { }
        public static void EndVertical() { }
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) => scrollPosition;
        public static void EndScrollView() { }
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }
}
