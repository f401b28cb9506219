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

        public int GetInstanceID() => _id;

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

        public static Object Instantiate(Object original) => Clone(original, null, false, null, null);

        public static Object Instantiate(Object original, Transform parent) => Clone(original, parent, false, null, null);

        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace)
            => Clone(original, parent, instantiateInWorldSpace, null, null);

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
            => Clone(original, null, true, position, rotation);

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent)
            => Clone(original, parent, true, position, rotation);

        public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);

        public static T Instantiate<T>(T original, Transform parent) where T : Object
            => (T)Instantiate((Object)original, parent);

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
            => (T)Instantiate((Object)original, parent, worldPositionStays);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
            => (T)Instantiate((Object)original, position, rotation);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
            => (T)Instantiate((Object)original, position, rotation, parent);

        /// <summary>
        /// A GameObject (or a component's object) is cloned with its whole tree; any other object
        /// (an asset such as a Material) is copied member by member.
        /// </summary>
        private static Object Clone(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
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
            var map = Serialization.CloneTree(source, parent, worldSpace, position, rotation);
            return (Object)map[original];
        }

        #endregion

        #region Destroy and find

        public static void Destroy(Object obj) => Destroy(obj, 0f);

        /// <summary>The object goes at the end of the frame, or after t seconds of scaled time.</summary>
        public static void Destroy(Object obj, float t)
        {
            if (Alive(obj))
                Engine.PendingDestroys.Add((obj, Engine.ScaledTime + t));
        }

        [Obsolete("use Object.Destroy instead.")]
        public static void DestroyObject(Object obj) => Destroy(obj);

        [Obsolete("use Object.Destroy instead.")]
        public static void DestroyObject(Object obj, float t) => Destroy(obj, t);

        public static void DestroyImmediate(Object obj) => Engine.DestroyNow(obj);

        /// <summary>Keeps the root object (and its children) across scene loads.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (Alive(go) && go.transform.parent == null)
                go._keep = true;
        }

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));

        public static Object FindObjectOfType(Type type) => Find(type).FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Object => Find(typeof(T)).Cast<T>().ToArray();

        public static Object[] FindObjectsOfType(Type type) => Find(type).ToArray();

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

        public GameObject() : this("New Game Object")
        {
        }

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
            _transform = new RectTransform();
            Attach(_transform);
            Engine.Roots.Add(this);
        }

        public Transform transform => _transform;
        public GameObject gameObject => this;
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool activeSelf => _activeSelf;

        public bool activeInHierarchy
            => _activeSelf && !_destroyed && (_transform._parent == null || _transform._parent.gameObject.activeInHierarchy);

        public bool CompareTag(string otherTag) => tag == otherTag;

        /// <summary>Activating runs Awake/OnEnable below; deactivating runs OnDisable and stops coroutines.</summary>
        public void SetActive(bool value)
        {
            if (_activeSelf == value || _destroyed)
                return;
            bool was = activeInHierarchy;
            _activeSelf = value;
            Engine.ActiveChanged(this, was);
        }

        public static GameObject Find(string name)
            => Engine.Hierarchy().FirstOrDefault(g => g.activeInHierarchy && g.name == name);

        #region Components

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// <summary>Adds the components the type requires first; Awake/OnEnable run now if the object is active.</summary>
        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
                return _transform;
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var required in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                    if (required != null && !required.IsAbstract && GetComponent(required) == null)
                        AddComponent(required);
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

        public Component GetComponentInChildren(Type type, bool includeInactive = false)
            => InChildren(type, includeInactive).FirstOrDefault();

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

        public string tag
        {
            get => _gameObject.tag;
            set => _gameObject.tag = value;
        }

        public override string name
        {
            get => _gameObject?.name;
            set => _gameObject.name = value;
        }

        public bool CompareTag(string otherTag) => _gameObject.CompareTag(otherTag);
        public T GetComponent<T>() => _gameObject.GetComponent<T>();
        public Component GetComponent(Type type) => _gameObject.GetComponent(type);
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

        public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, 0f);

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            var method = Engine.FindMethod(GetType(), methodName);
            if (method == null)
                Debug.LogError($"Trying to Invoke method: {GetType().Name}.{methodName} couldn't be called.");
            else
                Engine.Invokes.Add(new Engine.Invocation(this, method, Engine.ScaledTime + time, repeatRate));
        }

        public void CancelInvoke() => Engine.Invokes.RemoveAll(i => i.Owner == this);

        public void CancelInvoke(string methodName) => Engine.Invokes.RemoveAll(i => i.Owner == this && i.Method.Name == methodName);

        public bool IsInvoking() => Engine.Invokes.Any(i => i.Owner == this);

        public bool IsInvoking(string methodName) => Engine.Invokes.Any(i => i.Owner == this && i.Method.Name == methodName);
    }

    [Flags]
    public enum HideFlags
    {
        None = 0,
        HideInHierarchy = 1,
        DontSave = 52,
        HideAndDontSave = 61
    }

    public enum Space
    {
        World,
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

        public Vector3 localPosition
        {
            get => _localPosition;
            set => _localPosition = value;
        }

        public Quaternion localRotation
        {
            get => _localRotation;
            set => _localRotation = value;
        }

        public Vector3 localScale
        {
            get => _localScale;
            set => _localScale = value;
        }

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

        public Vector3 eulerAngles
        {
            get => rotation.eulerAngles;
            set => rotation = Quaternion.Euler(value);
        }

        public Vector3 localEulerAngles
        {
            get => _localRotation.eulerAngles;
            set => _localRotation = Quaternion.Euler(value);
        }

        public Vector3 forward
        {
            get => rotation * Vector3.forward;
            set => rotation = Quaternion.LookRotation(value);
        }

        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;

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

        public Vector3 TransformDirection(Vector3 direction) => rotation * direction;

        private static Vector3 Inverse(Vector3 s)
            => new Vector3(s.x == 0 ? 0 : 1 / s.x, s.y == 0 ? 0 : 1 / s.y, s.z == 0 ? 0 : 1 / s.z);

        #region Moving

        public void Translate(Vector3 translation, Space relativeTo = Space.Self)
            => position += relativeTo == Space.Self ? TransformDirection(translation) : translation;

        public void Translate(float x, float y, float z, Space relativeTo = Space.Self) => Translate(new Vector3(x, y, z), relativeTo);

        public void Rotate(Vector3 eulers, Space relativeTo = Space.Self) => Rotate(Quaternion.Euler(eulers), relativeTo);

        public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo = Space.Self)
            => Rotate(new Vector3(xAngle, yAngle, zAngle), relativeTo);

        public void Rotate(Vector3 axis, float angle, Space relativeTo = Space.Self)
            => Rotate(Quaternion.AngleAxis(angle, axis), relativeTo);

        private void Rotate(Quaternion q, Space relativeTo)
        {
            if (relativeTo == Space.Self)
                _localRotation = _localRotation * q;
            else
                rotation = q * rotation;
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            var q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }

        public void LookAt(Transform target) => LookAt(target.position, Vector3.up);
        public void LookAt(Transform target, Vector3 worldUp) => LookAt(target.position, worldUp);
        public void LookAt(Vector3 worldPosition) => LookAt(worldPosition, Vector3.up);

        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            var direction = worldPosition - position;
            if (direction.sqrMagnitude > 1e-10f)
                rotation = Quaternion.LookRotation(direction, worldUp);
        }

        #endregion

        #region Hierarchy

        public Transform parent
        {
            get => _parent;
            set => SetParent(value, true);
        }

        public Transform root => _parent == null ? this : _parent.root;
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

        public void SetParent(Transform p) => SetParent(p, true);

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

    /// <summary>A UI transform; anchoredPosition and sizeDelta are only kept.</summary>
    public partial class RectTransform : Transform
    {
        public Vector2 anchoredPosition { get; set; }
        public Vector2 sizeDelta { get; set; }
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

    public abstract partial class PropertyAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public partial class HeaderAttribute : PropertyAttribute
    {
        public readonly string header;
        public HeaderAttribute(string header) => this.header = header;
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public partial class SpaceAttribute : PropertyAttribute
    {
        public readonly float height;
        public SpaceAttribute() => height = 8f;
        public SpaceAttribute(float height) => this.height = height;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public partial class RangeAttribute : PropertyAttribute
    {
        public readonly float min, max;

        public RangeAttribute(float min, float max)
        {
            this.min = min;
            this.max = max;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public partial class TooltipAttribute : PropertyAttribute
    {
        public readonly string tooltip;
        public TooltipAttribute(string tooltip) => this.tooltip = tooltip;
    }

    /// <summary>AddComponent adds the named components first when they are missing.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public partial class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1, m_Type2;

        public RequireComponent(Type requiredComponent) => m_Type0 = requiredComponent;

        public RequireComponent(Type requiredComponent, Type requiredComponent2) : this(requiredComponent)
            => m_Type1 = requiredComponent2;

        public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3)
            : this(requiredComponent, requiredComponent2) => m_Type2 = requiredComponent3;
    }

    #endregion
}
