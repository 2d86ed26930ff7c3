// A stand-in for the Unity engine's Color, with only the members the library calls.

namespace UnityEngine
{
    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color red => new Color(1, 0, 0, 1);

        public static Color green => new Color(0, 1, 0, 1);

        public static Color clear => new Color(0, 0, 0, 0);

        /// <summary>
        ///     The weighted luminance of the colour
        /// </summary>
        public float grayscale => 0.299f * r + 0.587f * g + 0.114f * b;

        /// <summary>
        ///     The channels r, g, b and a at 0, 1, 2 and 3
        /// </summary>
        public float this[int index]
        {
            get => index switch
            {
                0 => r,
                1 => g,
                2 => b,
                3 => a,
                _ => throw new System.IndexOutOfRangeException()
            };
            set
            {
                switch (index)
                {
                    case 0: r = value; break;
                    case 1: g = value; break;
                    case 2: b = value; break;
                    case 3: a = value; break;
                    default: throw new System.IndexOutOfRangeException();
                }
            }
        }

        public static Color operator +(Color left, Color right)
        {
            return new Color(left.r + right.r, left.g + right.g, left.b + right.b, left.a + right.a);
        }

        public static Color operator *(Color color, float amount)
        {
            return new Color(color.r * amount, color.g * amount, color.b * amount, color.a * amount);
        }

        /// <summary>
        ///     Blends each channel from a to b, with t held within 0..1
        /// </summary>
        public static Color Lerp(Color a, Color b, float t)
        {
            return new Color(Mathf.Lerp(a.r, b.r, t), Mathf.Lerp(a.g, b.g, t), Mathf.Lerp(a.b, b.b, t),
                Mathf.Lerp(a.a, b.a, t));
        }
    }
}
