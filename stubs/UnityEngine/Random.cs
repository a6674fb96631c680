// Stand-in for UnityEngine.Random (Unity engine): a pseudo-random source (System.Random, a new seed each run).
namespace UnityEngine
{
    public static class Random
    {
        private static System.Random _random = new System.Random();

        public static float value => (float)_random.NextDouble();

        /// <summary>
        /// Max is never returned here because NextDouble stays below 1, whereas Unity's float Range
        /// may return max.
        /// </summary>
        public static float Range(float min, float max) => min + (float)_random.NextDouble() * (max - min);

        public static int Range(int min, int max) => max <= min ? min : _random.Next(min, max);

        public static Vector3 onUnitSphere => insideUnitSphere.normalized is var v && v.sqrMagnitude > 0f ? v : Vector3.up;

        public static Vector3 insideUnitSphere
        {
            get
            {
                while (true)
                {
                    var v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
                    if (v.sqrMagnitude <= 1f)
                    {
                        return v;
                    }
                }
            }
        }
    }
}
