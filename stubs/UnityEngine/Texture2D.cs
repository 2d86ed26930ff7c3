// A stand-in for the Unity engine's Texture2D: the pixels live in an array, row by row from y = 0,
// and there is no graphics card to send them to.

namespace UnityEngine
{
    public class Texture2D : Object
    {
        private Color[] pixels;

        public Texture2D(int width, int height)
        {
            Resize(width, height);
        }

        public int width { get; private set; }

        public int height { get; private set; }

        public TextureWrapMode wrapMode { get; set; }

        public Color GetPixel(int x, int y)
        {
            return pixels[Index(x, y)];
        }

        /// <summary>
        ///     Keeps each channel within 0..1, as a texture of 8-bit channels does
        /// </summary>
        public void SetPixel(int x, int y, Color color)
        {
            for (var k = 0; k < 4; k++)
                color[k] = Mathf.Clamp01(color[k]);

            pixels[Index(x, y)] = color;
        }

        public Color[] GetPixels()
        {
            return (Color[]) pixels.Clone();
        }

        public void SetPixels(Color[] colors)
        {
            pixels = (Color[]) colors.Clone();
        }

        /// <summary>
        ///     Changes the size; the old pixels are not kept
        /// </summary>
        public void Resize(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        /// <summary>
        ///     The engine sends the pixels to the graphics card here; there is none in this stand-in.
        /// </summary>
        public void Apply()
        {
        }

        protected override Object Copy()
        {
            var copy = (Texture2D) base.Copy();
            copy.pixels = GetPixels();
            return copy;
        }

        /// <summary>
        ///     Off-texture coordinates take the nearest edge pixel under Clamp, and wrap round otherwise
        /// </summary>
        private int Index(int x, int y)
        {
            if (wrapMode == TextureWrapMode.Clamp)
                return System.Math.Clamp(y, 0, height - 1) * width + System.Math.Clamp(x, 0, width - 1);

            return (int) Mathf.Repeat(y, height) * width + (int) Mathf.Repeat(x, width);
        }
    }
}
