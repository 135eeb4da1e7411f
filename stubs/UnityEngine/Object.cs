// Stand-in for the Unity engine (UnityEngine): Object, the root of engine objects: names, Unity's null
// (a destroyed object equals null), Instantiate as a deep copy of the hierarchy, Destroy, DontDestroyOnLoad, FindObjectOfType.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        internal bool destroyed;

        /// <summary>
        /// Here the name of a destroyed object can still be read and set. Unity throws a
        /// MissingReferenceException for both.
        /// </summary>
        public virtual string name { get => objectName; set => objectName = value; }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
        /// <summary>
        /// Equals compares references only, so a destroyed object's Equals(null) is false here,
        /// while == still treats it as null. In Unity, Equals uses the same null-aware comparison
        /// as == and returns true.
        /// </summary>
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);
        public override string ToString() => name + " (" + GetType().FullName + ")";

        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Clone(original, null, true, null, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => Instantiate(original, parent, false);
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
            => (T)Cloner.Clone(original, parent, worldPositionStays, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
            => (T)Cloner.Clone(original, null, true, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
            => (T)Cloner.Clone(original, parent, true, position, rotation);

        /// Destroys the object at the end of the frame, or after t seconds of scaled time.
        public static void Destroy(Object obj, float t = 0f) { if (!(obj is null)) EngineHost.DestroyLater(obj, t); }

        /// <summary>
        /// Unity accepts only a root GameObject, or a component on one, and warns otherwise. This
        /// stub marks the root of whatever object it is given.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (!(go is null)) go.transform.root.gameObject.keepOnLoad = true;
        }

        /// Components of active scene objects, enabled or not, in hierarchy order.
        public static Object[] FindObjectsOfType(Type type)
            => EngineHost.ActiveObjects().SelectMany(g => g.components).Where(type.IsInstanceOfType).ToArray<Object>();
        public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
    }

    /// Instantiate's deep copy: the tree of objects, their components and the components' serialized fields
    /// (every field of engine components, public or [SerializeField] ones of the game's), with references
    /// into the copied tree pointed at the copies.
    static class Cloner
    {
        static readonly Assembly engine = typeof(Object).Assembly, system = typeof(object).Assembly;
        static readonly Type[] core = { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform), typeof(GameObject) };
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        internal static Object Clone(Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation)
        {
            // Unity can also instantiate objects that are neither GameObjects nor Components, such
            // as a ScriptableObject. Here any such original leaves source null and throws the "is
            // null" exception.
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyTree(source, map);
            copy.name = source.name + "(Clone)";
            foreach (var pair in map.ToArray())
                if (pair.Key is Component c) CopyFields(c, pair.Value, map);

            Transform from = source.transform, to = copy.transform;
            Vector3 worldPosition = position ?? from.position;
            Quaternion worldRotation = rotation ?? from.rotation;
            copy.asset = parent is null && EngineHost.CreatingPrefabs;
            if (!(parent is null)) { to.parentT = parent; parent.children.Add(to); }
            else if (!copy.asset) EngineHost.roots.Add(to);
            if (position.HasValue || parent is null || worldPositionStays) { to.position = worldPosition; to.rotation = worldRotation; }
            EngineHost.RefreshTree(copy);
            return original is GameObject ? copy : (Object)map[original];
        }

        /// Builds the copy as a detached asset, so that no message runs before its fields are set.
        static GameObject CopyTree(GameObject source, Dictionary<object, object> map)
        {
            var go = new GameObject(source.name, true, source.transform is RectTransform) { tag = source.tag };
            go.activeSelf = source.activeSelf;
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.CopyPose(source.transform);
            foreach (Component c in source.components)
                if (!(c is Transform)) go.Attach((Component)(map[c] = New(c.GetType())));
            foreach (Transform child in source.transform.children)
            {
                Transform t = CopyTree(child.gameObject, map).transform;
                t.parentT = go.transform;
                go.transform.children.Add(t);
            }
            return go;
        }

        static object New(Type type) => type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
            ? Activator.CreateInstance(type, true) : RuntimeHelpers.GetUninitializedObject(type);

        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            if (from is Behaviour b) ((Behaviour)to).enabledValue = b.enabledValue;
            foreach (FieldInfo f in Fields(from.GetType())) f.SetValue(to, CopyValue(f.GetValue(from), map));
        }

        static FieldInfo[] Fields(Type type)
        {
            if (fieldCache.TryGetValue(type, out FieldInfo[] cached)) return cached;
            var list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(object) && Array.IndexOf(core, t) < 0; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (t.Assembly == engine || IsSerialized(f)) list.Add(f);
            return fieldCache[type] = list.ToArray();
        }

        static bool IsSerialized(FieldInfo f) => !f.IsInitOnly && !f.IsNotSerialized && IsSerializable(f.FieldType)
            && (f.IsPublic || f.IsDefined(typeof(SerializeField)));

        static bool IsSerializable(Type t)
        {
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializable(t.GetGenericArguments()[0]);
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract) return false;
            return t.Assembly == engine || (t.IsSerializable && t.Assembly != system);
        }

        static object CopyValue(object value, Dictionary<object, object> map)
        {
            switch (value)
            {
                case null: return null;
                case string _: return value;
                case Object o: return map.TryGetValue(o, out object m) ? m : o;
                case Delegate d: return RemapDelegate(d, map);
                case Array a:
                    Array array = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) array.SetValue(CopyValue(a.GetValue(i), map), i);
                    return array;
            }
            Type type = value.GetType();
            if (type.IsValueType) return value;
            if (value is IList list && type.IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(type);
                foreach (object item in list) copy.Add(CopyValue(item, map));
                return copy;
            }
            if (value is IDictionary dictionary)
            {
                var copy = (IDictionary)Activator.CreateInstance(type);
                foreach (DictionaryEntry e in dictionary) copy[CopyValue(e.Key, map)] = CopyValue(e.Value, map);
                return copy;
            }
            if (type.Assembly == system) return value;
            object plain = New(type);
            CopyFields(value, plain, map);
            return plain;
        }

        /// A listener on an object of the copied tree calls the copy of that object.
        static Delegate RemapDelegate(Delegate d, Dictionary<object, object> map)
        {
            Delegate result = null;
            foreach (Delegate part in d.GetInvocationList())
                result = Delegate.Combine(result, part.Target != null && map.TryGetValue(part.Target, out object target)
                    ? Delegate.CreateDelegate(part.GetType(), target, part.Method) : part);
            return result;
        }
    }
}
