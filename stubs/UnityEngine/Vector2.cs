// A stand-in for the Unity engine's Vector2, with only the members the library calls.

namespace UnityEngine
{
    public struct Vector2
    {
        private readonly float x;
        private readonly float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static float Distance(Vector2 a, Vector2 b)
        {
            var dx = a.x - b.x;
            var dy = a.y - b.y;
            return (float) System.Math.Sqrt(dx * dx + dy * dy);
        }
    }
}
