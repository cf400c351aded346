// Stand-in for UnityEngine.Events.UnityEvent and UnityAction (the engine is not rebuilt): listeners are really invoked.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    [System.Serializable]
    public abstract class UnityEventBase<TAction> where TAction : System.Delegate
    {
        protected readonly List<TAction> m_Listeners = new List<TAction>();
        public void AddListener(TAction call) { if (call != null) m_Listeners.Add(call); }
        public void RemoveAllListeners() => m_Listeners.Clear();
        protected TAction[] Calls() => m_Listeners.ToArray();
    }

    [System.Serializable]
    public class UnityEvent : UnityEventBase<UnityAction>
    {
        /// <summary>
        /// Only listeners added through AddListener run, whereas Unity also invokes persistent
        /// listeners set in the Inspector.
        /// </summary>
        public void Invoke() { foreach (var c in Calls()) c(); }
    }

    [System.Serializable]
    public class UnityEvent<T0> : UnityEventBase<UnityAction<T0>>
    {
        public void Invoke(T0 arg0) { foreach (var c in Calls()) c(arg0); }
    }
}
