// Stand-in for the Unity engine (UnityEngine.Random): ranges over one generator, seeded afresh by EngineHost.Reset.
namespace UnityEngine
{
    public sealed class Random
    {
        private static System.Random generator = new System.Random();

        /// <summary>min inclusive, max exclusive (min when max &lt;= min).</summary>
        public static int Range(int min, int max) { return max <= min ? min : generator.Next(min, max); }

        /// <summary>Both ends inclusive.</summary>
        public static float Range(float min, float max) { return min + (float)generator.NextDouble() * (max - min); }

        /// <summary>EngineHost.Reset: the same sequence in every fresh world, so runs repeat.</summary>
        internal static void Reseed() { generator = new System.Random(1); }
    }
}
