// Stand-in for UnityEngine.Random (the engine is not rebuilt): a seeded generator, reset by EngineHost.Reset so runs repeat.
namespace UnityEngine
{
    public static class Random
    {
        /// <summary>
        /// This is System.Random seeded with 0, not Unity's generator with its varying start seed,
        /// so seeded sequences differ from Unity's.
        /// </summary>
        static System.Random s_Rng = new System.Random(0);
        public static void InitState(int seed) { s_Rng = new System.Random(seed); }

        public static int Range(int minInclusive, int maxExclusive) => maxExclusive == minInclusive ? minInclusive : maxExclusive > minInclusive ? s_Rng.Next(minInclusive, maxExclusive) : s_Rng.Next(maxExclusive + 1, minInclusive + 1);
        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (float)s_Rng.NextDouble() * (maxInclusive - minInclusive);
        public static float value => (float)s_Rng.NextDouble();
        public static Vector3 onUnitSphere
        {
            get { float z = Range(-1f, 1f), a = Range(0f, 2f * Mathf.PI), r = Mathf.Sqrt(1f - z * z); return new Vector3(r * Mathf.Cos(a), r * Mathf.Sin(a), z); }
        }
        public static Vector3 insideUnitSphere => onUnitSphere * Mathf.Pow(value, 1f / 3f);
    }
}
