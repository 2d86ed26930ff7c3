using UnityEngine;

namespace ChromaPaint
{
    /// <summary>
    ///     Brush encapsulates image drawing and erasing.  Upon constructation and set properties the brush will draw with the
    ///     given settings
    /// </summary>
    public class Brush
    {
        /// <summary>
        ///     The amount of distance between accumulated drags
        /// </summary>
        private int spacing = 1;

        private bool useFillImage;

        private Texture2D mainImage;

        private Color color = Color.green;
        private Texture2D cookie;

        private Texture2D fillImage;

        /// <summary>
        ///     True when we are painting.  False otherwise
        /// </summary>
        private bool inSession;

        /// <summary>
        ///     The x component of the Clone offset
        /// </summary>
        private int xCloneOffset;

        /// <summary>
        ///     The y component of the Clone offset
        /// </summary>
        private int yCloneOffset;

        /// <summary>
        ///     The end position of our current session.  Used when clone stamping to
        ///     ensure an unchanging source
        /// </summary>
        private TextureCoordinate sessionEndPosition;

        /// <summary>
        ///     The last position where we did a stamp
        /// </summary>
        private TextureCoordinate lastPastePosition;

        /// <summary>
        ///     True to lock alpha while painting, false otherwise
        /// </summary>
        private bool lockAlpha;

        /// <summary>
        ///     The current tool mode of our brush.
        /// </summary>
        private ToolMode sessionMode;

        /// <summary>
        ///     The size of the brush
        /// </summary>
        private int size;

        /// <summary>
        ///     True when we want our brush to drag, false when we just want a consistent stream.
        /// </summary>
        private bool dragMode;

        /// <summary>
        ///     The amount of precision used in drawing
        /// </summary>
        private PrecisionMode precisionLevel;

        /// <summary>
        ///     A choosable list of drawing modes for our brush
        /// </summary>
        public enum ToolMode : byte
        {
            Smear,
            Erase,
            Bucket,
            Clone,
            Brush
        }

        /// <summary>
        ///     Choosable paint modes
        /// </summary>
        public enum PrecisionMode
        {
            Precise,

            Quick
        }

        /// <summary>
        ///     Constructor for brush defining all parameters needed for painting
        /// </summary>
        /// <param name="size">The size in pixels to paint with </param>
        /// <param name="color">The color to paint.  Note that we do not account for additive blending or color correction</param>
        /// <param name="imageTarget">The image that we wish to affect</param>
        /// <param name="fillImage">
        ///     A source of fill for our brush to grab from.  Used when using the stipple effect, or plain
        ///     tinting.
        /// </param>
        public Brush(int size, Color color, Texture2D imageTarget, Texture2D fillImage)
        {
            inSession = false;
            useFillImage = true;

            lockAlpha = false;
            spacing = 1;
            this.precisionLevel = PrecisionMode.Precise;
            Size = size;
            Color = color;
            ImageTarget = imageTarget;
            FillImage = fillImage;
        }

        /// <summary>
        ///     Constructor that sets target as null and a default color/size
        /// </summary>
        public Brush() : this(40, Color.red, null, null)
        {
        }

        /// <summary>
        ///     Constructor that sets a default color and size with a given target
        /// </summary>
        /// <param name="imageTarget"></param>
        public Brush(Texture2D imageTarget) : this(40, Color.red, imageTarget, null)
        {
        }

        /// <summary>
        ///     Constructor that sets a default color and size with a given target and incorporates a stipple/source image
        /// </summary>
        /// <param name="imageTarget"></param>
        /// <param name="fillImage"></param>
        public Brush(Texture2D imageTarget, Texture2D fillImage) : this(40, Color.red, imageTarget,
            fillImage)
        {
        }

        /// <summary>
        ///     The main image that the brush will manipulate.
        /// </summary>
        public Texture2D ImageTarget
        {
            get => mainImage;
            set => mainImage = value;
        }

        /// <summary>
        ///     Sets the color of the brush
        /// </summary>
        public Color Color
        {
            get => color;
            set => color = value;
        }

        /// <summary>
        ///     Gets or sets the image used as the basis for the brush shape
        /// </summary>
        public Texture2D Cookie
        {
            get => cookie;
            set => cookie = value;
        }

        /// <summary>
        ///     Gets or sets the image used by the stipple tool to decide color values when drawn
        /// </summary>
        public Texture2D FillImage
        {
            get => fillImage;
            set => fillImage = value;
        }

        /// <summary>
        ///     Determines whether or not we will be using a fill image.
        /// </summary>
        public bool UseFillImage
        {
            get => useFillImage;
            set => useFillImage = value;
        }

        /// <summary>
        ///     Determines whether or not we can affect the alpha of the ImageTarget
        /// </summary>
        public bool LockAlpha
        {
            get => lockAlpha;
            set => lockAlpha = value;
        }

        /// <summary>
        ///     Determines the distance between brush draws
        /// </summary>
        public int Spacing
        {
            get => spacing;
            set => spacing = Mathf.Max(value, 1);
        }

        /// <summary>
        ///     Retrieves whether or not our brush is in drag mode.  
        /// </summary>
        public bool DragMode
        {
            get => dragMode;
            set => dragMode = value;
        }

        /// <summary>
        ///     The size in pixels of our brush
        /// </summary>
        public int Size
        {
            get => size;
            set => size = Mathf.Max(value, 1);
        }

        /// <summary>
        ///     True when we are currently painting, false otherwise
        /// </summary>
        public bool InSession
        {
            get => inSession;
        }

        /// <summary>
        ///     The offset from which to clone stamp from.
        /// </summary>
        public TextureCoordinate CloneOffset
        {
            get => new TextureCoordinate(xCloneOffset, yCloneOffset);
            set
            {
                xCloneOffset = value.x;
                yCloneOffset = value.y;
            }
        }

        /// <summary>
        ///     The precision level to control how the brush draws.  Precise or quick
        /// </summary>
        public PrecisionMode PrecisionLevel
        {
            get => precisionLevel;
            set => precisionLevel = value;
        }

        /// <summary>
        ///     Starts a new paint stroke if we are not already painting.  The current paint setting is used to determine what to
        ///     do, and only the position is needed for now
        /// </summary>
        /// <param name="mode">The paint mode we should use</param>
        /// <param name="position">The current texture coordinate position in the texture.</param>
        public void BeginPaintSession(ToolMode mode, TextureCoordinate position)
        {
            // A second begin while a stroke is active is ignored, and the mode stays as first
            // chosen.
            if (inSession)
                return;

            inSession = true;

            sessionMode = mode;

            switch (sessionMode)
            {
                case ToolMode.Brush:

                    if (dragMode)
                    {
                        // Before any stroke has run, lastPastePosition holds its default value, so
                        // the first drag stroke starts from there.
                        var dragDistance = TextureCoordinate.Distance(position, lastPastePosition);

                        // Integer distance over spacing rounds up, so any nonzero drag places at
                        // least one decal; e.g. distance 7 with spacing 3 gives 3 decals. Spacing
                        // is kept at 1 or more, so this never divides by zero.
                        var decalCount = Mathf.CeilToInt(dragDistance / spacing);

                        //Paint at the last location to the new location because we are in drag mode
                        PaintDecalStreak(lastPastePosition.x, lastPastePosition.y, position.x, position.y, decalCount);
                    }
                    else
                    {
                        //Just paint a decal on the current location because we aren't in drag mode
                        PaintDecal(position.x, position.y);
                    }

                    break;

                case ToolMode.Bucket:
                    BucketTexture();
                    break;

                case ToolMode.Clone:
                    PaintDecalClone(position.x, position.y, xCloneOffset, yCloneOffset);
                    break;

                case ToolMode.Erase:

                    if (dragMode)
                    {
                        var dragDistance = TextureCoordinate.Distance(position, lastPastePosition);

                        var decalCount = Mathf.CeilToInt(dragDistance / spacing);

                        //Erase the last location to the new location because dragMode is on
                        EraseStreak(lastPastePosition.x, lastPastePosition.y, position.x, position.y, decalCount);
                    }
                    else
                    {
                        //Just erase a decal in the current location 
                        Erase(position.x, position.y);
                    }

                    break;

                // Smear paints nothing on begin; it needs a drag direction, which only
                // UpdatePaintSession supplies.
                case ToolMode.Smear:
                    break;
            }

            // Stored so the next update or drag stroke measures its distance from here.
            lastPastePosition = position;
        }

        /// <summary>
        ///     Updates the ongoing paint session and uses the last marked position and a user dragged destination
        /// </summary>
        /// <param name="position"></param>
        public void UpdatePaintSession(TextureCoordinate position)
        {
            // Updates outside a stroke are dropped, so callers must call BeginPaintSession first.
            if (!inSession)
                return;

            var distance = TextureCoordinate.Distance(position, lastPastePosition);
            // Rounds down, unlike the begin stroke, so only whole spacing steps are filled; e.g.
            // distance 7 with spacing 3 gives 2 decals.
            var decalCount = Mathf.FloorToInt(distance / spacing);

            //Only do stuff if we've dragged further than the spacing
            if (distance > spacing)
            {
                //Decide what to do with the drag based on our tool mode
                switch (sessionMode)
                {
                    case ToolMode.Brush:
                        //Handle whether or not we should draw it precise.  If we are precise, we need to draw streaks
                        //With decals spaced apart.
                        if (precisionLevel == PrecisionMode.Precise)
                            PaintDecalStreak(lastPastePosition.x, lastPastePosition.y, position.x, position.y,
                                decalCount);
                        else
                            PaintDecal(position.x, position.y);

                        break;

                    case ToolMode.Clone:
                        //Handle whether or not we should draw it precise.  If we are precise, we need to draw streaks
                        //With decals spaced apart.
                        if (precisionLevel == PrecisionMode.Precise)
                            PaintDecalCloneStreak(lastPastePosition.x, lastPastePosition.y, position.x, position.y,
                                xCloneOffset, yCloneOffset, decalCount);
                        else
                            PaintDecalClone(position.x, position.y, xCloneOffset, yCloneOffset);
                        break;

                    case ToolMode.Erase:
                        //Handle whether or not we should erase it precise.  If we are precise, we need to draw streaks
                        //With decals spaced apart.

                        if (precisionLevel == PrecisionMode.Precise)
                            EraseStreak(lastPastePosition.x, lastPastePosition.y, position.x, position.y, decalCount);
                        else
                            Erase(position.x, position.y);
                        break;

                    case ToolMode.Smear:

                        //Set offset to be the drag direction, to smear the pixels
                        var smearXOffset = lastPastePosition.x - position.x;
                        var smearYOffset = lastPastePosition.y - position.y;

                        //handle whether or not we should do precise smears, which is slow and dragged, or just use the fast brush
                        if (precisionLevel == PrecisionMode.Precise)
                            PaintDecalCloneStreak(lastPastePosition.x, lastPastePosition.y, position.x, position.y,
                                smearXOffset, smearYOffset, decalCount);
                        else
                            PaintDecalClone(position.x, position.y, smearXOffset, smearYOffset);
                        break;
                }

                // This is only reached after a stamp, so short moves add up against the last
                // stamped point and are not lost.
                lastPastePosition = position;
            }
        }

        /// <summary>
        ///     Ends the ongoing paint session
        /// </summary>
        public void EndPaintSession()
        {
            // lastPastePosition is kept, so a later drag begin streaks from where this stroke
            // stopped.
            inSession = false;
        }

        /// <summary>
        ///     Paint a single decal on the map
        /// </summary>
        /// <param name="xPosition"></param>
        /// <param name="yPosition"></param>
        private void PaintDecal(int xPosition, int yPosition)
        {
            // With clamp wrap, pixels off the image are skipped. With other wrap modes no bounds
            // check is made, and out-of-range coordinates are passed to GetPixel and SetPixel as
            // they are.
            var useClamping = ImageTarget.wrapMode == TextureWrapMode.Clamp;

            for (var i = 0; i < size; i++)
            {
                for (var j = 0; j < size; j++)
                {
                    // Maps the brush square to 0..1 so that cookie and fill images of any size are
                    // sampled across the whole brush.
                    var uMap = (float) i / size;
                    var vMap = (float) j / size;

                    //Calculate real pixel  locations
                    var xFinalPosition = xPosition + i - (int) (size * 0.5f);
                    var yFinalPosition = yPosition + j - (int) (size * 0.5f);

                    // Check bounds
                    if (useClamping)
                    {
                        if (xFinalPosition < 0 || xFinalPosition > ImageTarget.width - 1)
                            continue;

                        if (yFinalPosition < 0 || yFinalPosition > ImageTarget.height - 1)
                            continue;
                    }

                    // Grab pixels and call the additive method
                    var originalColor = ImageTarget.GetPixel(xFinalPosition, yFinalPosition);

                    // The cookie's alpha is the brush shape and opacity mask, and it is read on
                    // every pixel, so a brush needs a cookie before it paints.
                    var currentCookieCol =
                        cookie.GetPixel((int) (uMap * cookie.width), (int) (vMap * cookie.height));

                    Color newPixel;

                    //Handling whether to do a stipple or not
                    if (useFillImage && fillImage != null)
                    {
                        var fillColor =
                            fillImage.GetPixel((int) (uMap * fillImage.width),
                                (int) (vMap * fillImage.height));
                        newPixel = new Color();

                        // Only the RGB channels go through this loop; alpha is blended on its own
                        // below.
                        for (var k = 0; k < 3; k++)
                            newPixel[k] = Mathf.Lerp(originalColor[k], color[k] * fillColor[k],
                                BlendFactor(color.a * currentCookieCol.a, originalColor.a));

                        // Alpha rises toward fully opaque by the brush and cookie strength,
                        // whatever the brush colour's alpha.
                        newPixel.a = Mathf.Lerp(originalColor.a, 1, color.a * currentCookieCol.a);
                    }
                    else
                    {
                        newPixel = new Color();

                        for (var k = 0; k < 3; k++)
                            newPixel[k] = Mathf.Lerp(originalColor[k], color[k],
                                BlendFactor(color.a * currentCookieCol.a, originalColor.a));

                        newPixel.a = Mathf.Lerp(originalColor.a, 1, color.a * currentCookieCol.a);
                    }

                    //Ignore the texture's alpha channel if we aren' allowed to change it
                    if (lockAlpha)
                        newPixel.a = originalColor.a;

                    ImageTarget.SetPixel(xFinalPosition, yFinalPosition, newPixel);
                }
            }

            // One Apply per stamp uploads the whole texture, so each decal in a streak costs a
            // full upload.
            ImageTarget.Apply();
        }

        /// <summary>
        ///     The share of the brush colour in a painted pixel: the brush strength over the alpha the pixel ends with,
        ///     or none where the brush adds nothing
        /// </summary>
        /// <param name="strength"></param>
        /// <param name="alpha"></param>
        private static float BlendFactor(float strength, float alpha)
        {
            return strength > 0 ? strength / Mathf.Lerp(alpha, 1, strength) : 0;
        }

        /// <summary>
        ///     Erases using a simple and crazy fast lerp method
        /// </summary>
        /// <param name="xPosition"></param>
        /// <param name="yPosition"></param>
        private void Erase(int xPosition, int yPosition)
        {
            var useClamping = ImageTarget.wrapMode == TextureWrapMode.Clamp;

            for (var i = 0; i < size; i++)
            {
                for (var j = 0; j < size; j++)
                {
                    var uMap = (float) i / size;
                    var vMap = (float) j / size;

                    //Calculate real pixel  locations
                    var xFinalPosition = xPosition + i - (int) (size * 0.5f);
                    var yFinalPosition = yPosition + j - (int) (size * 0.5f);

                    // Check bounds
                    if (useClamping)
                    {
                        if (xFinalPosition < 0 || xFinalPosition > ImageTarget.width - 1)
                            continue;

                        if (yFinalPosition < 0 || yFinalPosition > ImageTarget.height - 1)
                            continue;
                    }

                    // Grab pixels and call the additive method
                    var originalColor = ImageTarget.GetPixel(xFinalPosition, yFinalPosition);

                    var currentCookieCol =
                        cookie.GetPixel((int) (uMap * cookie.width), (int) (vMap * cookie.height));

                    //simple lerp
                    var newPixel = Color.Lerp(originalColor,
                        new Color(originalColor.r, originalColor.g, originalColor.b, 0), currentCookieCol.a * color.a);

                    //Ignore the texture's alpha channel if we aren' allowed to change it
                    if (lockAlpha)
                        newPixel.a = originalColor.a;

                    ImageTarget.SetPixel(xFinalPosition, yFinalPosition, newPixel);
                }
            }

            ImageTarget.Apply();
        }

        /// <summary>
        ///     Places a decal that grabs each pixel with the given offset to paint the cookie shaped blend with the original.
        /// </summary>
        /// <param name="xPosition"></param>
        /// <param name="yPosition"></param>
        /// <param name="xOffset"></param>
        /// <param name="yOffset"></param>
        private void PaintDecalClone(int xPosition, int yPosition, int xOffset, int yOffset)
        {
            for (var i = 0; i < size; i++)
            {
                for (var j = 0; j < size; j++)
                {
                    var uMap = (float) i / size;
                    var vMap = (float) j / size;

                    //Calculate real pixel  locations
                    var xFinalPosition = xPosition + i - (int) (size * 0.5f);
                    var yFinalPosition = yPosition + j - (int) (size * 0.5f);

                    if (ImageTarget.wrapMode == TextureWrapMode.Clamp)
                    {
                        if (xFinalPosition < 0 || xFinalPosition > ImageTarget.width - 1)
                            continue;

                        if (yFinalPosition < 0 || yFinalPosition > ImageTarget.height - 1)
                            continue;
                    }

                    // Grab pixels and call the additive method
                    var originalColor = ImageTarget.GetPixel(xFinalPosition, yFinalPosition);

                    var currentCookieCol =
                        cookie.GetPixel((int) (uMap * cookie.width), (int) (vMap * cookie.height));

                    // The source is read from the target itself as earlier stamps write to it, so
                    // overlapping stamps in a streak can copy pixels already cloned. The source is
                    // not bounds-checked even under clamp.
                    var offsetCol = ImageTarget.GetPixel(xFinalPosition + xOffset, yFinalPosition + yOffset);

                    var newPixel = Color.Lerp(originalColor, offsetCol, currentCookieCol.a * color.a);

                    //Block on what the alpha channel should be
                    if (lockAlpha)
                        newPixel.a = originalColor.a;

                    ImageTarget.SetPixel(xFinalPosition, yFinalPosition, newPixel);
                }
            }

            ImageTarget.Apply();
        }

        /// <summary>
        ///     Colors the entire texture
        /// </summary>
        private void BucketTexture()
        {
            for (var i = 0; i < ImageTarget.width; i++)
            {
                for (var j = 0; j < ImageTarget.height; j++)
                {
                    var originalColor = ImageTarget.GetPixel(i, j);

                    // Bucket paints the whole texture at full alpha and ignores the cookie, size
                    // and brush alpha.
                    var newPixel = new Color(color.r, color.g, color.b, 1);

                    if (lockAlpha)
                        newPixel.a = originalColor.a;

                    ImageTarget.SetPixel(i, j, newPixel);
                }
            }

            ImageTarget.Apply();
        }

        /// <summary>
        ///     Paints a streak of decals from the start to the end position
        /// </summary>
        /// <param name="xStart"></param>
        /// <param name="yStart"></param>
        /// <param name="xEnd"></param>
        /// <param name="yEnd"></param>
        /// <param name="decalCount"></param>
        private void PaintDecalStreak(int xStart, int yStart, int xEnd, int yEnd, int decalCount)
        {
            // Starting at 1 leaves out the start point, which the earlier stamp has already
            // covered, and ends exactly on the end point. With a decalCount of 0 nothing is drawn.
            for (var i = 1; i <= decalCount; i++)
            {
                // The lerped position is truncated to whole pixels; stamps from 0 to 5 in 2 steps
                // land at 2 and 5.
                var currentPosX = (int) Mathf.Lerp(xStart, xEnd, (float) i / decalCount);
                var currentPosY = (int) Mathf.Lerp(yStart, yEnd, (float) i / decalCount);

                PaintDecal(currentPosX, currentPosY);
            }
        }

        /// <summary>
        ///     Erases a streak of decal-size from the texture
        /// </summary>
        /// <param name="xStart"></param>
        /// <param name="yStart"></param>
        /// <param name="xEnd"></param>
        /// <param name="yEnd"></param>
        /// <param name="decalCount"></param>
        private void EraseStreak(int xStart, int yStart, int xEnd, int yEnd, int decalCount)
        {
            for (var i = 1; i <= decalCount; i++)
            {
                var currentPosX = (int) Mathf.Lerp(xStart, xEnd, (float) i / decalCount);
                var currentPosY = (int) Mathf.Lerp(yStart, yEnd, (float) i / decalCount);

                Erase(currentPosX, currentPosY);
            }
        }

        /// <summary>
        ///     Clone stamps a specific brush stroke in the image.
        /// </summary>
        /// <param name="xStart"></param>
        /// <param name="yStart"></param>
        /// <param name="xEnd"></param>
        /// <param name="yEnd"></param>
        /// <param name="xOffset"></param>
        /// <param name="yOffset"></param>
        /// <param name="decalCount"></param>
        private void PaintDecalCloneStreak(int xStart, int yStart, int xEnd, int yEnd, int xOffset, int yOffset,
            int decalCount)
        {
            // This follows the same start and spacing rule as PaintDecalStreak, with every stamp
            // sampling at the same fixed offset.
            for (var i = 1; i <= decalCount; i++)
            {
                var currentPosX = (int) Mathf.Lerp(xStart, xEnd, (float) i / decalCount);
                var currentPosY = (int) Mathf.Lerp(yStart, yEnd, (float) i / decalCount);

                PaintDecalClone(currentPosX, currentPosY, xOffset, yOffset);
            }
        }
    }
}
