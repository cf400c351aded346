// Stand-in for UnityEngine.Object.Instantiate's copying (the engine is not rebuilt): clones a GameObject tree with its components and fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();
        static readonly Dictionary<Type, bool> s_HoldsRefs = new Dictionary<Type, bool>();
        static readonly HashSet<Type> s_EngineBases = new HashSet<Type> { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform), typeof(RectTransform), typeof(GameObject), typeof(ScriptableObject) };

        internal static Object Instantiate(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null)
            {
                var copy = original.ShallowCopy();
                copy.name = original.name + "(Clone)";
                var map0 = new Dictionary<object, object>(ReferenceEqualityComparer.Instance) { [original] = copy };
                CopyFields(original, copy, map0);
                if (copy is ScriptableObject so) so.Init();
                return copy;
            }

            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component src, Component dst)>();
            Engine.BeginDefer();
            try
            {
                var root = CloneTree(srcGo.transform, map, pairs);
                root.gameObject.name = srcGo.name + "(Clone)";
                foreach (var (src, dst) in pairs) CopyFields(src, dst, map);
                if (parent != null) root.SetParent(parent, false);
                if (position.HasValue) { root.position = position.Value; root.rotation = rotation.Value; }
                else if (parent == null || worldSpace) { root.position = srcGo.transform.position; root.rotation = srcGo.transform.rotation; }
                foreach (var (src, dst) in pairs) if (!(dst is Transform)) Engine.OnComponentAdded(dst);
                return (Object)map[original];
            }
            finally { Engine.EndDefer(); }
        }

        static Transform CloneTree(Transform src, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            var sg = src.gameObject;
            var g = new GameObject(sg.name, src is RectTransform, true) { tag = sg.tag, layer = sg.layer, isStatic = sg.isStatic };
            g.m_ActiveSelf = sg.m_ActiveSelf;
            g.transform.CopyFrom(src);
            map[sg] = g;
            foreach (var c in sg.m_Components)
            {
                if (c.m_Destroyed) continue;
                Component d;
                if (c is Transform) d = g.transform;
                else
                {
                    d = (Component)Activator.CreateInstance(c.GetType(), true);
                    d.m_GameObject = g;
                    g.m_Components.Add(d);
                    if (c is Behaviour cb) ((Behaviour)d).m_Enabled = cb.m_Enabled;
                }
                map[c] = d;
                pairs.Add((c, d));
            }
            foreach (var child in src.m_Children)
            {
                if (child.m_Destroyed) continue;
                var ct = CloneTree(child, map, pairs);
                ct.m_Parent = g.transform;
                g.transform.m_Children.Add(ct);
            }
            return g.transform;
        }

        static FieldInfo[] Fields(Type t)
        {
            if (s_Fields.TryGetValue(t, out var f)) return f;
            var list = new List<FieldInfo>();
            for (var b = t; b != null && !s_EngineBases.Contains(b) && b != typeof(object); b = b.BaseType)
                foreach (var fi in b.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    list.Add(fi);
            return s_Fields[t] = list.ToArray();
        }

        static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            // Every instance field below the engine base classes is copied, private and
            // non-serialized ones included; Unity's Instantiate copies only serialized fields and
            // leaves the others as the new object's constructor set them.
            foreach (var f in Fields(src.GetType())) f.SetValue(dst, Remap(f.GetValue(src), map, 0));
        }

        static bool HoldsReferences(Type t)
        {
            if (s_HoldsRefs.TryGetValue(t, out var r)) return r;
            s_HoldsRefs[t] = false;
            foreach (var f in Fields(t)) if (f.FieldType != typeof(string) && (!f.FieldType.IsValueType || (!f.FieldType.IsPrimitive && !f.FieldType.IsEnum && HoldsReferences(f.FieldType)))) r = true;
            return s_HoldsRefs[t] = r;
        }

        static object Remap(object v, Dictionary<object, object> map, int depth)
        {
            if (v == null) return null;
            if (map.TryGetValue(v, out var m)) return m;
            var t = v.GetType();
            if (v is Object || t.IsPrimitive || t.IsEnum || v is string || v is Delegate || depth > 8) return v;
            if (t.IsValueType)
            {
                if (t.IsGenericType || !IsSerializable(t) || !HoldsReferences(t)) return v;
                object boxed = RuntimeHelpers.GetUninitializedObject(t);
                foreach (var f in Fields(t)) f.SetValue(boxed, Remap(f.GetValue(v), map, depth + 1));
                return boxed;
            }
            if (v is Array a)
            {
                if (a.Rank != 1) return a.Clone();
                var na = Array.CreateInstance(t.GetElementType(), a.Length);
                map[v] = na;
                for (int i = 0; i < a.Length; i++) na.SetValue(Remap(a.GetValue(i), map, depth + 1), i);
                return na;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(t);
                map[v] = nl;
                foreach (var e in (IList)v) nl.Add(Remap(e, map, depth + 1));
                return nl;
            }
            // Dictionaries and hash sets get a copy of their entries without remapping them; Unity
            // does not serialize these types, so its clones keep what their field initializers
            // create.
            if (t.IsGenericType && (t.GetGenericTypeDefinition() == typeof(Dictionary<,>) || t.GetGenericTypeDefinition() == typeof(HashSet<>)))
            {
                var ga = t.GetGenericArguments();
                var arg = ga.Length == 2 ? typeof(IDictionary<,>).MakeGenericType(ga) : typeof(IEnumerable<>).MakeGenericType(ga);
                var copy = t.GetConstructor(new[] { arg }).Invoke(new[] { v });
                map[v] = copy;
                return copy;
            }
            if (IsSerializable(t))
            {
                var copy = RuntimeHelpers.GetUninitializedObject(t);
                map[v] = copy;
                foreach (var f in Fields(t)) f.SetValue(copy, Remap(f.GetValue(v), map, depth + 1));
                return copy;
            }
            return v;
        }

        static bool IsSerializable(Type t) => (t.IsSerializable && (t.Namespace == null || !t.Namespace.StartsWith("System"))) || t.Assembly == typeof(Object).Assembly;
    }
}
