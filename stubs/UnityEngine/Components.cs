// Part of the stand-in for the Unity engine: colliders with plain trigger volumes, and the
// components and assets that hold their values and draw nothing (renderers, materials, meshes,
// cameras, lights, audio listener, particle systems).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>Every enabled collider on an active object is a trigger volume.</summary>
    public class Collider : Component
    {
        /// <summary>The pairs of colliders touching since the last frame.</summary>
        internal static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        public bool enabled { get; set; } = true;

        /// <summary>A plain collider is a point at its object's position.</summary>
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);

        bool Active => this && enabled && gameObject.activeInHierarchy;

        /// <summary>
        /// Two colliders touch when their bounds overlap. Sends OnTriggerEnter / OnTriggerStay /
        /// OnTriggerExit to the scripts on both objects, each with the other's collider.
        /// </summary>
        internal static void SendTriggerMessages()
        {
            Collider[] colliders = Host.Behaviours<Collider>().Where(c => c.Active).ToArray();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Length; i++)
            {
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if (a.gameObject != b.gameObject && a.bounds.Intersects(b.bounds))
                    {
                        now.Add((a, b));
                    }
                }
            }
            foreach (var pair in touching.ToArray())
            {
                if (!now.Contains(pair))
                {
                    touching.Remove(pair);
                    if (pair.Item1.Active && pair.Item2.Active) { Send(pair, "OnTriggerExit"); }
                }
            }
            foreach (var pair in now)
            {
                Send(pair, touching.Add(pair) ? "OnTriggerEnter" : "OnTriggerStay");
            }
        }

        static void Send((Collider a, Collider b) pair, string message)
        {
            Host.SendToObject(pair.a.gameObject, message, pair.b);
            Host.SendToObject(pair.b.gameObject, message, pair.a);
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        /// <summary>Position plus center, size scaled by the lossy scale; rotation is ignored.</summary>
        public override Bounds bounds
        {
            get
            {
                Vector3 s = Vector3.Scale(size, transform.lossyScale);
                return new Bounds(transform.position + center, new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
            }
        }
    }

    public class Renderer : Component
    {
        Material[] shared = new Material[0];
        /// <summary>Whether the renderer has its own copies of its materials yet.</summary>
        [NonSerialized] bool instanced;

        /// <summary>The renderer's own copies of its materials, made on first use, as in Unity.</summary>
        public Material[] materials
        {
            get
            {
                if (!instanced)
                {
                    shared = shared.Select(m => m == null ? null : new Material(m) { name = m.name + " (Instance)" }).ToArray();
                    instanced = true;
                }
                return (Material[])shared.Clone();
            }
        }

        public Material material
        {
            get { return materials.FirstOrDefault(); }
            set
            {
                if (shared.Length == 0) { shared = new Material[1]; }
                shared[0] = value;
            }
        }

        public Material sharedMaterial => shared.FirstOrDefault();
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
        List<float> weights = new List<float>();

        public Mesh sharedMesh { get; set; }

        public void SetBlendShapeWeight(int index, float value)
        {
            while (weights.Count <= index) { weights.Add(0f); }
            weights[index] = value;
        }

        public float GetBlendShapeWeight(int index) => index < weights.Count ? weights[index] : 0f;
    }

    public sealed class Mesh : Object
    {
        readonly List<string> blendShapes = new List<string>();

        public int blendShapeCount => blendShapes.Count;

        public int GetBlendShapeIndex(string blendShapeName) => blendShapes.IndexOf(blendShapeName);

        public string GetBlendShapeName(int shapeIndex) => blendShapes[shapeIndex];

        /// <summary>The stand-in's own: adds a blend shape with the next index.</summary>
        public void AddBlendShape(string blendShapeName) { blendShapes.Add(blendShapeName); }
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> properties = new Dictionary<string, object>();

        public Material(Shader shader)
        {
            this.shader = shader;
            color = Color.white;
        }

        /// <summary>A copy of the source's name, shader, colour and properties.</summary>
        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            color = source.color;
            properties = new Dictionary<string, object>(source.properties);
        }

        public Shader shader { get; }
        public Color color { get; set; }

        public void SetVector(string propertyName, Vector4 vector) { properties[propertyName] = vector; }

        public void SetFloat(string propertyName, float value) { properties[propertyName] = value; }
    }

    public sealed class Shader : Object
    {
        /// <summary>A shader with the name.</summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class RenderTexture : Object
    {
        public RenderTexture(int width, int height, int depth) { }
    }

    public sealed class ParticleSystem : Component
    {
        bool loop = true;

        /// <summary>Whether Play was called.</summary>
        internal bool isPlaying;

        public void Play() { isPlaying = true; }

        public MainModule main => new MainModule(this);

        /// <summary>Writes through to its particle system.</summary>
        public struct MainModule
        {
            readonly ParticleSystem system;

            internal MainModule(ParticleSystem system) { this.system = system; }

            public bool loop
            {
                get { return system.loop; }
                set { system.loop = value; }
            }
        }
    }

    public sealed class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;

        /// <summary>Draws nothing; calls OnPreCull and OnPostRender on the scripts of the camera's object.</summary>
        public void Render()
        {
            Host.SendToObject(gameObject, "OnPreCull");
            Host.SendToObject(gameObject, "OnPostRender");
        }
    }

    public sealed class AudioListener : Behaviour
    {
    }

    public enum LightType
    {
        Spot = 0,
        Directional = 1,
        Point = 2,
    }

    public sealed class Light : Behaviour
    {
        public LightType type { get; set; } = LightType.Point;
    }
}
