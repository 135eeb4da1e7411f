// Stand-in for the Unity engine (UnityEngine): GameObject, a named, tagged, active or inactive holder of components in the scene tree.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool asset;       // a root that is a prefab asset (or a copy being built): not in the scene, no messages
        internal bool dying;       // destroyed with its children at the end of this frame
        internal bool keepOnLoad;  // DontDestroyOnLoad

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, EngineHost.CreatingPrefabs, false) { }
        /// Like Unity, a RectTransform among the types replaces the Transform.
        public GameObject(string name, params Type[] components) : this(name, EngineHost.CreatingPrefabs, components.Contains(typeof(RectTransform)))
        {
            foreach (Type t in components)
                if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
        }

        internal GameObject(string name, bool asset, bool rect)
        {
            this.name = name;
            this.asset = asset;
            transform = rect ? new RectTransform() : new Transform();
            Attach(transform);
            if (!asset) EngineHost.roots.Add(transform);
        }

        public Transform transform { get; }
        public GameObject gameObject => this;
        public string tag { get; set; } = "Untagged";

        public bool activeSelf { get => active; internal set => active = value; }
        /// Active itself and up its parents, ignoring whether it is in the scene (so prefab assets count).
        internal bool ActiveChain => active && (transform.parentT is null || transform.parentT.gameObject.ActiveChain);
        public bool activeInHierarchy => active && !dying && (transform.parentT is null ? !asset : transform.parentT.gameObject.activeInHierarchy);

        /// Awake and OnEnable, or OnDisable and the end of the coroutines, run down the hierarchy as it changes.
        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            EngineHost.RefreshTree(this);
        }

        public static GameObject Find(string name) => EngineHost.ActiveObjects().FirstOrDefault(g => g.name == name);

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T t) return t;
            return default;
        }

        public T GetComponentInChildren<T>()
        {
            T[] found = GetComponentsInChildren<T>();
            return found.Length > 0 ? found[0] : default;
        }

        /// Depth first, self included; only active objects unless includeInactive.
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            if (includeInactive || ActiveChain) Collect(this, includeInactive, list);
            return list.ToArray();
        }

        static void Collect<T>(GameObject go, bool includeInactive, List<T> into)
        {
            if (!includeInactive && !go.active) return;
            foreach (Component c in go.components)
                if (c is T t) into.Add(t);
            foreach (Transform child in go.transform.children) Collect(child.gameObject, includeInactive, into);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// On an active object the new component gets Awake and OnEnable before this returns.
        public Component AddComponent(Type componentType)
        {
            var c = (Component)Activator.CreateInstance(componentType, true);
            Attach(c);
            if (c is MonoBehaviour mb) EngineHost.Refresh(mb);
            return c;
        }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            if (c is Collider collider) Collider.all.Add(collider);
        }

        /// Calls the named method on every MonoBehaviour of this object, with the value if the method takes one.
        public void SendMessage(string methodName, object value = null)
        {
            if (activeInHierarchy) Send(methodName, value);
        }

        internal void Send(string methodName, object value)
        {
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour mb) EngineHost.Call(mb, methodName, value);
        }
    }
}
