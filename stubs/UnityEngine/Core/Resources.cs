// Stand-in for UnityEngine.Resources (the engine is not rebuilt): returns only what the host registered with EngineHost.RegisterResource.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class ResourceRequest : AsyncOperation
    {
        internal Object m_Asset;
        public Object asset => m_Asset;
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> s_Assets = new Dictionary<string, Object>();

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
        public static Object Load(string path, Type systemTypeInstance) =>
            s_Assets.TryGetValue(path, out var o) && o && systemTypeInstance.IsInstanceOfType(o) ? o : null;
        public static ResourceRequest LoadAsync(string path) => LoadAsync(path, typeof(Object));
        public static ResourceRequest LoadAsync<T>(string path) where T : Object => LoadAsync(path, typeof(T));
        public static ResourceRequest LoadAsync(string path, Type type) { var r = new ResourceRequest { m_Asset = Load(path, type) }; r.Complete(); return r; }
        public static Object[] LoadAll(string path) => LoadAll(path, typeof(Object));
        public static Object[] LoadAll(string path, Type systemTypeInstance) => All(path, systemTypeInstance).ToArray();
        public static T[] LoadAll<T>(string path) where T : Object => All(path, typeof(T)).Cast<T>().ToArray();
        static IEnumerable<Object> All(string path, Type type)
        {
            string prefix = path.TrimEnd('/');
            return s_Assets.Where(kv => (prefix.Length == 0 || kv.Key == prefix || kv.Key.StartsWith(prefix + "/")) && kv.Value && type.IsInstanceOfType(kv.Value)).Select(kv => kv.Value);
        }
        public static T GetBuiltinResource<T>(string path) where T : Object => Load<T>(path);
        public static void UnloadAsset(Object assetToUnload) { }
        public static AsyncOperation UnloadUnusedAssets() { var op = new AsyncOperation(); op.Complete(); return op; }
    }
}
