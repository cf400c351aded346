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
        return Fill(Child(parent, name).AddComponent<T>());
    }

    static T Fill<T>(T c) { Fill(c, 0); return c; }

    public static T Panel<T>(PanelID id) where T : BasePanel
    {
        var p = Fill(new GameObject(typeof(T).Name, typeof(RectTransform)).AddComponent<T>());
        p.panelID = id;
        return p;
    }

    /// <summary>An inactive UI object holding the given components, used as a prefab that the scripts' pools instantiate and switch on.</summary>
    public static GameObject Prefab(string name, params Type[] components)
    {
        var go = new GameObject(name, typeof(RectTransform));
        go.SetActive(false);
        foreach (var t in components) Fill(go.AddComponent(t), 0);
        return go;
    }

    /// <summary>An asset prefab: an active object kept aside under an inactive holder that outlives the scenes, so its clones start active.</summary>
    public static GameObject Asset(string name)
    {
        var holder = new GameObject("Assets");
        holder.SetActive(false);
        UnityEngine.Object.DontDestroyOnLoad(holder);
        var go = new GameObject(name);
        go.transform.SetParent(holder.transform, false);
        return go;
    }

    /// <summary>Sets a private inspector field.</summary>
    public static void Set(object target, string name, object value)
    {
        for (var t = target.GetType(); t != null; t = t.BaseType)
            t.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)?.SetValue(target, value);
    }

    /// <summary>Sets the unset inspector fields of an object (and of its serializable parts); lists and arrays start empty, as serialized ones do.</summary>
    public static void Fill(object target, int depth, GameObject owner = null)
    {
        if (target == null || depth > 3) return;
        owner = (target as Component)?.gameObject ?? owner;
        for (var t = target.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(object); t = t.BaseType)
        {
            foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (f.IsStatic || (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null)) continue;
                var ft = f.FieldType;
                object value = f.GetValue(target);
                if (value is Array a)
                    for (int i = 0; i < a.Length; i++) a.SetValue(a.GetValue(i) ?? Part(ft.GetElementType(), owner, f.Name + i), i);
                if (value == null || (value is UnityEngine.Object o && !o))
                {
                    value = Part(ft, owner, f.Name) ?? (ft.IsArray ? Array.CreateInstance(ft.GetElementType(), 0)
                        : ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(System.Collections.Generic.List<>)
                        || ft.IsClass && !ft.IsAbstract && ft.IsSerializable && !typeof(UnityEngine.Object).IsAssignableFrom(ft)
                        && ft != typeof(string) && !typeof(IEnumerable).IsAssignableFrom(ft) && ft.GetConstructor(Type.EmptyTypes) != null
                        ? Activator.CreateInstance(ft) : null);
                    if (value == null) continue;
                    f.SetValue(target, value);
                }
                if (value.GetType().IsSerializable && !(value is UnityEngine.Object) && !(value is string) && !(value is IEnumerable) && value.GetType().IsClass)
                    Fill(value, depth + 1, owner);
            }
        }
    }

    /// <summary>An engine object the scene holds for a field: a child object or a component on one; null for other types.</summary>
    static object Part(Type type, GameObject owner, string name)
    {
        if (type == typeof(GameObject)) return Child(owner, name);
        if (type == typeof(Transform)) return Child(owner, name).transform;
        if (typeof(Component).IsAssignableFrom(type) && type.Assembly == typeof(Component).Assembly && !type.IsAbstract) return Child(owner, name).AddComponent(type);
        return null;
    }

    /// <summary>A child object; children of UI objects are UI objects too.</summary>
    static GameObject Child(GameObject owner, string name)
    {
        var go = owner != null && owner.transform is RectTransform ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        if (owner != null) go.transform.SetParent(owner.transform, false);
        return go;
    }
}
