// Stand-in for the game engine: rendering, audio, animation and physics components; they keep what is set on them.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Audio;

namespace UnityEngine
{
    #region Rendering

    public partial class Texture : Object
    {
        protected Texture()
        {
        }
    }

    public partial class Texture2D : Texture
    {
        internal Texture2D()
        {
        }
    }

    public sealed partial class Sprite : Object
    {
        internal Sprite()
        {
        }
    }

    public partial class Material : Object
    {
        [NonSerialized] internal Renderer _owner;

        internal Material()
        {
        }

        /// <summary>
        /// Copies only the name, colour, main texture and its offset and scale, whereas Unity's
        /// copy constructor copies the shader and all of its properties.
        /// </summary>
        public Material(Material source)
        {
            name = source.name;
            color = source.color;
            mainTexture = source.mainTexture;
            mainTextureOffset = source.mainTextureOffset;
            mainTextureScale = source.mainTextureScale;
        }

        public Color color { get; set; } = Color.white;
        public Texture mainTexture { get; set; }
        public Vector2 mainTextureOffset { get; set; }
        public Vector2 mainTextureScale { get; set; } = Vector2.one;
    }

    /// <summary>
    /// Draws with materials. Reading material/materials gives this renderer its own instances,
    /// named "&lt;name&gt; (Instance)", as the engine does; sharedMaterials are the ones set.
    /// </summary>
    public partial class Renderer : Component
    {
        private Material[] _materials = { new Material { name = "Default-Material" } };

        public Material sharedMaterial
        {
            get => _materials.FirstOrDefault();
            set => _materials = new[] { value };
        }

        /// <summary>
        /// This property can only be set in this stub, whereas Unity's sharedMaterials can also be
        /// read.
        /// </summary>
        public Material[] sharedMaterials
        {
            set => _materials = (Material[])value.Clone();
        }

        public Material material => _materials.Length == 0 ? null : Instance(0);

        public Material[] materials => Enumerable.Range(0, _materials.Length).Select(Instance).ToArray();

        private Material Instance(int index)
        {
            var m = _materials[index];
            if (m != null && m._owner != this)
                _materials[index] = m = new Material(m) { name = m.name + " (Instance)", _owner = this };
            return m;
        }
    }

    public partial class MeshRenderer : Renderer
    {
    }

    public partial class SkinnedMeshRenderer : Renderer
    {
    }

    public partial class Camera : Behaviour
    {
    }

    /// <summary>Editor drawing; does nothing here.</summary>
    public static partial class Gizmos
    {
        public static Color color { get; set; }

        public static void DrawCube(Vector3 center, Vector3 size)
        {
        }

        public static void DrawWireCube(Vector3 center, Vector3 size)
        {
        }

        public static void DrawSphere(Vector3 center, float radius)
        {
        }

        public static void DrawWireSphere(Vector3 center, float radius)
        {
        }
    }

    public partial class ParticleSystem : Component
    {
        [Obsolete("playbackSpeed property is deprecated. Use main.simulationSpeed instead.")]
        public float playbackSpeed { get; set; } = 1f;

        [Obsolete("emissionRate property is deprecated. Use emission.rateOverTime instead.")]
        public float emissionRate { get; set; } = 10f;
    }

    #endregion

    #region Animation

    /// <summary>Keeps the parameters it is told; plays nothing.</summary>
    public partial class Animator : Behaviour
    {
        private Dictionary<string, object> _parameters = new Dictionary<string, object>();

        public float speed { get; set; } = 1f;

        private T Get<T>(string name) => _parameters.TryGetValue(name, out var v) && v is T t ? t : default;

        /// <summary>
        /// A trigger stays true here until ResetTrigger, and any name is stored. In Unity, a
        /// transition that uses the trigger clears it, and names not defined in the controller are
        /// not set.
        /// </summary>
        public void SetTrigger(string name) => _parameters[name] = true;
        public void ResetTrigger(string name) => _parameters[name] = false;
        public void SetBool(string name, bool value) => _parameters[name] = value;
        public bool GetBool(string name) => Get<bool>(name);
        public void SetInteger(string name, int value) => _parameters[name] = value;
    }

    #endregion

    #region Audio

    public sealed partial class AudioClip : Object
    {
        internal AudioClip()
        {
        }
    }

    /// <summary>Keeps its settings; isPlaying is true from Play until Stop.</summary>
    public partial class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public float maxDistance { get; set; } = 500f;
        public AudioMixerGroup outputAudioMixerGroup { get; set; }
        public bool isPlaying { get; private set; }

        /// <summary>
        /// isPlaying stays true until Stop here, even with no clip or after a non-looping clip
        /// would have ended; Unity reports false in those cases.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public partial class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
    }

    #endregion

    #region Physics

    public enum ForceMode
    {
        Force = 0,
        Impulse = 1
    }

    /// <summary>Moves its bodies in fixed steps under gravity and forces; there is no collision detection.</summary>
    public static partial class Physics
    {
        internal static readonly List<Rigidbody> Bodies = new List<Rigidbody>();

        public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);

        internal static void Simulate(float dt)
        {
            Bodies.RemoveAll(b => b._destroyed);
            foreach (var body in Bodies.ToList())
                if (body.gameObject.activeInHierarchy)
                    body.Step(dt);
        }
    }

    /// <summary>A body moved by gravity and the forces put on it, in fixed steps.</summary>
    public partial class Rigidbody : Component
    {
        private Vector3 _impulse, _acceleration;

        public Rigidbody() => Physics.Bodies.Add(this);

        public float mass { get; set; } = 1f;
        public bool isKinematic { get; set; }
        public Vector3 velocity { get; set; }
        /// <summary>
        /// This position can only be read in this stub, whereas Unity's Rigidbody.position can also
        /// be set.
        /// </summary>
        public Vector3 position => transform.position;

        /// <summary>A force acts over the next step; an impulse changes the velocity at once.</summary>
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (mode == ForceMode.Impulse)
                _impulse += force / mass;
            else
                _acceleration += force / mass;
        }

        internal void Step(float dt)
        {
            if (!isKinematic)
            {
                velocity += _impulse + (_acceleration + Physics.gravity) * dt;
                transform.position += velocity * dt;
            }
            _impulse = _acceleration = Vector3.zero;
        }
    }

    /// <summary>What OnCollisionEnter would receive (nothing here detects collisions).</summary>
    public partial class Collision
    {
        public GameObject gameObject { get; set; }
    }

    #endregion
}

namespace UnityEngine.Audio
{
    public partial class AudioMixerGroup : Object
    {
    }
}
