using System;
using System.Collections;
using System.Reflection;
using UnityEngine;

/// <summary>
/// What a scene file gives the scripts: objects with their inspector fields set. Engine objects that a
/// field asks for (texts, images, animators, child objects...) are made as children, as a scene holds them.
/// </summary>
public static class Scene
{
    public static T Add<T>(GameObject parent, string name) where T : Component
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform, false);
        var c = go.AddComponent<T>();
        Fill(c, 0);
        return c;
    }

    public static T Panel<T>(PanelID id) where T : BasePanel
    {
        var p = Add<T>(null, typeof(T).Name);
        p.panelID = id;
        return p;
    }

    /// <summary>An inactive object holding the given components, used as a prefab that the scripts instantiate.</summary>
    public static GameObject Prefab(string name, params Type[] components)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        foreach (var t in components) Fill(go.AddComponent(t), 0);
        return go;
    }

    /// <summary>Sets the unset inspector fields of an object (and of its serializable parts).</summary>
    public static void Fill(object target, int depth)
    {
        if (target == null || depth > 3) return;
        var owner = (target as Component)?.gameObject;
        for (var t = target.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(object); t = t.BaseType)
        {
            foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (f.IsStatic || (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null)) continue;
                var ft = f.FieldType;
                object value = f.GetValue(target);
                if (value == null || (value is UnityEngine.Object o && !o))
                {
                    if (ft == typeof(GameObject)) value = Child(owner, f.Name);
                    else if (typeof(Component).IsAssignableFrom(ft) && ft.Assembly == typeof(Component).Assembly && !ft.IsAbstract)
                        value = ft == typeof(Transform) ? Child(owner, f.Name).transform : Child(owner, f.Name).AddComponent(ft);
                    else if (ft.IsClass && !ft.IsAbstract && ft.IsSerializable && !typeof(UnityEngine.Object).IsAssignableFrom(ft)
                        && ft != typeof(string) && !typeof(IEnumerable).IsAssignableFrom(ft) && ft.GetConstructor(Type.EmptyTypes) != null)
                        value = Activator.CreateInstance(ft);
                    else continue;
                    f.SetValue(target, value);
                }
                if (value.GetType().IsSerializable && !(value is UnityEngine.Object) && !(value is string) && !(value is IEnumerable) && value.GetType().IsClass)
                    Fill(value, depth + 1);
            }
        }
    }

    static GameObject Child(GameObject owner, string name)
    {
        var go = new GameObject(name);
        if (owner != null) go.transform.SetParent(owner.transform, false);
        return go;
    }
}
