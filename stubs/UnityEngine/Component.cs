// Stand-in for the Unity engine (UnityEngine): Component, Behaviour and MonoBehaviour (coroutines, Invoke).
using System;
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject?.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        internal bool enabledValue = true;

        /// Disabling stops Update (OnDisable runs), not the coroutines.
        public bool enabled
        {
            get => enabledValue;
            set
            {
                if (enabledValue == value) return;
                enabledValue = value;
                if (this is MonoBehaviour mb) EngineHost.Refresh(mb);
            }
        }

        public bool isActiveAndEnabled => enabledValue && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, live, started;  // Awake ran; OnEnable ran without OnDisable since; Start ran

        /// Runs the routine at once up to its first yield; refused on an inactive object.
        public Coroutine StartCoroutine(IEnumerator routine) => Coroutine.Start(this, routine);

        public void StopCoroutine(Coroutine routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (ReferenceEquals(routine.owner, this)) routine.done = true;
        }

        public void StopCoroutine(IEnumerator routine) => Coroutine.Stop(this, routine);

        /// Stops only coroutines started by name, and none are (every coroutine starts from an IEnumerator), as in Unity.
        public void StopCoroutine(string methodName) { }

        public void StopAllCoroutines() => Coroutine.Stop(this, null);

        /// Calls the named method after the given seconds of scaled time.
        public void Invoke(string methodName, float time) => EngineHost.invokes.Add((this, methodName, Time.now + time));
    }
}
