// Part of a plain stand-in for the Unity engine: renderers, materials, shaders, animator, particles.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
        public string sortingLayerName = "Default";
        Material shared;
        [System.NonSerialized] Material own;

        public Material sharedMaterial
        {
            get => own ?? (shared ??= new Material(Shader.Find("Sprites/Default")));
            set { shared = value; own = null; }
        }

        public Material material
        {
            get => own ??= new Material(sharedMaterial);
            set => shared = own = value;
        }

        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX;

        public override Bounds bounds
        {
            get
            {
                if (sprite == null) return base.bounds;
                // The box is centred on the transform and takes only the sprite's size, so a pivot
                // away from the centre does not shift it as it does in Unity.
                Vector3 z = sprite.bounds.size, s = transform.lossyScale;
                return new Bounds(transform.position, new Vector3(z.x * Mathf.Abs(s.x), z.y * Mathf.Abs(s.y), z.z * Mathf.Abs(s.z)));
            }
        }
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();

        public static Shader Find(string name)
        {
            if (!found.TryGetValue(name, out Shader s)) found[name] = s = new Shader { name = name };
            return s;
        }
    }

    public class Material : Object
    {
        public Shader shader;
        Dictionary<string, object> props = new Dictionary<string, object>();

        public Material(Shader shader) { this.shader = shader; }

        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            props = new Dictionary<string, object>(source.props);
        }

        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }

        /// <summary>
        /// _Color counts as present whenever a shader is set, and other names only once they have
        /// been set here; Unity asks the shader for its property list.
        /// </summary>
        public bool HasProperty(string name) => props.ContainsKey(name) || (shader != null && name == "_Color");
        public void SetColor(string name, Color value) => props[name] = value;
        public Color GetColor(string name) => props.TryGetValue(name, out object v) && v is Color c ? c : name == "_Color" ? Color.white : default;
        public void SetFloat(string name, float value) => props[name] = value;
        public float GetFloat(string name) => props.TryGetValue(name, out object v) && v is float f ? f : 0;
    }

    public struct SortingLayer { }

    public class Animator : Behaviour
    {
        public float speed = 1;
        [System.NonSerialized] Dictionary<string, object> values;

        public IReadOnlyDictionary<string, object> parameterValues => values ??= new Dictionary<string, object>();

        Dictionary<string, object> Values => values ??= new Dictionary<string, object>();
        public void SetBool(string name, bool value) => Values[name] = value;
        public void SetFloat(string name, float value) => Values[name] = value;
        public bool GetBool(string name) => Values.TryGetValue(name, out object v) && v is bool b && b;
        public float GetFloat(string name) => Values.TryGetValue(name, out object v) && v is float f ? f : 0;
    }

    public class ParticleSystem : Component
    {
        int maxParticles = 1000;
        MinMaxCurve rateOverTime = 10;

        public MainModule main => new MainModule(this);
        public EmissionModule emission => new EmissionModule(this);

        public struct MainModule
        {
            readonly ParticleSystem system;
            internal MainModule(ParticleSystem system) { this.system = system; }
            public int maxParticles { get => system.maxParticles; set => system.maxParticles = value; }
        }

        public struct EmissionModule
        {
            readonly ParticleSystem system;
            internal EmissionModule(ParticleSystem system) { this.system = system; }
            public MinMaxCurve rateOverTime { get => system.rateOverTime; set => system.rateOverTime = value; }
        }

        public struct MinMaxCurve
        {
            public float constant;
            public MinMaxCurve(float constant) { this.constant = constant; }
            public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);
        }
    }
}

namespace UnityEngine.Tilemaps
{
    public class TilemapRenderer : Renderer
    {
        public enum SortOrder { BottomLeft, BottomRight, TopLeft, TopRight }
    }
}
