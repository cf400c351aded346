// Stand-in for the Unity player loop (the engine is not rebuilt): object registry, lifecycle messages, destruction, frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal sealed class Lifecycle
    {
        static readonly Dictionary<Type, Lifecycle> s_Cache = new Dictionary<Type, Lifecycle>();
        static readonly Dictionary<(Type, string, Type), MethodInfo> s_Messages = new Dictionary<(Type, string, Type), MethodInfo>();
        public MethodInfo Awake, OnEnable, Start, Update, FixedUpdate, LateUpdate, OnDisable, OnDestroy, OnApplicationQuit, OnApplicationPause, OnApplicationFocus;
        public bool Ticks, EngineTicks;

        internal static Lifecycle Of(Type t)
        {
            if (s_Cache.TryGetValue(t, out var l)) return l;
            l = new Lifecycle
            {
                Awake = Find(t, "Awake"), OnEnable = Find(t, "OnEnable"), Start = Find(t, "Start"), Update = Find(t, "Update"),
                FixedUpdate = Find(t, "FixedUpdate"), LateUpdate = Find(t, "LateUpdate"), OnDisable = Find(t, "OnDisable"), OnDestroy = Find(t, "OnDestroy"),
                OnApplicationQuit = Find(t, "OnApplicationQuit"), OnApplicationPause = Find(t, "OnApplicationPause", typeof(bool)), OnApplicationFocus = Find(t, "OnApplicationFocus", typeof(bool)),
            };
            l.Ticks = typeof(MonoBehaviour).IsAssignableFrom(t) && (l.Start != null || l.Update != null || l.FixedUpdate != null || l.LateUpdate != null);
            l.EngineTicks = typeof(Behaviour).IsAssignableFrom(t) && t.GetMethod("EngineUpdate", BindingFlags.Instance | BindingFlags.NonPublic).DeclaringType != typeof(Behaviour);
            s_Cache[t] = l;
            return l;
        }

        static MethodInfo Find(Type t, string name, params Type[] args)
        {
            for (; t != null && t != typeof(Object); t = t.BaseType)
            {
                var m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, args, null);
                if (m != null) return m;
            }
            return null;
        }

        internal static MethodInfo FindMessage(Type t, string name, object value)
        {
            var key = (t, name, value?.GetType());
            if (s_Messages.TryGetValue(key, out var found)) return found;
            MethodInfo zero = null, one = null;
            for (var b = t; b != null && b != typeof(Object); b = b.BaseType)
                foreach (var m in b.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    var ps = m.GetParameters();
                    if (ps.Length == 0) zero ??= m;
                    else if (ps.Length == 1 && one == null && (value == null ? !ps[0].ParameterType.IsValueType || Nullable.GetUnderlyingType(ps[0].ParameterType) != null : ps[0].ParameterType.IsInstanceOfType(value))) one = m;
                }
            var best = value == null ? zero ?? one : one ?? zero;
            s_Messages[key] = best;
            return best;
        }
    }

    internal static class Engine
    {
        static List<GameObject> s_Objects = new List<GameObject>();
        static List<Behaviour> s_Ticking = new List<Behaviour>();
        static List<Behaviour> s_EngineTicking = new List<Behaviour>();
        static List<ScriptableObject> s_Assets = new List<ScriptableObject>();
        static int s_Defer;
        static List<Component> s_Pending = new List<Component>();
        static List<(Object obj, float at)> s_DestroyQueue = new List<(Object, float)>();
        internal static bool InFixed;

        internal static void Reset()
        {
            // As at quit: scripts get OnDisable/OnDestroy, so static subscriptions end with the run.
            DestroyScene(g => true);
            foreach (var g in s_Objects) { g.m_Destroyed = true; foreach (var c in g.m_Components) c.m_Destroyed = true; }
            foreach (var a in s_Assets) a.m_Destroyed = true;
            s_Objects = new List<GameObject>(); s_Ticking = new List<Behaviour>(); s_EngineTicking = new List<Behaviour>();
            s_Assets = new List<ScriptableObject>(); s_Pending = new List<Component>(); s_DestroyQueue = new List<(Object, float)>();
            s_Defer = 0; InFixed = false;
            Coroutines.Reset(); Invoker.Reset();
        }

        internal static void Register(GameObject go) => s_Objects.Add(go);
        internal static void Register(ScriptableObject so) => s_Assets.Add(so);
        internal static IEnumerable<GameObject> AllObjects()
        {
            for (int i = 0; i < s_Objects.Count; i++) if (!s_Objects[i].m_Destroyed) yield return s_Objects[i];
        }
        internal static IEnumerable<Object> FindObjects(Type type, bool includeInactive)
        {
            if (typeof(ScriptableObject).IsAssignableFrom(type))
                return s_Assets.Where(a => !a.m_Destroyed && type.IsInstanceOfType(a)).Cast<Object>().ToList();
            var list = new List<Object>();
            foreach (var g in AllObjects())
            {
                if (!includeInactive && !g.activeInHierarchy) continue;
                if (type == typeof(GameObject)) { list.Add(g); continue; }
                foreach (var c in g.m_Components) if (!c.m_Destroyed && type.IsInstanceOfType(c)) list.Add(c);
            }
            return list;
        }

        // ----- calling scripts -----
        internal static void ReportException(Exception ex)
        {
            while (ex is TargetInvocationException && ex.InnerException != null) ex = ex.InnerException;
            EngineHost.Exceptions.Add(ex);
            Debug.LogException(ex);
        }
        internal static object Call(Object target, MethodInfo m, object[] args)
        {
            if (m == null) return null;
            try { return m.Invoke(target, args); }
            catch (Exception ex) { ReportException(ex); return null; }
        }

        // ----- activation -----
        internal static void BeginDefer() => s_Defer++;
        internal static void EndDefer()
        {
            if (--s_Defer > 0) return;
            var pending = s_Pending; s_Pending = new List<Component>();
            foreach (var c in pending) Activate(c);
        }

        internal static void OnComponentAdded(Component c)
        {
            try { c.EngineAwake(); } catch (Exception ex) { ReportException(ex); }
            if (s_Defer > 0) s_Pending.Add(c); else Activate(c);
        }

        internal static void Activate(Component c)
        {
            if (c.m_Destroyed || c.m_GameObject == null || !c.m_GameObject.activeInHierarchy) return;
            if (s_Defer > 0) { s_Pending.Add(c); return; }
            var l = Lifecycle.Of(c.GetType());
            if (!c.m_Awoken)
            {
                c.m_Awoken = true;
                if (c is Behaviour b0)
                {
                    if (l.Ticks) s_Ticking.Add(b0);
                    if (l.EngineTicks) s_EngineTicking.Add(b0);
                }
                Call(c, l.Awake, null);
                if (c.m_Destroyed || !c.m_GameObject.activeInHierarchy) return;
            }
            if (c is Behaviour b && b.m_Enabled && !b.m_EnabledState)
            {
                b.m_EnabledState = true;
                Call(c, l.OnEnable, null);
            }
        }

        internal static void Deactivate(Component c, bool objectInactive)
        {
            if (c is Behaviour b && b.m_EnabledState)
            {
                b.m_EnabledState = false;
                Call(c, Lifecycle.Of(c.GetType()).OnDisable, null);
            }
            if (objectInactive && c is MonoBehaviour mb) Coroutines.Stop(mb, _ => true);
        }

        internal static void HierarchyActiveChanged(GameObject go, bool active)
        {
            var list = new List<Transform> { go.transform };
            foreach (var ch in go.transform.m_Children) list.AddRange(ch.SelfAndDescendants(false));
            foreach (var t in list)
            {
                var g = t.m_GameObject;
                if (g.m_Destroyed || g.activeInHierarchy != active) continue;
                foreach (var c in g.m_Components.ToArray())
                    if (active) Activate(c); else Deactivate(c, true);
            }
        }

        // ----- destruction -----
        internal static void ScheduleDestroy(Object obj, float t) => s_DestroyQueue.Add((obj, t <= 0f ? float.NegativeInfinity : Time.time + t));

        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            switch (obj)
            {
                case GameObject go:
                    var all = go.transform.SelfAndDescendants().ToList();
                    foreach (var t in all) foreach (var c in t.m_GameObject.m_Components.ToArray()) Deactivate(c, true);
                    foreach (var t in all)
                        foreach (var c in t.m_GameObject.m_Components.ToArray())
                            if (c.m_Awoken && !c.m_Destroyed) Call(c, Lifecycle.Of(c.GetType()).OnDestroy, null);
                    var p = go.transform.m_Parent;
                    p?.m_Children.Remove(go.transform);
                    foreach (var t in all) { t.m_GameObject.m_Destroyed = true; foreach (var c in t.m_GameObject.m_Components) c.m_Destroyed = true; }
                    break;
                case Component comp:
                    Deactivate(comp, true);
                    if (comp.m_Awoken) Call(comp, Lifecycle.Of(comp.GetType()).OnDestroy, null);
                    comp.m_Destroyed = true;
                    comp.m_GameObject?.m_Components.Remove(comp);
                    break;
                case ScriptableObject so:
                    var l = Lifecycle.Of(so.GetType());
                    Call(so, l.OnDisable, null); Call(so, l.OnDestroy, null);
                    so.m_Destroyed = true;
                    break;
                default:
                    obj.m_Destroyed = true;
                    break;
            }
        }

        static void ProcessDestroyQueue()
        {
            for (int guard = 0; guard < 100; guard++)
            {
                var due = s_DestroyQueue.Where(d => d.at <= Time.time).ToList();
                if (due.Count == 0) return;
                s_DestroyQueue.RemoveAll(d => d.at <= Time.time);
                foreach (var d in due) if (d.obj) DestroyNow(d.obj);
            }
        }

        internal static void DestroyScene(Func<GameObject, bool> which)
        {
            foreach (var g in AllObjects().Where(g => g.transform.m_Parent == null && which(g)).ToList()) if (g) DestroyNow(g);
        }

        // ----- frame -----
        static void Tick(Func<Lifecycle, MethodInfo> pick, bool requireStarted)
        {
            int n = s_Ticking.Count;
            for (int i = 0; i < n; i++)
            {
                var b = s_Ticking[i];
                if (!b.m_EnabledState || b.m_Destroyed) continue;
                var mb = (MonoBehaviour)b;
                if (requireStarted && !mb.m_Started) continue;
                var m = pick(Lifecycle.Of(b.GetType()));
                if (m != null) Call(b, m, null);
            }
        }

        static void StartPass()
        {
            for (int i = 0; i < s_Ticking.Count; i++)
            {
                var mb = (MonoBehaviour)s_Ticking[i];
                if (mb.m_Started || !mb.m_EnabledState || mb.m_Destroyed) continue;
                mb.m_Started = true;
                var r = Call(mb, Lifecycle.Of(mb.GetType()).Start, null);
                if (r is IEnumerator e && mb && mb.gameObject.activeInHierarchy) Coroutines.Start(mb, e, "Start");
            }
        }

        internal static void Frame()
        {
            try
            {
                Time.Advance();
                EngineHost.RaiseFrameStart();
                float fdt = Time.fixedDeltaTime;
                int steps = 0;
                // At most eight fixed steps run per frame, and once eight have run the fixed clock
                // jumps to the frame time, so the rest of the backlog is dropped; Unity instead
                // limits catch-up through Time.maximumDeltaTime.
                while (fdt > 0f && Time.s_FixedTime + fdt <= Time.s_Time + 1e-5f && steps++ < 8)
                {
                    Time.s_FixedTime += fdt;
                    InFixed = true;
                    EngineHost.RaiseFixedStep();
                    Tick(l => l.FixedUpdate, true);
                    Coroutines.Run(1);
                    InFixed = false;
                }
                if (steps >= 8) Time.s_FixedTime = Time.s_Time;
                // Start runs here only after the fixed steps, and FixedUpdate skips scripts that
                // have not started, so a newly added script gets no FixedUpdate until the next
                // frame; in Unity's documented order, Start comes before the first FixedUpdate.
                StartPass();
                int n = s_EngineTicking.Count;
                for (int i = 0; i < n; i++)
                {
                    var b = s_EngineTicking[i];
                    if (!b.m_EnabledState || b.m_Destroyed) continue;
                    try { b.EngineUpdate(); } catch (Exception ex) { ReportException(ex); }
                }
                Tick(l => l.Update, true);
                Invoker.Run();
                Coroutines.Run(0);
                Tick(l => l.LateUpdate, true);
                Coroutines.Run(2);
                ProcessDestroyQueue();
                SceneManagement.SceneManager.ProcessPending();
                ProcessDestroyQueue();
                EngineHost.RaiseFrameEnd();
                Compact();
            }
            finally { InFixed = false; }
        }

        static void Compact()
        {
            if (s_Ticking.Any(b => b.m_Destroyed)) s_Ticking.RemoveAll(b => b.m_Destroyed);
            if (s_EngineTicking.Any(b => b.m_Destroyed)) s_EngineTicking.RemoveAll(b => b.m_Destroyed);
            if (Time.frameCount % 30 == 0) { s_Objects.RemoveAll(g => g.m_Destroyed); s_Assets.RemoveAll(a => a.m_Destroyed); }
        }

        internal static void Broadcast(Func<Lifecycle, MethodInfo> pick, object[] args)
        {
            foreach (var g in AllObjects().ToList())
                foreach (var c in g.m_Components.ToArray())
                    if (c is MonoBehaviour && c.m_Awoken && !c.m_Destroyed) { var m = pick(Lifecycle.Of(c.GetType())); if (m != null) Call(c, m, args); }
        }
    }
}
