// Stand-in for the game engine: what its serializer does for scenes and prefabs (filling serialized fields, cloning trees).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Fills a component's still-null serialized fields right before Awake (as a scene would hold
    /// them), and clones a GameObject tree for Instantiate with references inside it remapped.
    /// </summary>
    internal static partial class Serialization
    {
        private const BindingFlags Declared = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        private static readonly Dictionary<Type, FieldInfo[]> SerializedCache = new Dictionary<Type, FieldInfo[]>();
        private static readonly Dictionary<Type, FieldInfo[]> CopiedCache = new Dictionary<Type, FieldInfo[]>();

        private static bool IsEngineType(Type type) => type.Assembly == typeof(Object).Assembly;

        private static bool IsList(Type type) => type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>);

        /// <summary>A [Serializable] class of the game's own that the serializer creates and copies.</summary>
        private static bool IsPlainSerializable(Type type)
            => type.IsClass && !type.IsAbstract && type.IsDefined(typeof(SerializableAttribute), false)
               && !typeof(Object).IsAssignableFrom(type) && !typeof(Delegate).IsAssignableFrom(type)
               && type.Assembly != typeof(object).Assembly && !IsEngineType(type);

        /// <summary>A new plain object: by its parameterless constructor, else uninitialized (as the engine's serializer does).</summary>
        private static object NewPlain(Type type)
            => type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(type, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);

        /// <summary>Public or [SerializeField] instance fields of the game's own types (not the engine's bases).</summary>
        private static FieldInfo[] SerializedFields(Type type)
        {
            if (!SerializedCache.TryGetValue(type, out var fields))
            {
                var list = new List<FieldInfo>();
                for (var t = type; t != null && !IsEngineType(t) && t != typeof(object); t = t.BaseType)
                    list.AddRange(t.GetFields(Declared).Where(f => !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false)
                        && (f.IsPublic || f.IsDefined(typeof(SerializeField), false))
                        && !typeof(Delegate).IsAssignableFrom(f.FieldType)));
                SerializedCache[type] = fields = list.ToArray();
            }
            return fields;
        }

        /// <summary>The fields Instantiate copies: the game's serialized ones and the engine's own state.</summary>
        private static FieldInfo[] CopiedFields(Type type)
        {
            if (!CopiedCache.TryGetValue(type, out var fields))
            {
                var list = SerializedFields(type).ToList();
                for (var t = type; t != null && t != typeof(Object); t = t.BaseType)
                    if (IsEngineType(t))
                        list.AddRange(t.GetFields(Declared).Where(f => !f.IsDefined(typeof(NonSerializedAttribute), false)));
                CopiedCache[type] = fields = list.ToArray();
            }
            return fields;
        }

        #region Filling

        internal static void Fill(Component owner) => Fill(owner, owner.gameObject, 0);

        private static void Fill(object target, GameObject owner, int depth)
        {
            foreach (var field in SerializedFields(target.GetType()))
                if (field.GetValue(target) == null)
                {
                    var value = DefaultValue(field, owner, depth);
                    if (value != null)
                        field.SetValue(target, value);
                }
        }

        /// <summary>
        /// A component of the field's type in the object or its parents, else a new child named
        /// after the field holding one; empty strings, arrays and lists; new plain serializable objects.
        /// </summary>
        private static object DefaultValue(FieldInfo field, GameObject owner, int depth)
        {
            var type = field.FieldType;
            if (type == typeof(string))
                return "";
            if (type.IsArray)
                return Array.CreateInstance(type.GetElementType(), 0);
            if (IsList(type))
                return Activator.CreateInstance(type);
            if (type == typeof(GameObject))
                return NewChild(owner, field.Name);
            if (typeof(Component).IsAssignableFrom(type))
                return type.IsAbstract ? null : owner.GetComponentInParent(type, true) ?? NewChild(owner, field.Name).AddComponent(type);
            if (!IsPlainSerializable(type) || depth > 8)
                return null;
            var plain = NewPlain(type);
            Fill(plain, owner, depth + 1);
            return plain;
        }

        private static GameObject NewChild(GameObject owner, string fieldName)
        {
            var child = new GameObject(fieldName.TrimStart('_'));
            child.transform.SetParent(owner.transform, false);
            return child;
        }

        #endregion

        #region Cloning

        /// <summary>
        /// Clones the tree under source; returns the map from each original object, component and
        /// plain object to its copy. The clone comes alive (Awake/OnEnable) where it is put.
        /// </summary>
        internal static Dictionary<object, object> CloneTree(GameObject source, Transform parent)
        {
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var root = CopyTree(source, map, false);
            root.name = source.name + "(Clone)";
            foreach (var pair in map.Where(p => p.Key is Component).ToList())
                CopyFields(pair.Key, pair.Value, map);
            if (parent != null)
                PutUnder(root, parent);
            root._activeSelf = source._activeSelf;
            if (root.activeInHierarchy)
                Engine.Activate(root);
            return map;
        }

        private static GameObject CopyTree(GameObject source, Dictionary<object, object> map, bool activeSelf)
        {
            var copy = new GameObject(source.name, activeSelf) { tag = source.tag };
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (var component in source._components.Where(c => !(c is Transform) && !c._destroyed))
            {
                var clone = (Component)Activator.CreateInstance(component.GetType(), true);
                copy.Attach(clone);
                map[component] = clone;
            }
            foreach (var child in source.transform._children)
                PutUnder(CopyTree(child.gameObject, map, child.gameObject._activeSelf), copy.transform);
            return copy;
        }

        /// <summary>Moves a new root object under parent, keeping its local placement, without messages.</summary>
        private static void PutUnder(GameObject go, Transform parent)
        {
            Engine.Roots.Remove(go);
            go.transform._parent = parent;
            parent._children.Add(go.transform);
        }

        private static void CopyFields(object source, object target, Dictionary<object, object> map)
        {
            foreach (var field in CopiedFields(source.GetType()))
                if (TryCopy(field.GetValue(source), map, out var value))
                    field.SetValue(target, value);
        }

        /// <summary>
        /// Engine objects map to their clones (or stay shared outside the tree); values and strings
        /// are kept; arrays, lists, events and plain serializable objects are copied. Anything else
        /// is not serialized, so the clone keeps its own initial value.
        /// </summary>
        private static bool TryCopy(object value, Dictionary<object, object> map, out object copy)
        {
            copy = value;
            if (value == null || value is string || value.GetType().IsValueType)
                return true;
            if (map.TryGetValue(value, out copy))
                return true;
            copy = value;
            if (value is Object)
                return true;
            if (value is Events.UnityEventBase unityEvent)
            {
                copy = unityEvent.Copy(map);
                return true;
            }
            var type = value.GetType();
            if (value is Array array)
            {
                var newArray = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                    newArray.SetValue(TryCopy(array.GetValue(i), map, out var item) ? item : array.GetValue(i), i);
                copy = newArray;
            }
            else if (IsList(type))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (var element in (IList)value)
                    list.Add(TryCopy(element, map, out var item) ? item : element);
                copy = list;
            }
            else if (IsPlainSerializable(type))
            {
                copy = NewPlain(type);
                map[value] = copy;
                CopyFields(value, copy, map);
            }
            else
                return false;
            return true;
        }

        /// <summary>A delegate whose target is in the cloned tree now calls the clone.</summary>
        internal static Delegate Remap(Delegate d, Dictionary<object, object> map)
            => Delegate.Combine(d.GetInvocationList()
                .Select(x => x.Target is Object o && map.TryGetValue(o, out var to) ? Delegate.CreateDelegate(x.GetType(), to, x.Method) : x)
                .ToArray());

        #endregion
    }
}
