/*
 * Defines four attribute classes derived from Unity's PropertyAttribute, so they can be placed on
 * serialized fields; three store one value given at construction (a name, a minimum or a method
 * name).
 */
using UnityEngine;

namespace UnityEngine.PostProcessing
{
    public sealed class GetSetAttribute : PropertyAttribute
    {
        public readonly string name;
        /// <summary>
        /// This is the only writable field in these attributes, and it starts as false.
        /// </summary>
        public bool dirty = false;

        public GetSetAttribute(string name)
        {
            this.name = name;
        }
    }

    public sealed class MinAttribute : PropertyAttribute
    {
        public readonly float min;

        public MinAttribute(float min)
        {
            this.min = min;
        }
    }

    public sealed class TrackballAttribute : PropertyAttribute
    {
        public readonly string method;

        public TrackballAttribute(string method)
        {
            this.method = method;
        }
    }

    /// <summary>
    /// This attribute carries no data, so its presence on a field is the whole signal.
    /// </summary>
    public sealed class TrackballGroupAttribute : PropertyAttribute
    {}
}
