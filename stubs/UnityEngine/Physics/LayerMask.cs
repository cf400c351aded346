// Stand-in for UnityEngine.LayerMask (the engine is not rebuilt).

namespace UnityEngine
{
    [System.Serializable]
    public struct LayerMask
    {
        private int m_Mask;
        public int value { get => m_Mask; set => m_Mask = value; }

        public static implicit operator int(LayerMask mask) => mask.m_Mask;
        public static implicit operator LayerMask(int mask) => new LayerMask { m_Mask = mask };
    }
}
