// Stand-in for UnityEngine.Light, LensFlare, Renderer, MeshRenderer, SkinnedMeshRenderer, SpriteRenderer, Material, Shader (Unity engine, not available here): they keep their settings; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Light : Behaviour
    {
        public float intensity = 1f;

        public float range = 10f;

        public Color color = Color.white;
    }

    public class LensFlare : Behaviour
    {
        public float brightness = 1f;

        public Color color = Color.white;

        public float fadeSpeed = 3f;
    }

    public class Shader : Object
    {
        private static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();

        public static Shader Find(string name)
        {
            if (!s_Shaders.TryGetValue(name, out Shader shader) || shader == null)
                s_Shaders[name] = shader = new Shader { name = name };
            return shader;
        }
    }

    public class Material : Object
    {
        private readonly Dictionary<string, object> m_Values = new Dictionary<string, object>();

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            m_Values = new Dictionary<string, object>(source.m_Values);
        }

        public Shader shader { get; set; }

        public Color color
        {
            get => GetColor("_Color");
            set => SetColor("_Color", value);
        }

        public bool HasProperty(string name) => m_Values.ContainsKey(name);

        public void SetFloat(string name, float value) => m_Values[name] = value;

        public float GetFloat(string name) => m_Values.TryGetValue(name, out object v) && v is float f ? f : 0f;

        public void SetColor(string name, Color value) => m_Values[name] = value;

        public Color GetColor(string name) => m_Values.TryGetValue(name, out object v) && v is Color c ? c : Color.white;
    }

    // Bounds are the transform's scaled unit box (there are no meshes here).
    public class Renderer : Component
    {
        private Material m_Material;

        public bool enabled = true;

        public Material sharedMaterial;

        public Material material
        {
            get
            {
                if (m_Material == null)
                    m_Material = sharedMaterial != null ? new Material(sharedMaterial) : new Material(Shader.Find("Standard"));
                return m_Material;
            }
            set => m_Material = sharedMaterial = value;
        }

        public Bounds bounds => new Bounds(transform.position, Vector3.Max(transform.lossyScale, -transform.lossyScale));

        public bool isVisible => enabled && gameObject.activeInHierarchy;
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;

        public Color color = Color.white;

        public bool flipX;

        public bool flipY;
    }
}
