// Stand-in for UnityEngine.Component and UnityEngine.Behaviour (the engine is not rebuilt).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_GameObject;
        internal bool m_Awoken;
        public GameObject gameObject => m_GameObject;
        public Transform transform => m_GameObject?.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        /// <summary>
        /// A component with no GameObject keeps its own name here; in Unity every component is
        /// attached to a GameObject and reports that object's name.
        /// </summary>
        internal override string GetName() => m_GameObject != null ? m_GameObject.name : base.GetName();
        internal override void SetName(string value) { if (m_GameObject != null) m_GameObject.name = value; else base.SetName(value); }

        internal virtual void EngineAwake() { }

        public bool CompareTag(string tag) => gameObject.CompareTag(tag);
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public Component GetComponent(Type type) => gameObject.GetComponent(type);
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive) => gameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();

        public void SendMessage(string methodName, object value) => gameObject.SendMessage(methodName, value);
    }

    public class Behaviour : Component
    {
        internal bool m_Enabled = true;
        internal bool m_EnabledState;
        public bool enabled
        {
            get => m_Enabled;
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (m_GameObject == null || m_Destroyed) return;
                if (value) Engine.Activate(this); else Engine.Deactivate(this, false);
            }
        }
        public bool isActiveAndEnabled => m_EnabledState && !m_Destroyed;

        internal virtual void EngineUpdate() { }
    }
}
