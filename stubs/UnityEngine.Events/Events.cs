// Stand-in for the Unity engine (UnityEngine.Events): UnityEvent and its listener delegates.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>Listeners added in code run in the order added; Invoke runs over a copy of the list.</summary>
    [Serializable]
    public abstract class UnityEventBase
    {
        [NonSerialized] List<Delegate> calls = new List<Delegate>();

        List<Delegate> Calls => calls ??= new List<Delegate>();
        protected void AddCall(Delegate call) => Calls.Add(call);
        protected void RemoveCall(Delegate call) => Calls.Remove(call);
        protected Delegate[] CallsToRun() => Calls.ToArray();
        public void RemoveAllListeners() => Calls.Clear();
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => AddCall(call);
        public void RemoveListener(UnityAction call) => RemoveCall(call);
        public void Invoke()
        {
            foreach (UnityAction call in CallsToRun()) call();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => AddCall(call);
        public void RemoveListener(UnityAction<T0> call) => RemoveCall(call);
        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in CallsToRun()) call(arg0);
        }
    }
}
