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

        public int width { get; set; }
        public int height { get; set; }
    }

    public partial class Texture2D : Texture
    {
        internal Texture2D()
        {
        }

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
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

        public bool enabled { get; set; } = true;

        public Material sharedMaterial
        {
            get => _materials.FirstOrDefault();
            set => _materials = new[] { value };
        }

        public Material[] sharedMaterials
        {
            get => (Material[])_materials.Clone();
            set => _materials = (Material[])value.Clone();
        }

        public Material material
        {
            get => _materials.Length == 0 ? null : Instance(0);
            set => sharedMaterial = value;
        }

        public Material[] materials
        {
            get => Enumerable.Range(0, _materials.Length).Select(Instance).ToArray();
            set => sharedMaterials = value;
        }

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

    /// <summary>A camera; main is the first enabled active one tagged MainCamera, else any.</summary>
    public partial class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;

        public static Camera main
        {
            get
            {
                var cameras = FindObjectsOfType<Camera>().Where(c => c.enabled).ToList();
                return cameras.FirstOrDefault(c => c.CompareTag("MainCamera")) ?? cameras.FirstOrDefault();
            }
        }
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

        public static void DrawLine(Vector3 from, Vector3 to)
        {
        }
    }

    public partial class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        [Obsolete("playbackSpeed property is deprecated. Use main.simulationSpeed instead.")]
        public float playbackSpeed { get; set; } = 1f;

        [Obsolete("emissionRate property is deprecated. Use emission.rateOverTime instead.")]
        public float emissionRate { get; set; } = 10f;

        public void Play(bool withChildren = true) => isPlaying = true;
        public void Stop(bool withChildren = true) => isPlaying = false;
    }

    #endregion

    #region Animation

    /// <summary>Keeps the parameters and the state it is told; plays nothing.</summary>
    public partial class Animator : Behaviour
    {
        private Dictionary<string, object> _parameters = new Dictionary<string, object>();

        public float speed { get; set; } = 1f;

        /// <summary>The state last given to Play.</summary>
        public string currentState { get; private set; } = "";

        private T Get<T>(string name) => _parameters.TryGetValue(name, out var v) && v is T t ? t : default;

        public void SetTrigger(string name) => _parameters[name] = true;
        public void ResetTrigger(string name) => _parameters[name] = false;
        public void SetBool(string name, bool value) => _parameters[name] = value;
        public bool GetBool(string name) => Get<bool>(name);
        public void SetInteger(string name, int value) => _parameters[name] = value;
        public int GetInteger(string name) => Get<int>(name);
        public void SetFloat(string name, float value) => _parameters[name] = value;
        public float GetFloat(string name) => Get<float>(name);
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) => currentState = stateName;
    }

    #endregion

    #region Audio

    public sealed partial class AudioClip : Object
    {
        internal AudioClip()
        {
        }

        public float length => 0f;
    }

    /// <summary>Keeps its settings; isPlaying is true from Play until Stop or Pause.</summary>
    public partial class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public float maxDistance { get; set; } = 500f;
        public AudioMixerGroup outputAudioMixerGroup { get; set; }
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public void Pause() => isPlaying = false;

        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
        }
    }

    public partial class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
    }

    #endregion

    #region Physics

    public enum ForceMode
    {
        Force = 0,
        Impulse = 1,
        VelocityChange = 2,
        Acceleration = 5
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
        private Vector3 _velocity, _angularVelocity, _impulse, _acceleration, _torqueImpulse, _angularAcceleration;
        private Vector3? _movePosition;
        private bool _sleeping;

        public Rigidbody() => Physics.Bodies.Add(this);

        public float mass { get; set; } = 1f;
        public float drag { get; set; }
        public float angularDrag { get; set; } = 0.05f;
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }

        public Vector3 velocity
        {
            get => _velocity;
            set
            {
                _velocity = value;
                _sleeping = false;
            }
        }

        public Vector3 angularVelocity
        {
            get => _angularVelocity;
            set
            {
                _angularVelocity = value;
                _sleeping = false;
            }
        }

        public Vector3 position
        {
            get => transform.position;
            set => transform.position = value;
        }

        public Quaternion rotation
        {
            get => transform.rotation;
            set => transform.rotation = value;
        }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
            => Add(force, mode, ref _impulse, ref _acceleration);

        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
            => Add(torque, mode, ref _torqueImpulse, ref _angularAcceleration);

        private void Add(Vector3 value, ForceMode mode, ref Vector3 impulse, ref Vector3 acceleration)
        {
            switch (mode)
            {
                case ForceMode.Force:
                    acceleration += value / mass;
                    break;
                case ForceMode.Acceleration:
                    acceleration += value;
                    break;
                case ForceMode.Impulse:
                    impulse += value / mass;
                    break;
                default:
                    impulse += value;
                    break;
            }
            _sleeping = false;
        }

        public void MovePosition(Vector3 target) => _movePosition = target;
        public void Sleep() => _sleeping = true;
        public void WakeUp() => _sleeping = false;
        public bool IsSleeping() => _sleeping;

        internal void Step(float dt)
        {
            if (_movePosition.HasValue)
                transform.position = _movePosition.Value;
            _movePosition = null;
            if (!isKinematic && !_sleeping)
            {
                _velocity += _impulse + (_acceleration + (useGravity ? Physics.gravity : Vector3.zero)) * dt;
                _velocity *= Mathf.Clamp01(1 - drag * dt);
                _angularVelocity += _torqueImpulse + _angularAcceleration * dt;
                _angularVelocity *= Mathf.Clamp01(1 - angularDrag * dt);
                transform.position += _velocity * dt;
                if (_angularVelocity.sqrMagnitude > 0)
                    transform.rotation = Quaternion.AngleAxis(_angularVelocity.magnitude * dt * Mathf.Rad2Deg, _angularVelocity) * transform.rotation;
            }
            _impulse = _acceleration = _torqueImpulse = _angularAcceleration = Vector3.zero;
        }
    }

    /// <summary>What OnCollisionEnter would receive (nothing here detects collisions).</summary>
    public partial class Collision
    {
        public GameObject gameObject { get; set; }
        public Vector3 relativeVelocity { get; set; }
    }

    #endregion
}

namespace UnityEngine.Audio
{
    public partial class AudioMixerGroup : Object
    {
    }
}
