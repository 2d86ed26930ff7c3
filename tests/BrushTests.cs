/*
 * Runs Brush through begin, update and end calls on one-row textures and checks the resulting
 * pixels by exact colour equality. Most tests build a white row and attach a one-pixel brush,
 * whose default colour paints red. Each test then changes one setting: spacing, precision, fill
 * image, drag mode, tool mode or wrap mode. Row is also used by the extension tests.
 */
using ChromaPaint;
using UnityEngine;
using Xunit;

namespace ChromaPaint.Tests
{
    public class BrushTests
    {
        /// <summary>
        /// The background every stroke is checked against, so a stamped pixel shows as red and an
        /// untouched one stays white.
        /// </summary>
        private static readonly Color White = new Color(1, 1, 1, 1);

        /// <summary>
        ///     A texture of one row, every pixel the given colour
        /// </summary>
        internal static Texture2D Row(int width, Color color)
        {
            // Height 1, so every test paints and reads along y = 0; SetPixel holds channels within
            // 0..1, so in-range colours are stored as given.
            var texture = new Texture2D(width, 1);
            for (var x = 0; x < width; x++)
                texture.SetPixel(x, 0, color);
            return texture;
        }

        /// <summary>
        ///     A brush of one pixel with a fully opaque cookie, so every stamp covers one pixel at full strength
        /// </summary>
        private static Brush OnePixelBrush(Texture2D target)
        {
            return new Brush(target) { Cookie = Row(1, White), Size = 1 };
        }

        /// <summary>
        /// In Brush mode the begin stamps at xStart and the single update draws on to xEnd. The end
        /// closes the session so that later calls start fresh.
        /// </summary>
        private static void Stroke(Brush brush, Brush.ToolMode mode, int xStart, int xEnd)
        {
            brush.BeginPaintSession(mode, new TextureCoordinate(xStart, 0));
            brush.UpdatePaintSession(new TextureCoordinate(xEnd, 0));
            brush.EndPaintSession();
        }

        /// <summary>
        /// Checks only the first expected.Length pixels of row 0, and the colours must match
        /// exactly, with no tolerance.
        /// </summary>
        private static void AssertRow(Texture2D texture, params Color[] expected)
        {
            for (var x = 0; x < expected.Length; x++)
                Assert.Equal(expected[x], texture.GetPixel(x, 0));
        }

        [Fact]
        public void BrushStrokeStampsEverySpacingWhenPreciseAndOnlyTheEndWhenQuick()
        {
            var precise = Row(5, White);
            var brush = OnePixelBrush(precise);
            // Spacing 2 from x = 0 to 4 gives stamps at 0, 2 and 4, which leaves 1 and 3 white.
            brush.Spacing = 2;
            Stroke(brush, Brush.ToolMode.Brush, 0, 4);
            AssertRow(precise, Color.red, White, Color.red, White, Color.red);

            var quick = Row(5, White);
            brush = OnePixelBrush(quick);
            // Quick precision stamps only the begin and end points, so x = 1 to 3 stay white.
            brush.PrecisionLevel = Brush.PrecisionMode.Quick;
            Stroke(brush, Brush.ToolMode.Brush, 0, 4);
            AssertRow(quick, Color.red, White, White, White, Color.red);
        }

        [Fact]
        public void BrushTintsByTheFillImagePaintsPlainColourWithoutOneAndLockAlphaKeepsAlpha()
        {
            var halfOpaque = new Color(1, 1, 1, 0.5f);
            var texture = Row(2, halfOpaque);
            var brush = OnePixelBrush(texture);
            // The fill multiplies the brush red channel by channel: (1, 0, 0) times (0.5, 1, 1)
            // gives (0.5, 0, 0), and LockAlpha keeps the pixel's 0.5 alpha.
            brush.FillImage = Row(1, new Color(0.5f, 1, 1, 1));
            brush.LockAlpha = true;

            brush.BeginPaintSession(Brush.ToolMode.Brush, new TextureCoordinate(0, 0));
            brush.EndPaintSession();
            brush.FillImage = null;
            brush.LockAlpha = false;
            // With the fill and the lock cleared, the second pixel takes plain opaque red.
            brush.BeginPaintSession(Brush.ToolMode.Brush, new TextureCoordinate(1, 0));

            AssertRow(texture, new Color(0.5f, 0, 0, 0.5f), Color.red);

            // The colour takes its share of the alpha the pixel ends with, and a brush of no strength leaves a
            // clear pixel as it is.
            texture = Row(2, new Color(0, 0, 0, 0.25f));
            texture.SetPixel(1, 0, Color.clear);
            brush = OnePixelBrush(texture);
            brush.Color = new Color(1, 0, 0, 0.5f);
            brush.BeginPaintSession(Brush.ToolMode.Brush, new TextureCoordinate(0, 0));
            brush.EndPaintSession();
            brush.Color = Color.clear;
            brush.FillImage = Row(1, White);
            brush.BeginPaintSession(Brush.ToolMode.Brush, new TextureCoordinate(1, 0));

            // Alpha matches 0.25 + 0.5 × (1 − 0.25) = 0.625, and red matches the brush share 0.5 /
            // 0.625 = 0.8.
            AssertRow(texture, new Color(0.8f, 0, 0, 0.625f), Color.clear);
        }

        [Fact]
        public void DragModeStreaksFromTheLastPointOnBegin()
        {
            var texture = Row(5, White);
            var brush = OnePixelBrush(texture);
            brush.DragMode = true;

            // The first stroke streaks from (0,0), which the streak leaves out.
            brush.BeginPaintSession(Brush.ToolMode.Brush, new TextureCoordinate(2, 0));
            brush.EndPaintSession();
            AssertRow(texture, White, Color.red, Color.red, White, White);

            // This begin streaks from the previous point, x = 2, to x = 4, which fills 3 and 4.
            brush.BeginPaintSession(Brush.ToolMode.Brush, new TextureCoordinate(4, 0));
            AssertRow(texture, White, Color.red, Color.red, Color.red, Color.red);
        }

        [Fact]
        public void EraseLowersAlphaByTheColourAlpha()
        {
            var texture = Row(2, Color.red);
            var brush = OnePixelBrush(texture);
            brush.Color = new Color(0, 0, 0, 0.5f);

            // The colour's 0.5 alpha is taken from pixel 1's alpha of 1, leaving 0.5. Pixel 0 lies
            // outside the stamp and stays opaque red.
            brush.BeginPaintSession(Brush.ToolMode.Erase, new TextureCoordinate(1, 0));

            AssertRow(texture, Color.red, new Color(1, 0, 0, 0.5f));
        }

        [Fact]
        public void BucketFillsTheWholeTextureAtFullAlpha()
        {
            var texture = Row(3, Color.clear);
            var brush = OnePixelBrush(texture);
            brush.Color = new Color(0, 0, 1, 0.3f);

            // The colour's 0.3 alpha is not used: every pixel becomes opaque blue.
            brush.BeginPaintSession(Brush.ToolMode.Bucket, new TextureCoordinate(0, 0));

            var blue = new Color(0, 0, 1, 1);
            AssertRow(texture, blue, blue, blue);
        }

        [Fact]
        public void CloneCopiesPixelsFromTheOffset()
        {
            var texture = Row(3, White);
            texture.SetPixel(2, 0, Color.green);
            var brush = OnePixelBrush(texture);
            brush.CloneOffset = new TextureCoordinate(2, 0);

            // Painting at x = 0 with offset (2, 0) copies the pixel at x = 2, so pixel 0 turns
            // green and the source is left as it was.
            brush.BeginPaintSession(Brush.ToolMode.Clone, new TextureCoordinate(0, 0));

            AssertRow(texture, Color.green, White, Color.green);
        }

        [Fact]
        public void SmearDoesNothingOnBeginAndDragsPixelsAlongTheStroke()
        {
            var texture = Row(5, White);
            texture.SetPixel(2, 0, Color.red);
            var brush = OnePixelBrush(texture);

            // Smear's begin leaves the row as it is; the update then carries the red from x = 2 to
            // x = 4, while x = 3 stays white.
            brush.BeginPaintSession(Brush.ToolMode.Smear, new TextureCoordinate(2, 0));
            AssertRow(texture, White, White, Color.red, White, White);

            brush.UpdatePaintSession(new TextureCoordinate(4, 0));
            AssertRow(texture, White, White, Color.red, White, Color.red);
        }

        [Fact]
        public void SizeAndSpacingBelowOneAreTakenAsOne()
        {
            var texture = Row(5, White);
            var brush = OnePixelBrush(texture);
            // Both values are treated as 1, so the stroke from 0 to 3 stamps every pixel it
            // passes.
            brush.Size = 0;
            brush.Spacing = 0;

            Stroke(brush, Brush.ToolMode.Brush, 0, 3);

            AssertRow(texture, Color.red, Color.red, Color.red, Color.red, White);
        }

        [Fact]
        public void UpdatesOutsideASessionAreDroppedAndASecondBeginIsIgnored()
        {
            var texture = Row(5, White);
            var brush = OnePixelBrush(texture);

            // Dropped, because no session is open yet.
            brush.UpdatePaintSession(new TextureCoordinate(2, 0));
            brush.BeginPaintSession(Brush.ToolMode.Brush, new TextureCoordinate(0, 0));
            // Ignored while the first session is open; otherwise the bucket would turn the whole
            // row red.
            brush.BeginPaintSession(Brush.ToolMode.Bucket, new TextureCoordinate(0, 0));
            brush.EndPaintSession();
            // Dropped because the session has ended, so x = 4 stays white.
            brush.UpdatePaintSession(new TextureCoordinate(4, 0));

            AssertRow(texture, Color.red, White, White, White, White);
        }

        [Theory]
        [InlineData(TextureWrapMode.Clamp, false)]
        [InlineData(TextureWrapMode.Repeat, true)]
        public void StampsSkipPixelsOffTheTextureUnderClampAndWrapOtherwise(TextureWrapMode mode, bool wraps)
        {
            var texture = Row(4, White);
            texture.wrapMode = mode;
            var brush = OnePixelBrush(texture);
            // A three-pixel stamp at x = 0 reaches x = −1 through 1. Clamp skips x = −1, while
            // Repeat wraps it to x = 3.
            brush.Size = 3;

            brush.BeginPaintSession(Brush.ToolMode.Brush, new TextureCoordinate(0, 0));

            AssertRow(texture, Color.red, Color.red, White, wraps ? Color.red : White);
        }
    }
}
