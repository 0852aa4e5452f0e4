// Part of the engine stand-in: rendering assets and components (Texture, Texture2D, RenderTexture, Sprite, Material, Mesh, Renderer, MeshRenderer, MeshFilter, TextMesh), Rendering.BlendMode and the immediate-mode GUI calls (DrawTexture keeps what the frame's OnGUI pass drew; the rest draw nothing).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        internal byte[] imageData;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        /// <summary>
        /// The format and mipmap arguments are ignored, and no pixel data exists until LoadImage;
        /// Unity creates the texture in the given format.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) { this.width = width; this.height = height; name = ""; }

        // Reads the size from a PNG or JPEG header and keeps the bytes; anything else leaves the 8x8 "missing" texture, as in Unity.
        public bool LoadImage(byte[] data)
        {
            imageData = data;
            if (ImageSize(data, out int w, out int h)) { width = w; height = h; return true; }
            width = height = 8;
            return false;
        }

        static bool ImageSize(byte[] d, out int w, out int h)
        {
            w = h = 0;
            if (d == null) return false;
            if (d.Length >= 24 && d[0] == 0x89 && d[1] == 'P' && d[2] == 'N' && d[3] == 'G')
            {
                w = d[16] << 24 | d[17] << 16 | d[18] << 8 | d[19];
                h = d[20] << 24 | d[21] << 16 | d[22] << 8 | d[23];
                return true;
            }
            if (d.Length < 4 || d[0] != 0xFF || d[1] != 0xD8) return false;
            for (int i = 2; i + 8 < d.Length;)
            {
                if (d[i] != 0xFF) { i++; continue; }
                int m = d[i + 1];
                if (m == 0xFF) { i++; continue; }
                if (m >= 0xC0 && m <= 0xCF && m != 0xC4 && m != 0xC8 && m != 0xCC)
                {
                    h = d[i + 5] << 8 | d[i + 6];
                    w = d[i + 7] << 8 | d[i + 8];
                    return true;
                }
                i += 2 + (d[i + 2] << 8 | d[i + 3]);
            }
            return false;
        }

        /// <summary>
        /// ReadPixels and Apply do nothing here, so a texture read back after a camera render holds
        /// no pixels, unlike Unity, which copies them from the active render target.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active { get; set; }
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; name = ""; }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        /// <summary>
        /// The pivot and pixelsPerUnit arguments are dropped, while Unity keeps both on the sprite.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f) => new Sprite { texture = texture, rect = rect, name = "" };
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> props = new Dictionary<string, object>();
        readonly HashSet<string> keywords = new HashSet<string>();
        internal Renderer owner;

        public Material(Material source)
        {
            name = source.name;
            foreach (var p in source.props) props[p.Key] = p.Value;
            keywords.UnionWith(source.keywords);
            renderQueue = source.renderQueue;
        }
        internal Material(string name) { this.name = name; }

        public int renderQueue { get; set; } = -1;
        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }

        T Get<T>(string name, T fallback) => props.TryGetValue(name, out var v) && v is T t ? t : fallback;
        public void SetColor(string name, Color value) => props[name] = value;
        public Color GetColor(string name) => Get(name, name == "_Color" ? Color.white : Color.clear);
        public void SetInt(string name, int value) => props[name] = value;
        public void SetTexture(string name, Texture value) => props[name] = value;
        public Texture GetTexture(string name) => Get<Texture>(name, null);
        public void EnableKeyword(string keyword) => keywords.Add(keyword);
        public void DisableKeyword(string keyword) => keywords.Remove(keyword);
    }

    public class Renderer : Component
    {
        Material[] mats = new Material[0];
        bool on = true;
        public bool enabled { get => on; set => on = value; }

        public Material sharedMaterial { get => mats.Length > 0 ? mats[0] : null; set { if (mats.Length == 0) mats = new Material[1]; mats[0] = value; } }
        public Material[] sharedMaterials { get => (Material[])mats.Clone(); set => mats = (Material[])(value ?? new Material[0]).Clone(); }

        // Reading material(s) gives this renderer its own copies, as in Unity.
        Material Own(int i)
        {
            var m = mats[i];
            if (m != null && m.owner == this) return m;
            m = m != null ? new Material(m) { name = m.name + " (Instance)" } : new Material("Default-Material (Instance)");
            m.owner = this;
            return mats[i] = m;
        }
        public Material material
        {
            get { if (mats.Length == 0) mats = new Material[1]; return Own(0); }
            set => sharedMaterial = value;
        }
        public Material[] materials { get => Enumerable.Range(0, mats.Length).Select(Own).ToArray(); set => sharedMaterials = value; }
    }

    public class MeshRenderer : Renderer { }
    public class MeshFilter : Component
    {
        public Mesh sharedMesh { get; set; }
        /// <summary>
        /// Reading mesh gives back the shared mesh itself, so edits through it reach every filter
        /// that shares it, whereas Unity gives the filter its own copy on the first read.
        /// </summary>
        public Mesh mesh { get => sharedMesh; set => sharedMesh = value; }
    }

    public class Mesh : Object
    {
        public Mesh() { name = ""; }
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public int[] triangles { get; set; } = new int[0];
        public Vector3[] normals { get; set; } = new Vector3[0];

        // Each vertex gets the normalized sum of the (area-weighted) normals of the triangles that use it.
        public void RecalculateNormals()
        {
            var n = new Vector3[vertices.Length];
            for (int i = 0; i + 2 < triangles.Length; i += 3)
            {
                int a = triangles[i], b = triangles[i + 1], c = triangles[i + 2];
                var f = Vector3.Cross(vertices[b] - vertices[a], vertices[c] - vertices[a]);
                n[a] += f; n[b] += f; n[c] += f;
            }
            for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
            normals = n;
        }
        // Bounds are not kept: nothing reads them.
        public void RecalculateBounds() { }
    }

    public class TextMesh : Component
    {
        public string text { get; set; } = "";
        public Color color { get; set; } = Color.white;
    }

    public sealed class GUILayoutOption { }

    public static class GUI
    {
        // What the last OnGUI pass drew, for the host to read (not Unity API).
        public static readonly List<(Rect position, Texture image)> drawn = new List<(Rect, Texture)>();
        public static void DrawTexture(Rect position, Texture image) { drawn.Add((position, image)); }
    }

    public static class GUIUtility
    {
        /// <summary>
        /// This call does nothing, so later DrawTexture calls are recorded unrotated, whereas Unity
        /// rotates the GUI matrix around the pivot.
        /// </summary>
        public static void RotateAroundPivot(float angle, Vector2 pivotPoint) { }
    }

    public static class GUILayout
    {
        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) => scrollPosition;
        public static void EndScrollView() { }
        public static void Label(string text, params GUILayoutOption[] options) { }
    }
}

namespace UnityEngine.Rendering
{
    public enum BlendMode { Zero = 0, One = 1, DstColor = 2, SrcColor = 3, OneMinusDstColor = 4, SrcAlpha = 5, OneMinusSrcColor = 6, DstAlpha = 7, OneMinusDstAlpha = 8, SrcAlphaSaturate = 9, OneMinusSrcAlpha = 10 }
}
