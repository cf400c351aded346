// Stand-in for UnityEngine.ScriptableObject (the engine is not rebuilt).
using System;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.name = "";
            so.Init();
            return so;
        }
        internal void Init()
        {
            Engine.Register(this);
            var l = Lifecycle.Of(GetType());
            Engine.Call(this, l.Awake, null);
            Engine.Call(this, l.OnEnable, null);
        }
    }
}
