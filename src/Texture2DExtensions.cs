using UnityEngine;

namespace ChromaPaint
{
    /// <summary>
    ///     A collection of texture manipulations that we find useful
    /// </summary>
    public static class Texture2DExtensions
    {
        /// <summary>
        ///     Horizontally flips the image
        /// </summary>
        public static void FlipHorizontal(this Texture2D target)
        {
            //Flip horizontal is a simple matter of swapping y axes
            var source = Object.Instantiate(target);

            for (var i = 0; i < target.width; i++)
            {
                for (var j = 0; j < target.height; j++)
                {
                    // Swap pixels from opposite sides of texture
                    var tempCol = source.GetPixel(i, target.height - j - 1);

                    target.SetPixel(i, j, tempCol);
                }
            }

            target.Apply();

            // The temporary copy is a Unity object, so it is destroyed explicitly here.
            Object.DestroyImmediate(source);
        }

        public static void FlipVertical(this Texture2D target)
        {
            var source = Object.Instantiate(target);

            for (var i = 0; i < target.width; i++)
            {
                for (var j = 0; j < target.height; j++)
                {
                    // Swap pixels from opposite sides of texture
                    var tempCol = source.GetPixel(target.width - i - 1, j);
                    target.SetPixel(i, j, tempCol);
                }
            }

            target.Apply();
            Object.DestroyImmediate(source);
        }

        public static void Rotate(this Texture2D target)
        {
            //Stores the original
            var origin = Object.Instantiate(target);

            // Width and height swap before filling. Each new pixel (i,j) reads old (j, h-1-i),
            // which turns the image a quarter turn.
            target.Resize(target.height, target.width);

            //traverse original pixels and flip them to be rotated
            for (var i = 0; i < target.width; i++)
            for (var j = 0; j < target.height; j++)
                target.SetPixel(i, j, origin.GetPixel(j, origin.height - i - 1));

            target.Apply();
            Object.DestroyImmediate(origin);
        }

        /// <summary>
        ///     Crops or stretches the canvas about the real  corner of the image
        /// </summary>
        /// <param name="target"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        public static void ChangeCanvasSize(this Texture2D target, int width, int height)
        {
            //Stores the original for traversal
            var origin = Object.Instantiate(target);

            // Resize drops the old pixel data, so the copy taken first is the only source for the
            // loop.
            target.Resize(width, height);

            for (var i = 0; i < target.width; i++)
            for (var j = 0; j < target.height; j++)
            {
                //Assume it's blank
                var outPix = Color.clear;

                //If we are with the bounds of the source, take the real one
                if (i < origin.width && j < origin.height)
                    outPix = origin.GetPixel(i, j);

                target.SetPixel(i, j, outPix);
            }

            target.Apply();
            Object.DestroyImmediate(origin);
        }

        /// <summary>
        ///     Resizes the image and location with uniform scale to match existing pixels
        /// </summary>
        /// <param name="target"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        public static void ChangeImageSize(this Texture2D target, int width, int height)
        {
            //Stores the original for traversal
            var origin = Object.Instantiate(target);

            //Resize the image based on new size
            target.Resize(width, height);

            //traverse the old image by scale the pixel mapping
            for (var i = 0; i < target.width; i++)
            for (var j = 0; j < target.height; j++)
                target.SetPixel(i, j,
                    origin.GetPixel((int) (i / (float) target.width * origin.width),
                        (int) (j / (float) target.height * origin.height)));

            target.Apply();
            Object.DestroyImmediate(origin);
        }

        /// <summary>
        ///     Resizes the image down as snugly as possible based on the given threshold alpha value
        /// </summary>
        /// <param name="target"></param>
        /// <param name="threshold"></param>
        public static void Trim(this Texture2D target, float threshold)
        {
            var origin = Object.Instantiate(target);

            // These defaults stay in place when no pixel passes the threshold, and the trim then
            // keeps the full size.
            var xMin = 0;
            var yMin = 0;
            var xMax = target.width;
            var yMax = target.height;

            //Find the minimum x that suits the bounds
            for (var i = 0; i < origin.width; i++)
            for (var j = 0; j < origin.height; j++)
            {
                var col = origin.GetPixel(i, j);

                if (col.a > threshold)
                {
                    xMin = i;
                    // Setting both indices to a large value ends both loops, because the inner and
                    // outer conditions then fail; the same goes for the negative values below.
                    j = i = 1000000; // break
                }
            }


            //Find the minimum y that suits the bounds
            for (var i = 0; i < origin.height; i++)
            for (var j = 0; j < origin.width; j++)
            {
                var col = origin.GetPixel(j, i);

                if (col.a > threshold)
                {
                    yMin = i;
                    i = j = 1000000; //break
                }
            }

            //Find the maximum x that suits the bounds
            for (int i = origin.width; i > 0; i--)
            for (int j = origin.height; j > 0; j--)
            {
                var col = origin.GetPixel(i - 1, j - 1);

                if (col.a > threshold)
                {
                    xMax = i;
                    j = i = -1000000; // break
                }
            }


            //Find the maximum y that suits the bounds

            for (int i = origin.height; i > 0; i--)
            for (int j = origin.width; j > 0; j--)
            {
                var col = origin.GetPixel(j - 1, i - 1);

                if (col.a > threshold)
                {
                    yMax = i;
                    j = i = -1000000; // break
                }
            }

            // After this, xMax and yMax hold the new width and height, measured from the minimum
            // edge.
            xMax -= xMin;
            yMax -= yMin;

            target.Resize(xMax, yMax);

            //Traverse original texture and use offset to center new volume
            for (var i = 0; i < target.width; i++)
            for (var j = 0; j < target.height; j++)
                target.SetPixel(i, j, origin.GetPixel(i + xMin, j + yMin));

            target.Apply();
            Object.DestroyImmediate(origin);
        }

        /// <summary>
        ///     Offsets the pixels in the texture as if they all moved over by X,Y offset
        /// </summary>
        /// <param name="target"></param>
        /// <param name="xOffset"></param>
        /// <param name="yOffset"></param>
        public static void OffsetTexture(this Texture2D target, int xOffset, int yOffset)
        {
            //Stores the original for traversal
            var origin = Object.Instantiate(target);


            for (var i = 0; i < target.width; i++)
            for (var j = 0; j < target.height; j++)
                target.SetPixel(i, j,
                    origin.GetPixel((int) Mathf.Repeat(i - xOffset, target.width),
                        (int) Mathf.Repeat(j - yOffset, target.height)));

            target.Apply();
            Object.DestroyImmediate(origin);
        }

        /// <summary>
        ///     Brightens the texture by offsetting all color values by a fixed amount
        /// </summary>
        /// <param name="target"></param>
        /// <param name="amount"></param>
        public static void Brighten(this Texture2D target, float amount)
        {
            for (var i = 0; i < target.width; i++)
            for (var j = 0; j < target.height; j++)
                target.SetPixel(i, j, target.GetPixel(i, j) + new Color(amount, amount, amount, 0));

            target.Apply();
        }

        /// <summary>
        ///     Inverts the texture's colors, keeping the alpha channel
        /// </summary>
        /// <param name="target"></param>
        public static void InvertColors(this Texture2D target)
        {
            for (var i = 0; i < target.width; i++)
            for (var j = 0; j < target.height; j++)
            {
                var col = target.GetPixel(i, j);
                target.SetPixel(i, j, new Color(1 - col.r, 1 - col.g, 1 - col.b, col.a));
            }

            target.Apply();
        }

        /// <summary>
        ///     Desaturates the texture by killing saturation exactly.
        /// </summary>
        /// <param name="target"></param>
        public static void Desaturate(this Texture2D target)
        {
            for (var i = 0; i < target.width; i++)
            for (var j = 0; j < target.height; j++)
            {
                var col = target.GetPixel(i, j);

                // Colour grayscale gives weighted luminance, so all three channels become the same
                // and alpha is kept.
                target.SetPixel(i, j, new Color(col.grayscale, col.grayscale, col.grayscale, col.a));
            }

            target.Apply();
        }

        /// <summary>
        ///     Resets the image so that it becomes completely the given color
        /// </summary>
        /// <param name="target"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <param name="color"></param>
        public static void Reset(this Texture2D target, int width, int height, Color color)
        {
            target.Resize(width, height);

            for (var i = 0; i < width; i++)
            for (var j = 0; j < height; j++)
                target.SetPixel(i, j, color);

            target.Apply();
        }

        /// <summary>
        ///     Lightens or darken the texture's contrast according to the amount.  -1 to 1 is the total range that we can
        ///     theoretically (not really) change.
        /// </summary>
        /// <param name="target"></param>
        /// <param name="amount"></param>
        public static void ChangeContrast(this Texture2D target, float amount)
        {
            for (var i = 0; i < target.width; i++)
            for (var j = 0; j < target.height; j++)
            {
                var col = target.GetPixel(i, j);
                // The colour channels are scaled by 1+amount and alpha is kept; an amount of -1
                // gives black.
                target.SetPixel(i, j, col + new Color(col.r, col.g, col.b, 0) * amount);
            }

            target.Apply();
        }

        /// <summary>
        ///     Makes the pixels of the target image the same size as the source image.  Does this by resizing, and assigning
        ///     pixels directly.
        /// </summary>
        /// <param name="target"></param>
        /// <param name="source"></param>
        public static void MakeTexturePixelsIdentical(this Texture2D target, Texture2D source)
        {
            // Resize must come first so that the pixel count matches the array SetPixels receives.
            target.Resize(source.width, source.height);
            target.SetPixels(source.GetPixels());
            target.Apply();
        }
    }
}
