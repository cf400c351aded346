// Stand-in for UnityEngine.Component and Behaviour.
namespace UnityEngine
{
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject?.transform;
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }
}
