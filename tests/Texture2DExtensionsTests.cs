/*
 * Checks the Texture2D extension methods on textures whose pixels encode their own position, then
 * reads where those colours land after each operation. The geometry tests compare sizes and
 * colours exactly. The colour adjustment tests compare channels to four decimal places. One-pixel
 * textures are borrowed from BrushTests.Row.
 */
using ChromaPaint;
using UnityEngine;
using Xunit;

namespace ChromaPaint.Tests
{
    public class Texture2DExtensionsTests
    {
        /// <summary>
        ///     The colour that marks the pixel at (x, y) of a coded texture
        /// </summary>
        private static Color Code(int x, int y)
        {
            // Red is x × 0.1 and green is y × 0.1, so Code(1, 2) is (0.1, 0.2, 0, 1); the small
            // coordinates used keep each code distinct and within 0..1.
            return new Color(x * 0.1f, y * 0.1f, 0, 1);
        }

        private static Texture2D Coded(int width, int height)
        {
            var texture = new Texture2D(width, height);
            for (var x = 0; x < width; x++)
            for (var y = 0; y < height; y++)
                texture.SetPixel(x, y, Code(x, y));
            return texture;
        }

        private static void AssertSize(Texture2D texture, int width, int height)
        {
            Assert.Equal((width, height), (texture.width, texture.height));
        }

        private static void AssertColor(Color expected, Color actual)
        {
            // Four decimal places absorb the float rounding in adjusted channels, which an exact
            // comparison could fail on.
            for (var k = 0; k < 4; k++)
                Assert.Equal(expected[k], actual[k], 4);
        }

        [Fact]
        public void FlipHorizontalReversesYAndFlipVerticalReversesX()
        {
            var texture = Coded(2, 3);
            // Mirrors rows: in a 2 × 3 texture, (1, 0) receives the code of (1, 2), and the middle
            // row y = 1 keeps its own.
            texture.FlipHorizontal();
            Assert.Equal(Code(1, 2), texture.GetPixel(1, 0));
            Assert.Equal(Code(0, 1), texture.GetPixel(0, 1));

            texture = Coded(2, 3);
            // Mirrors columns, so (0, 0) receives the code of (1, 0).
            texture.FlipVertical();
            Assert.Equal(Code(1, 0), texture.GetPixel(0, 0));
            Assert.Equal(Code(0, 2), texture.GetPixel(1, 2));
        }

        [Fact]
        public void RotateTurnsAQuarterAndSwapsWidthAndHeight()
        {
            var texture = Coded(2, 3);

            // The new pixel (x, y) holds the old (y, oldHeight − 1 − x): (0, 0) holds old (0, 2),
            // and (2, 1) holds old (1, 0).
            texture.Rotate();

            AssertSize(texture, 3, 2);
            Assert.Equal(Code(0, 2), texture.GetPixel(0, 0));
            Assert.Equal(Code(1, 0), texture.GetPixel(2, 1));
        }

        [Fact]
        public void ChangeCanvasSizeCropsAndExtendsWithClearPixels()
        {
            var texture = Coded(2, 2);

            // Pixels keep their coordinates: row 1 is cropped, and the new column x = 2 is clear.
            texture.ChangeCanvasSize(3, 1);

            AssertSize(texture, 3, 1);
            Assert.Equal(Code(1, 0), texture.GetPixel(1, 0));
            Assert.Equal(Color.clear, texture.GetPixel(2, 0));
        }

        [Fact]
        public void ChangeImageSizeScalesToTheNearestPixel()
        {
            var texture = Coded(2, 2);

            // Each new pixel takes old (x / 2, y / 2) rounded down: (1, 1) comes from (0, 0), (2,
            // 1) from (1, 0) and (3, 2) from (1, 1).
            texture.ChangeImageSize(4, 4);

            AssertSize(texture, 4, 4);
            Assert.Equal(Code(0, 0), texture.GetPixel(1, 1));
            Assert.Equal(Code(1, 0), texture.GetPixel(2, 1));
            Assert.Equal(Code(1, 1), texture.GetPixel(3, 2));
        }

        [Fact]
        public void TrimCropsToThePixelsOverTheThresholdOrKeepsTheFullSizeWhenNoneIs()
        {
            var texture = new Texture2D(6, 5) { wrapMode = TextureWrapMode.Clamp };
            texture.SetPixel(1, 1, Color.red);
            texture.SetPixel(3, 2, Color.green);

            // Only the red at (1, 1) and the green at (3, 2) exceed the threshold, so the box from
            // (1, 1) to (3, 2) becomes 3 × 2 with red at the origin.
            texture.Trim(0.5f);

            AssertSize(texture, 3, 2);
            Assert.Equal(Color.red, texture.GetPixel(0, 0));
            Assert.Equal(Color.green, texture.GetPixel(2, 1));

            texture = new Texture2D(6, 5);
            // Nothing exceeds the threshold, so the size stays 6 × 5.
            texture.Trim(0.5f);
            AssertSize(texture, 6, 5);
        }

        [Fact]
        public void OffsetTextureShiftsAndWrapsRound()
        {
            var texture = Coded(3, 2);

            // Pixels move one step right and up, and the last column and row wrap to the start:
            // (0, 0) receives (2, 1), and (1, 1) receives (0, 0).
            texture.OffsetTexture(1, 1);

            Assert.Equal(Code(2, 1), texture.GetPixel(0, 0));
            Assert.Equal(Code(0, 0), texture.GetPixel(1, 1));
        }

        [Fact]
        public void ColourChangesBrightenInvertDesaturateAndChangeContrast()
        {
            var texture = BrushTests.Row(1, new Color(0.2f, 0.5f, 0.9f, 0.4f));
            // Adds 0.2 to red, green and blue; 0.9 + 0.2 is held at 1 and alpha stays 0.4.
            texture.Brighten(0.2f);
            AssertColor(new Color(0.4f, 0.7f, 1, 0.4f), texture.GetPixel(0, 0));

            texture = BrushTests.Row(1, new Color(0.25f, 0.5f, 1, 0.4f));
            // Each colour channel becomes 1 minus itself, and alpha is unchanged.
            texture.InvertColors();
            AssertColor(new Color(0.75f, 0.5f, 0, 0.4f), texture.GetPixel(0, 0));

            texture = BrushTests.Row(1, new Color(1, 0, 0, 0.5f));
            // Pure red turns grey at its weighted luminance, 0.299 × 1.
            texture.Desaturate();
            AssertColor(new Color(0.299f, 0.299f, 0.299f, 0.5f), texture.GetPixel(0, 0));

            texture = BrushTests.Row(1, new Color(0.2f, 0.4f, 0.8f, 0.5f));
            // At −0.5 the expected channels are half the input, and alpha is unchanged.
            texture.ChangeContrast(-0.5f);
            AssertColor(new Color(0.1f, 0.2f, 0.4f, 0.5f), texture.GetPixel(0, 0));
        }

        [Fact]
        public void ResetResizesAndFillsWithOneColour()
        {
            var texture = Coded(1, 1);

            texture.Reset(2, 3, Color.red);

            AssertSize(texture, 2, 3);
            Assert.Equal(Color.red, texture.GetPixel(0, 0));
            Assert.Equal(Color.red, texture.GetPixel(1, 2));
        }

        [Fact]
        public void MakeTexturePixelsIdenticalTakesTheSourceSizeAndPixels()
        {
            var texture = Coded(1, 1);

            // The 1 × 1 target takes the source's 2 × 3 size and matches its pixels at each
            // position.
            texture.MakeTexturePixelsIdentical(Coded(2, 3));

            AssertSize(texture, 2, 3);
            Assert.Equal(Code(1, 2), texture.GetPixel(1, 2));
            Assert.Equal(Code(1, 0), texture.GetPixel(1, 0));
        }
    }
}
