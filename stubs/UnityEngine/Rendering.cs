// Stand-in for the Unity engine: rendering (renderers, materials, shaders, textures, sprites, meshes). Inert: keeps what is set, draws nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TextureFormat
    {
        Alpha8 = 1,
        ARGB4444 = 2,
        RGB24 = 3,
        RGBA32 = 4,
        ARGB32 = 5
    }

    public class Shader : Object
    {
        private static readonly Dictionary<string, Vector4[]> s_GlobalVectorArrays = new Dictionary<string, Vector4[]>();

        /// <summary>
        /// Gives a new Shader for any name, unlike Unity, which returns null when no shader of that
        /// name is found.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }

        public static void SetGlobalVectorArray(string name, Vector4[] values) { s_GlobalVectorArrays[name] = values; }

        public static void SetGlobalVectorArray(string name, List<Vector4> values) { s_GlobalVectorArrays[name] = values.ToArray(); }

    }

    internal class PropertyStore
    {
        private readonly Dictionary<string, object> m_Values = new Dictionary<string, object>();

        public void Set(string name, object value) { m_Values[name] = value; }

        public T Get<T>(string name, T fallback)
        {
            object value;
            return m_Values.TryGetValue(name, out value) && value is T ? (T)value : fallback;
        }

        public bool Has(string name) { return m_Values.ContainsKey(name); }

        public void CopyFrom(PropertyStore other)
        {
            foreach (var pair in other.m_Values) m_Values[pair.Key] = pair.Value;
        }

        public void Clear() { m_Values.Clear(); }
    }

    public class Material : Object
    {
        private readonly PropertyStore m_Properties = new PropertyStore();

        private Material() { }

        public Material(Shader shader) { this.shader = shader; }

        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            renderQueue = source.renderQueue;
            m_Properties.CopyFrom(source.m_Properties);
        }

        public Shader shader { get; set; }
        public int renderQueue { get; set; }

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public Texture mainTexture
        {
            get { return GetTexture("_MainTex"); }
            set { SetTexture("_MainTex", value); }
        }

        public Vector2 mainTextureScale
        {
            get { return m_Properties.Get("_MainTex_ST_Scale", Vector2.one); }
            set { m_Properties.Set("_MainTex_ST_Scale", value); }
        }

        public Vector2 mainTextureOffset
        {
            get { return m_Properties.Get("_MainTex_ST_Offset", Vector2.zero); }
            set { m_Properties.Set("_MainTex_ST_Offset", value); }
        }

        public void SetColor(string name, Color value) { m_Properties.Set(name, value); }
        public Color GetColor(string name) { return m_Properties.Get(name, name == "_Color" ? Color.white : Color.clear); }
        public void SetFloat(string name, float value) { m_Properties.Set(name, value); }
        public float GetFloat(string name) { return m_Properties.Get(name, 0f); }
        public void SetInt(string name, int value) { m_Properties.Set(name, value); }
        public int GetInt(string name) { return m_Properties.Get(name, 0); }
        public void SetTexture(string name, Texture value) { m_Properties.Set(name, value); }
        public Texture GetTexture(string name) { return m_Properties.Get<Texture>(name, null); }
    }

    public sealed class MaterialPropertyBlock
    {
        private readonly PropertyStore m_Properties = new PropertyStore();

        internal PropertyStore Properties { get { return m_Properties; } }

        /// <summary>
        /// Only _Color and _MainTex are checked, so a block holding just a float or int still
        /// reports empty, unlike Unity, where any set property makes it non-empty.
        /// </summary>
        public bool isEmpty { get { return !m_Properties.Has("_Color") && !m_Properties.Has("_MainTex"); } }
        public void Clear() { m_Properties.Clear(); }
        public void SetColor(string name, Color value) { m_Properties.Set(name, value); }
        public Color GetColor(string name) { return m_Properties.Get(name, Color.clear); }
        public void SetFloat(string name, float value) { m_Properties.Set(name, value); }
        public float GetFloat(string name) { return m_Properties.Get(name, 0f); }
        public void SetInt(string name, int value) { m_Properties.Set(name, value); }
        public void SetTexture(string name, Texture value) { m_Properties.Set(name, value); }
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        private Texture2D() { }

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, false) { }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            this.width = width;
            this.height = height;
            format = textureFormat;
        }

        public TextureFormat format { get; private set; }

        /// <summary>
        /// Empty body: nothing is copied, unlike Unity, which reads pixels from the active render
        /// target into the texture.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY) { }


        /// <summary>
        /// Always an empty array, unlike Unity, which returns the texture's pixels encoded as JPG.
        /// </summary>
        public byte[] EncodeToJPG() { return new byte[0]; }
    }

    public sealed class Texture2DArray : Texture
    {
        private Texture2DArray() { }

        public Texture2DArray(int width, int height, int depth, TextureFormat textureFormat, bool mipChain)
        {
            this.width = width;
            this.height = height;
            this.depth = depth;
        }

        public int depth { get; private set; }
    }

    public class RenderTexture : Texture
    {
        private RenderTexture() { }

        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
            this.depth = depth;
        }

        public int depth { get; set; }

        public static RenderTexture active { get; set; }

    }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; } = 100f;
        public Vector4 border { get; private set; }

        public Bounds bounds
        {
            get
            {
                Vector2 size = new Vector2(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit);
                Vector2 center = new Vector2((rect.width * 0.5f - pivot.x) / pixelsPerUnit, (rect.height * 0.5f - pivot.y) / pixelsPerUnit);
                return new Bounds(center, size);
            }
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return Create(texture, rect, pivot, 100f);
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            return new Sprite
            {
                texture = texture,
                rect = rect,
                pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height),
                pixelsPerUnit = pixelsPerUnit,
                name = texture != null ? texture.name : string.Empty
            };
        }
    }

    public sealed class Mesh : Object
    {
        public Bounds bounds { get; set; }
    }

    public sealed class MeshFilter : Component
    {
        public Mesh mesh { get; set; }
    }

    public class Renderer : Component
    {
        private Material[] m_Materials = new Material[0];
        private MaterialPropertyBlock m_PropertyBlock;
        private bool m_InstancedMaterials;

        public bool enabled { get; set; } = true;
        /// <summary>
        /// True whenever the renderer is enabled and its object is active in the hierarchy, unlike
        /// Unity, where it is true only while some camera renders it.
        /// </summary>
        public bool isVisible { get { return enabled && gameObject != null && gameObject.activeInHierarchy; } }
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";

        public virtual Bounds bounds
        {
            // A zero-size box at the transform's position, so a LineRenderer or TrailRenderer has
            // no extent here, unlike Unity, whose bounds enclose the drawn geometry.
            get { return new Bounds(transform != null ? transform.position : Vector3.zero, Vector3.zero); }
        }

        public Material sharedMaterial
        {
            get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
            set
            {
                m_Materials = value != null ? new[] { value } : new Material[0];
                m_InstancedMaterials = false;
            }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])m_Materials.Clone(); }
            set
            {
                m_Materials = value != null ? (Material[])value.Clone() : new Material[0];
                m_InstancedMaterials = false;
            }
        }

        public Material material
        {
            get
            {
                InstanceMaterials();
                return sharedMaterial;
            }
            set { sharedMaterial = value; }
        }

        public Material[] materials
        {
            get
            {
                InstanceMaterials();
                return sharedMaterials;
            }
            set { sharedMaterials = value; }
        }

        private void InstanceMaterials()
        {
            if (m_InstancedMaterials) return;
            for (int i = 0; i < m_Materials.Length; i++)
            {
                if (m_Materials[i] != null) m_Materials[i] = new Material(m_Materials[i]) { name = m_Materials[i].name + " (Instance)" };
            }
            m_InstancedMaterials = true;
        }

        public void GetPropertyBlock(MaterialPropertyBlock properties)
        {
            properties.Clear();
            if (m_PropertyBlock != null) properties.Properties.CopyFrom(m_PropertyBlock.Properties);
        }

        public void SetPropertyBlock(MaterialPropertyBlock properties)
        {
            if (properties == null)
            {
                m_PropertyBlock = null;
                return;
            }
            m_PropertyBlock = new MaterialPropertyBlock();
            m_PropertyBlock.Properties.CopyFrom(properties.Properties);
        }
    }

    public class MeshRenderer : Renderer
    {
        // Its mesh filter's mesh bounds, placed and scaled by the transform.
        public override Bounds bounds
        {
            // Rotation is never applied to the size, so a rotated mesh keeps its local extents
            // scaled, unlike Unity, whose world bounds enclose the rotated box.
            get
            {
                var filter = GetComponent<MeshFilter>();
                if (filter == null || filter.mesh == null || transform == null) return base.bounds;
                Bounds local = filter.mesh.bounds;
                Vector3 scale = transform.lossyScale;
                return new Bounds(transform.TransformPoint(local.center), Vector3.Scale(local.size, new Vector3(Mathf.Abs(scale.x), Mathf.Abs(scale.y), Mathf.Abs(scale.z))));
            }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
        public Vector2 size { get; set; }

        public override Bounds bounds
        {
            // As for MeshRenderer, rotation is left out of the size, unlike Unity, whose world
            // bounds enclose the rotated sprite.
            get
            {
                if (sprite == null || transform == null) return base.bounds;
                Bounds local = sprite.bounds;
                Vector3 scale = transform.lossyScale;
                return new Bounds(transform.TransformPoint(local.center), Vector3.Scale(local.size, new Vector3(Mathf.Abs(scale.x), Mathf.Abs(scale.y), Mathf.Abs(scale.z))));
            }
        }
    }

    public class LineRenderer : Renderer
    {
        private Vector3[] m_Positions = new Vector3[0];

        public bool useWorldSpace { get; set; } = true;
        public bool loop { get; set; }
        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;
        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;

        public int positionCount
        {
            get { return m_Positions.Length; }
            set { Array.Resize(ref m_Positions, Math.Max(0, value)); }
        }

        public void SetVertexCount(int count) { positionCount = count; }

        public void SetPosition(int index, Vector3 position)
        {
            if (index < 0 || index >= m_Positions.Length) return;
            m_Positions[index] = position;
        }

        public Vector3 GetPosition(int index)
        {
            if (index < 0 || index >= m_Positions.Length) return Vector3.zero;
            return m_Positions[index];
        }

        public void SetPositions(Vector3[] positions)
        {
            Array.Copy(positions, m_Positions, Math.Min(positions.Length, m_Positions.Length));
        }

        public void SetWidth(float start, float end)
        {
            startWidth = start;
            endWidth = end;
        }

        public void SetColors(Color start, Color end)
        {
            startColor = start;
            endColor = end;
        }
    }

    public class TrailRenderer : Renderer
    {
    }

    public enum TextAnchor
    {
        UpperLeft,
        UpperCenter,
        UpperRight,
        MiddleLeft,
        MiddleCenter,
        MiddleRight,
        LowerLeft,
        LowerCenter,
        LowerRight
    }

    public enum FontStyle
    {
        Normal,
        Bold,
        Italic,
        BoldAndItalic
    }

    public class TextMesh : Component
    {
        public string text { get; set; } = string.Empty;
        public Color color { get; set; } = Color.white;
        public TextAnchor anchor { get; set; }
    }

    public enum CursorMode
    {
        Auto,
        ForceSoftware
    }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;

        /// <summary>
        /// Empty body: the cursor image never changes, unlike Unity, which shows the texture with
        /// the given hotspot.
        /// </summary>
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) { }
    }

    public static class GL
    {
        // Native rendering plugins do not run here: the event is dropped.
        public static void IssuePluginEvent(IntPtr callback, int eventID) { }
    }
}
