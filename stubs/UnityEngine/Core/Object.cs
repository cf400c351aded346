// Stand-in for UnityEngine.Object (the Unity engine is not rebuilt; see README).
namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }
        public static implicit operator bool(Object o) => o != null && !o.m_Destroyed;
        internal bool m_Destroyed;
        public override string ToString() => name;
    }
}
