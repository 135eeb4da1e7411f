// Stand-in for the Unity engine (UnityEngine): coroutines and what they yield (waits, async operations, resource requests).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    /// Yielded, it runs as a nested routine that waits a frame at a time while keepWaiting (as in Unity).
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    /// Scaled time.
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly double until;
        public WaitForSecondsRealtime(float time) { until = Time.real + time; }
        public override bool keepWaiting => Time.real < until;
    }

    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => !predicate();
    }

    /// Finishes at the start of the next frame, running its completion there.
    public class AsyncOperation : YieldInstruction
    {
        static readonly List<AsyncOperation> pending = new List<AsyncOperation>();
        readonly Action completion;
        readonly int dueFrame;

        internal AsyncOperation(Action completion = null)
        {
            this.completion = completion;
            dueFrame = Time.frameCount + 1;
            pending.Add(this);
        }

        public bool isDone { get; private set; }

        internal void Finish()
        {
            if (isDone) return;
            isDone = true;
            pending.Remove(this);
            try { completion?.Invoke(); }
            catch (Exception e) { EngineHost.LogException(e); }
        }

        internal static void FinishDue()
        {
            foreach (AsyncOperation op in pending.ToArray())
                if (op.dueFrame <= Time.frameCount) op.Finish();
        }
    }

    public sealed class ResourceRequest : AsyncOperation
    {
        readonly Object loaded;
        internal ResourceRequest(Object asset) { loaded = asset; }

        /// Reading it before the load is done finishes the load at once.
        public Object asset { get { Finish(); return loaded; } }
    }

    public sealed class Coroutine : YieldInstruction
    {
        static readonly List<Coroutine> running = new List<Coroutine>();
        internal readonly MonoBehaviour owner;
        readonly IEnumerator routine;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        object wait;          // the value last yielded
        double until;         // for WaitForSeconds, in scaled time
        int frame, tick;      // when it yielded
        internal bool done;   // finished or stopped
        bool finished;

        Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
            stack.Push(routine);
        }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(owner, routine);
            running.Add(co);
            co.Run();
            return co;
        }

        /// Stops the owner's coroutines, or only the one started from routine.
        internal static void Stop(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Coroutine co in running)
                if (ReferenceEquals(co.owner, owner) && (routine == null || co.routine == routine)) co.done = true;
        }

        /// Steps to the next yield; a yielded IEnumerator runs nested, a finished Coroutine is passed at once.
        void Run()
        {
            wait = null;
            while (!done)
            {
                IEnumerator top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { done = true; EngineHost.LogException(e); return; }
                if (done) return;
                if (!more)
                {
                    stack.Pop();
                    if (stack.Count == 0) Finish();
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested) { stack.Push(nested); continue; }
                if (y is Coroutine c && c.finished) continue;
                wait = y;
                frame = Time.frameCount;
                tick = EngineHost.tick;
                if (y is WaitForSeconds w) until = Time.now + w.seconds;
                return;
            }
        }

        /// Coroutines waiting for this one resume at once.
        void Finish()
        {
            done = finished = true;
            foreach (Coroutine co in running.ToArray())
                if (!co.done && co.wait == this) co.Run();
        }

        internal static void ResumeFixed() => Resume(c => c.wait is WaitForFixedUpdate && c.tick < EngineHost.tick);
        internal static void ResumeEndOfFrame() => Resume(c => c.wait is WaitForEndOfFrame && c.tick < EngineHost.tick);
        /// After Update: null and other values, WaitForSeconds and async operations; from a frame before this one.
        internal static void ResumeUpdate() => Resume(c => c.frame < Time.frameCount && (c.wait is WaitForSeconds ? Time.now >= c.until
            : c.wait is AsyncOperation op ? op.isDone : !(c.wait is YieldInstruction)));

        static void Resume(Func<Coroutine, bool> ready)
        {
            foreach (Coroutine co in running.ToArray())
                if (!co.done && ready(co)) co.Run();
            running.RemoveAll(co => co.done);
        }
    }
}
