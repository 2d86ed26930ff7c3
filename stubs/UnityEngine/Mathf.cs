// A stand-in for the Unity engine's Mathf, with only the members the library calls.

namespace UnityEngine
{
    public static class Mathf
    {
        public static int Max(int a, int b)
        {
            return System.Math.Max(a, b);
        }

        public static int CeilToInt(float f)
        {
            return (int) System.Math.Ceiling(f);
        }

        public static int FloorToInt(float f)
        {
            return (int) System.Math.Floor(f);
        }

        /// <summary>
        ///     Blends from a to b, with t held within 0..1
        /// </summary>
        public static float Lerp(float a, float b, float t)
        {
            return a + (b - a) * Clamp01(t);
        }

        /// <summary>
        ///     Wraps t into 0..length
        /// </summary>
        public static float Repeat(float t, float length)
        {
            return t - (float) System.Math.Floor(t / length) * length;
        }

        /// <summary>
        ///     Holds value within 0..1
        /// </summary>
        internal static float Clamp01(float value)
        {
            return value < 0 ? 0 : value > 1 ? 1 : value;
        }
    }
}
