// Stand-in for the game engine: the object model (Object, GameObject, Component, Behaviour, MonoBehaviour, Transform).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Base of everything the engine owns. A destroyed object equals null and tests false.
    /// </summary>
    public partial class Object
    {
        private static int _lastId;
        [NonSerialized] private int _id = ++_lastId;
        [NonSerialized] internal bool _destroyed;
        [NonSerialized] private string _name = "";

        public virtual string name
        {
            get => _name;
            set => _name = value;
        }

        public HideFlags hideFlags { get; set; }

        internal static bool Alive(Object o) => !ReferenceEquals(o, null) && !o._destroyed;

        public static implicit operator bool(Object o) => Alive(o);

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = !Alive(a), bNull = !Alive(b);
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object other) => other is Object o ? this == o : other == null && !Alive(this);

        public override int GetHashCode() => _id;

        public override string ToString() => $"{name} ({GetType().FullName})";

        #region Instantiate

        public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null);

        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Clone(original, parent);

        /// <summary>
        /// A GameObject (or a component's object) is cloned with its whole tree, its local placement
        /// kept under the parent; any other object (an asset such as a Material) is copied member by member.
        /// </summary>
        private static Object Clone(Object original, Transform parent)
        {
            if (!Alive(original))
                throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                var copy = (Object)original.MemberwiseClone();
                copy._id = ++_lastId;
                copy._name = original.name + "(Clone)";
                return copy;
            }
            var map = Serialization.CloneTree(source, parent);
            return (Object)map[original];
        }

        #endregion

        #region Destroy and find

        /// <summary>The object goes at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            if (Alive(obj))
                Engine.PendingDestroys.Add(obj);
        }

        [Obsolete("use Object.Destroy instead.")]
        public static void DestroyObject(Object obj) => Destroy(obj);

        /// <summary>Keeps the root object (and its children) across scene loads.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (Alive(go) && go.transform.parent == null)
                go._keep = true;
        }

        public static T FindObjectOfType<T>() where T : Object => (T)Find(typeof(T)).FirstOrDefault();

        /// <summary>Active objects (or their components) of the type, in hierarchy order.</summary>
        private static IEnumerable<Object> Find(Type type)
        {
            foreach (var go in Engine.Hierarchy().Where(g => g.activeInHierarchy))
            {
                if (type.IsInstanceOfType(go))
                    yield return go;
                foreach (var c in go._components.Where(c => !c._destroyed && type.IsInstanceOfType(c)))
                    yield return c;
            }
        }

        #endregion
    }

    /// <summary>
    /// An object in the scene: a transform (always a RectTransform here, so UI code finds one
    /// wherever it looks), components, an active flag. New objects are root objects.
    /// </summary>
    public sealed partial class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        internal bool _activeSelf = true;
        internal bool _keep;
        private readonly Transform _transform;

        public GameObject(string name) : this(name, true)
        {
        }

        public GameObject(string name, params Type[] components) : this(name, true)
        {
            foreach (var type in components)
                AddComponent(type);
        }

        internal GameObject(string name, bool activeSelf)
        {
            this.name = name;
            _activeSelf = activeSelf;
            // The engine gives a new GameObject a plain Transform, not a RectTransform.
            _transform = new RectTransform();
            Attach(_transform);
            Engine.Roots.Add(this);
        }

        public Transform transform => _transform;
        /// <summary>
        /// Any string is taken here; the engine throws when the tag is not defined in its tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public bool activeSelf => _activeSelf;

        public bool activeInHierarchy
            => _activeSelf && !_destroyed && (_transform._parent == null || _transform._parent.gameObject.activeInHierarchy);

        /// <summary>Activating runs Awake/OnEnable below; deactivating runs OnDisable and stops coroutines.</summary>
        public void SetActive(bool value)
        {
            if (_activeSelf == value || _destroyed)
                return;
            bool was = activeInHierarchy;
            _activeSelf = value;
            Engine.ActiveChanged(this, was);
        }

        #region Components

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// <summary>Adds the components the type requires first; Awake/OnEnable run now if the object is active.</summary>
        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
                return _transform;
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (!req.m_Type0.IsAbstract && GetComponent(req.m_Type0) == null)
                    AddComponent(req.m_Type0);
            var component = (Component)Activator.CreateInstance(type, true);
            Attach(component);
            if (component is MonoBehaviour behaviour && activeInHierarchy)
                Engine.Awaken(behaviour);
            return component;
        }

        internal void Attach(Component component)
        {
            component._gameObject = this;
            _components.Add(component);
            if (component is MonoBehaviour behaviour)
                Engine.Register(behaviour);
        }

        public T GetComponent<T>() => GetComponent(typeof(T)) is T t ? t : default;

        public Component GetComponent(Type type)
            => _components.FirstOrDefault(c => !c._destroyed && type.IsInstanceOfType(c));

        public T[] GetComponents<T>() => GetComponents(typeof(T)).Cast<T>().ToArray();

        public Component[] GetComponents(Type type)
            => _components.Where(c => !c._destroyed && type.IsInstanceOfType(c)).ToArray();

        public T GetComponentInChildren<T>(bool includeInactive = false)
            => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
            => InChildren(typeof(T), includeInactive).Cast<T>().ToArray();

        private IEnumerable<Component> InChildren(Type type, bool includeInactive)
            => Engine.Subtree(this, includeInactive).Where(g => includeInactive || g.activeInHierarchy)
                .SelectMany(g => g.GetComponents(type));

        public T GetComponentInParent<T>(bool includeInactive = false)
            => GetComponentInParent(typeof(T), includeInactive) is T t ? t : default;

        public Component GetComponentInParent(Type type, bool includeInactive = false)
        {
            for (var t = _transform; t != null; t = t._parent)
                if (includeInactive || t.gameObject.activeInHierarchy)
                {
                    var found = t.gameObject.GetComponent(type);
                    if (found != null)
                        return found;
                }
            return null;
        }

        #endregion
    }

    /// <summary>Something attached to a GameObject; forwards the lookups to it.</summary>
    public partial class Component : Object
    {
        [NonSerialized] internal GameObject _gameObject;

        public GameObject gameObject => _gameObject;
        public Transform transform => _gameObject?.transform;

        public override string name
        {
            get => _gameObject?.name;
            set => _gameObject.name = value;
        }

        public T GetComponent<T>() => _gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => _gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => _gameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => _gameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>(bool includeInactive = false) => _gameObject.GetComponentInParent<T>(includeInactive);
    }

    /// <summary>A component that can be enabled; MonoBehaviours get OnEnable/OnDisable on change.</summary>
    public partial class Behaviour : Component
    {
        private bool _enabled = true;

        public bool enabled
        {
            get => _enabled;
            set
            {
                if (_enabled == value)
                    return;
                _enabled = value;
                if (this is MonoBehaviour behaviour && !_destroyed && _gameObject != null && _gameObject.activeInHierarchy)
                {
                    if (value)
                        Engine.Awaken(behaviour);
                    else
                        Engine.Disable(behaviour);
                }
            }
        }

        public bool isActiveAndEnabled => _enabled && !_destroyed && _gameObject != null && _gameObject.activeInHierarchy;
    }

    /// <summary>
    /// A script. Its messages (Awake, OnEnable, Start, Update, FixedUpdate, LateUpdate, OnDisable,
    /// OnDestroy) are found by reflection; coroutines and invokes run in the host's frame loop.
    /// </summary>
    public partial class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool _awoken, _onEnabled, _started;
        [NonSerialized] internal Engine.Messages _messages;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null)
                throw new NullReferenceException("routine is null");
            if (!_gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the the game object '{name}' is inactive!");
                return null;
            }
            var coroutine = new Coroutine(this, routine);
            Engine.Coroutines.Add(coroutine);
            Engine.Step(coroutine);
            return coroutine;
        }

        public void StopCoroutine(IEnumerator routine)
            => Engine.StopCoroutines(c => c._owner == this && c._root == routine);

        public void StopCoroutine(Coroutine routine) => Engine.StopCoroutines(c => c == routine && c._owner == this);

        public void StopAllCoroutines() => Engine.StopCoroutines(c => c._owner == this);

        public void Invoke(string methodName, float time)
        {
            var method = Engine.FindMethod(GetType(), methodName);
            if (method == null)
                Debug.LogError($"Trying to Invoke method: {GetType().Name}.{methodName} couldn't be called.");
            else
                Engine.Invokes.Add(new Engine.Invocation(this, method, Engine.ScaledTime + time));
        }
    }

    [Flags]
    public enum HideFlags
    {
        HideAndDontSave = 61
    }

    public enum Space
    {
        /// <summary>
        /// Self has the value 0 here and World is absent, while the engine defines World as 0 and
        /// Self as 1.
        /// </summary>
        Self
    }

    /// <summary>Position, rotation and scale relative to the parent; children in sibling order.</summary>
    public partial class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform _parent;
        [NonSerialized] internal readonly List<Transform> _children = new List<Transform>();
        internal Vector3 _localPosition;
        internal Quaternion _localRotation = Quaternion.identity;
        internal Vector3 _localScale = Vector3.one;

        public Vector3 localPosition => _localPosition;
        public Quaternion localRotation => _localRotation;

        public Vector3 position
        {
            get => _parent == null ? _localPosition : _parent.TransformPoint(_localPosition);
            set => _localPosition = _parent == null ? value : _parent.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => _parent == null ? _localRotation : _parent.rotation * _localRotation;
            set => _localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value;
        }

        public Vector3 lossyScale => _parent == null ? _localScale : Vector3.Scale(_parent.lossyScale, _localScale);

        public Vector3 TransformPoint(Vector3 point)
        {
            var local = _localRotation * Vector3.Scale(_localScale, point) + _localPosition;
            return _parent == null ? local : _parent.TransformPoint(local);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            var local = Quaternion.Inverse(_localRotation) * ((_parent == null ? point : _parent.InverseTransformPoint(point)) - _localPosition);
            return Vector3.Scale(local, Inverse(_localScale));
        }

        private static Vector3 Inverse(Vector3 s)
            => new Vector3(s.x == 0 ? 0 : 1 / s.x, s.y == 0 ? 0 : 1 / s.y, s.z == 0 ? 0 : 1 / s.z);

        #region Moving

        /// <summary>Turns about its own axes (the only space the game's scripts use).</summary>
        public void Rotate(Vector3 eulers, Space relativeTo = Space.Self) => _localRotation = _localRotation * Quaternion.Euler(eulers);

        public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo = Space.Self)
            => Rotate(new Vector3(xAngle, yAngle, zAngle), relativeTo);

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            var q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }

        public void LookAt(Transform target) => LookAt(target.position);

        public void LookAt(Vector3 worldPosition)
        {
            var direction = worldPosition - position;
            if (direction.sqrMagnitude > 1e-10f)
                rotation = Quaternion.LookRotation(direction, Vector3.up);
        }

        #endregion

        #region Hierarchy

        public Transform parent => _parent;
        public int childCount => _children.Count;

        public Transform GetChild(int index) => _children[index];

        public bool IsChildOf(Transform other)
        {
            for (var t = this; t != null; t = t._parent)
                if (t == other)
                    return true;
            return false;
        }

        /// <summary>A child by name, or by a path of names separated by '/'.</summary>
        public Transform Find(string n)
        {
            var t = this;
            foreach (var part in n.Split('/'))
                if ((t = t._children.FirstOrDefault(c => c.name == part)) == null)
                    return null;
            return t;
        }

        /// <summary>Reparents; moving between active and inactive parents runs the activation messages.</summary>
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p != null && p.IsChildOf(this))
                return;
            var go = gameObject;
            bool was = go.activeInHierarchy;
            Vector3 worldPosition = position, scale = lossyScale;
            Quaternion worldRotation = rotation;
            if (_parent != null)
                _parent._children.Remove(this);
            else
                Engine.Roots.Remove(go);
            _parent = p;
            if (p != null)
                p._children.Add(this);
            else
                Engine.Roots.Add(go);
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
                _localScale = p == null ? scale : Vector3.Scale(scale, Inverse(p.lossyScale));
            }
            Engine.ActiveChanged(go, was);
        }

        public IEnumerator GetEnumerator() => _children.ToList().GetEnumerator();

        #endregion
    }

    /// <summary>A UI transform; anchoredPosition is only kept.</summary>
    public partial class RectTransform : Transform
    {
        public Vector2 anchoredPosition { get; set; }
    }

    #region Attributes

    [AttributeUsage(AttributeTargets.Field)]
    public partial class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public partial class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public partial class HeaderAttribute : Attribute
    {
        /// <summary>
        /// The text is dropped; the engine's attribute keeps it in a public header field.
        /// </summary>
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public partial class SpaceAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public partial class RangeAttribute : Attribute
    {
        /// <summary>
        /// The bounds are dropped; the engine's attribute keeps them in public min and max fields.
        /// </summary>
        public RangeAttribute(float min, float max)
        {
        }
    }

    /// <summary>AddComponent adds the named component first when it is missing.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public partial class RequireComponent : Attribute
    {
        public Type m_Type0;

        /// <summary>
        /// Only one type can be named here; the engine's attribute also has constructors taking two
        /// or three types, stored in m_Type1 and m_Type2.
        /// </summary>
        public RequireComponent(Type requiredComponent) => m_Type0 = requiredComponent;
    }

    #endregion
}
