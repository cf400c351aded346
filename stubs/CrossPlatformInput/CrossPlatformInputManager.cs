// Stand-in for UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager: keeps virtual axes set by on-screen controls; other axes come from Input.
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        static readonly Dictionary<string, VirtualAxis> axes = new Dictionary<string, VirtualAxis>();

        public class VirtualAxis
        {
            public string name { get; private set; }
            float value;
            public VirtualAxis(string name) { this.name = name; }
            public void Update(float value) { this.value = value; }
            public float GetValue => value;
        }

        public static void RegisterVirtualAxis(VirtualAxis axis) => axes[axis.name] = axis;

        // An axis set before anyone registered it becomes a virtual axis.
        public static void SetAxis(string name, float value)
        {
            if (!axes.TryGetValue(name, out var axis)) RegisterVirtualAxis(axis = new VirtualAxis(name));
            axis.Update(value);
        }

        // A virtual axis answers while its control holds it off zero; otherwise the axis comes from Input.
        public static float GetAxis(string name) => axes.TryGetValue(name, out var axis) && axis.GetValue != 0 ? axis.GetValue : Input.GetAxis(name);
    }
}
