/*
 * Holds an integer pixel position on a texture and measures the straight-line distance between two
 * positions.
 */
using UnityEngine;

namespace ChromaPaint
{
    public struct TextureCoordinate
    {
        public int x;
        public int y;

        public TextureCoordinate(int x, int y)
        {
            this.x = x;
            this.y = y;
        }

        /// <summary>
        /// The casts drop the fraction toward zero, so 3.7 becomes 3 and -1.5 becomes -1.
        /// </summary>
        public TextureCoordinate(float x, float y)
        {
            this.x = (int) x;
            this.y = (int) y;
        }

        public static float Distance(TextureCoordinate a, TextureCoordinate b)
        {
            return Vector2.Distance(new Vector2(a.x, a.y), new Vector2(b.x, b.y));
        }
    }
}
