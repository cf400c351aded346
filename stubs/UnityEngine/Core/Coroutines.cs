// Stand-in for UnityEngine's coroutines, yield instructions, AsyncOperation and Invoke (the engine is not rebuilt).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        float m_Until = -1f;
        public float waitTime { get; set; }
        public WaitForSecondsRealtime(float time) { waitTime = time; }
        public override bool keepWaiting
        {
            get
            {
                if (m_Until < 0f) m_Until = Time.realtimeSinceStartup + waitTime;
                bool wait = Time.realtimeSinceStartup < m_Until;
                if (!wait) m_Until = -1f;
                return wait;
            }
        }
        public override void Reset() { m_Until = -1f; }
    }
    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> m_Predicate;
        public WaitUntil(Func<bool> predicate) { m_Predicate = predicate; }
        public override bool keepWaiting => !m_Predicate();
    }

    public class AsyncOperation : YieldInstruction
    {
        internal bool m_Done;
        internal float m_Progress;
        public virtual bool isDone => m_Done;
        public virtual float progress => m_Done ? 1f : m_Progress;
        public bool allowSceneActivation { get; set; } = true;
        internal void Complete()
        {
            if (m_Done) return;
            m_Done = true; m_Progress = 1f;
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Root;
        internal string m_MethodName;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal object m_Wait;
        internal float m_ResumeAt;
        internal int m_YieldFrame;
        internal bool m_Done;
        internal Coroutine() { }
    }

    internal static class Coroutines
    {
        static List<Coroutine> s_Running = new List<Coroutine>();

        internal static void Reset() => s_Running = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            var c = new Coroutine { m_Owner = owner, m_Root = routine, m_MethodName = methodName };
            c.m_Stack.Push(routine);
            s_Running.Add(c);
            Step(c);
            return c;
        }

        internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (var c in s_Running) if (c.m_Owner == (object)owner && !c.m_Done && match(c)) c.m_Done = true;
        }

        static void Step(Coroutine c)
        {
            while (!c.m_Done)
            {
                var e = c.m_Stack.Peek();
                bool more;
                try { more = e.MoveNext(); }
                catch (Exception ex) { Engine.ReportException(ex); c.m_Done = true; return; }
                if (c.m_Done) return;
                if (!more)
                {
                    c.m_Stack.Pop();
                    if (c.m_Stack.Count == 0) { c.m_Done = true; return; }
                    continue;
                }
                var y = e.Current;
                if (y is IEnumerator nested && !(y is Coroutine)) { c.m_Stack.Push(nested); continue; }
                c.m_Wait = y;
                c.m_YieldFrame = Time.frameCount;
                if (y is WaitForSeconds w) c.m_ResumeAt = Time.time + w.m_Seconds;
                return;
            }
        }

        // phase: 0 after Update, 1 after FixedUpdate, 2 end of frame
        internal static void Run(int phase)
        {
            int n = s_Running.Count;
            for (int i = 0; i < n; i++)
            {
                var c = s_Running[i];
                if (c.m_Done) continue;
                if (c.m_Owner.m_Destroyed) { c.m_Done = true; continue; }
                if (Ready(c, phase)) Step(c);
            }
            if (phase == 2) s_Running.RemoveAll(c => c.m_Done);
        }

        static bool Ready(Coroutine c, int phase)
        {
            switch (c.m_Wait)
            {
                case WaitForEndOfFrame _: return phase == 2;
                case WaitForFixedUpdate _: return phase == 1;
                case Coroutine other: return phase == 0 && other.m_Done;
                case AsyncOperation op: return phase == 0 && op.isDone;
                case WaitForSeconds _: return phase == 0 && Time.time >= c.m_ResumeAt && Time.frameCount > c.m_YieldFrame;
                default: return phase == 0 && Time.frameCount > c.m_YieldFrame;
            }
        }
    }

    internal static class Invoker
    {
        sealed class Entry { public MonoBehaviour Owner; public string Name; public float Due; public float Rate; public bool Cancelled; }
        static List<Entry> s_Entries = new List<Entry>();

        internal static void Reset() => s_Entries = new List<Entry>();

        internal static void Add(MonoBehaviour owner, string name, float time, float rate)
        {
            s_Entries.Add(new Entry { Owner = owner, Name = name, Due = Time.time + Math.Max(0f, time), Rate = rate });
        }
        internal static void Cancel(MonoBehaviour owner, string name)
        {
            foreach (var e in s_Entries) if (e.Owner == (object)owner && (name == null || e.Name == name)) e.Cancelled = true;
        }
        internal static bool IsInvoking(MonoBehaviour owner, string name)
        {
            foreach (var e in s_Entries) if (!e.Cancelled && e.Owner == (object)owner && (name == null || e.Name == name)) return true;
            return false;
        }
        internal static void Run()
        {
            int n = s_Entries.Count;
            for (int i = 0; i < n; i++)
            {
                var e = s_Entries[i];
                if (e.Cancelled) continue;
                if (e.Owner.m_Destroyed) { e.Cancelled = true; continue; }
                if (e.Due > Time.time) continue;
                if (e.Rate > 0f) { e.Due += e.Rate; if (e.Due <= Time.time) e.Due = Time.time + e.Rate; }
                else if (e.Rate == 0f) e.Due = Time.time + Time.deltaTime;
                else e.Cancelled = true;
                var m = Lifecycle.FindMessage(e.Owner.GetType(), e.Name, null);
                if (m == null || m.GetParameters().Length != 0)
                {
                    Debug.LogError("Trying to Invoke method: " + e.Owner.GetType().Name + "." + e.Name + " couldn't be called.");
                    continue;
                }
                Engine.Call(e.Owner, m, null);
            }
            s_Entries.RemoveAll(e => e.Cancelled);
        }
    }
}
