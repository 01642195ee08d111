/*
 * Builds the round expand and collapse button images in three looks, normal, hover and pressed,
 * each with a down and an up chevron, scaled by the caller's factor. When Windows is in
 * high-contrast mode it instead draws a plain circle outline with a filled triangle in the control
 * text color. Otherwise it paints a shaded ball per look and then strokes an outlined chevron on
 * top. The ball is drawn once per look and copied before any chevron is added, so the down and up
 * images share the same background. Colors come from system colors mixed together by a weighted
 * blend.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace AppLife.Update.Controller.Internal
{
    internal static class ThemeIcons
    {
        /// <summary>
        /// Every out bitmap is new, and the caller owns and disposes them; in high-contrast mode
        /// the three down outputs are one instance and the three up outputs another, so disposing
        /// one disposes its siblings.
        /// </summary>
        internal static void CreateStateBitmaps(out System.Drawing.Bitmap normalDown, out System.Drawing.Bitmap normalUp, out System.Drawing.Bitmap hotDown, out System.Drawing.Bitmap hotUp, out System.Drawing.Bitmap pressedDown, out System.Drawing.Bitmap pressedUp, System.Drawing.SizeF scale)
        {
            if (System.Windows.Forms.SystemInformation.HighContrast)
            {
                Bitmap downBitmap = ThemeIcons.CreateCircleBitmap(System.Drawing.SystemColors.ControlText, scale);
                // The copy is taken while the bitmap still holds only the circle, so each image
                // gets just its own triangle.
                Bitmap upBitmap = new System.Drawing.Bitmap(downBitmap);
                ThemeIcons.FillUpTriangle(upBitmap, System.Drawing.SystemColors.ControlText, scale);
                ThemeIcons.FillDownTriangle(downBitmap, System.Drawing.SystemColors.ControlText, scale);

                normalDown = hotDown = pressedDown = downBitmap;
                normalUp = hotUp = pressedUp = upBitmap;
                return;
            }

            // Weight 128 of 255 lands roughly halfway between the face color and the darkest
            // shadow color. This becomes the bottom of the normal ball's gradient and the base of
            // the hover and pressed blends.
            System.Drawing.Color darkControl = ThemeIcons.BlendColors(System.Drawing.SystemColors.Control, System.Drawing.SystemColors.ControlDarkDark, 128);

            normalDown = ThemeIcons.CreateBallBitmap(System.Drawing.SystemColors.Control, darkControl, System.Drawing.SystemColors.ControlLightLight, System.Drawing.SystemColors.ControlText, System.Drawing.Color.Empty, scale);

            System.Drawing.Color lightHighlight = ThemeIcons.BlendColors(System.Drawing.SystemColors.Control, System.Drawing.SystemColors.Highlight, 160);
            System.Drawing.Color darkHighlight = ThemeIcons.BlendColors(darkControl, System.Drawing.SystemColors.Highlight, 160);
            // Hover blends the highlight toward white for both gradient ends and passes
            // Color.Empty as the shadow, so it gets the inner highlight ring rather than an inset
            // shadow.
            hotDown = ThemeIcons.CreateBallBitmap(ThemeIcons.BlendColors(lightHighlight, System.Drawing.Color.White, 180), ThemeIcons.BlendColors(darkHighlight, System.Drawing.Color.White, 160), System.Drawing.SystemColors.ControlLightLight, System.Drawing.SystemColors.Highlight, System.Drawing.Color.Empty, scale);

            // Only the pressed look passes a real shadow color, which makes CreateBallBitmap draw
            // an inner shadow in place of the highlight ring. A border darkened toward black and a
            // less whitened bottom make it look pushed in.
            pressedDown = ThemeIcons.CreateBallBitmap(
                ThemeIcons.BlendColors(lightHighlight, System.Drawing.Color.White, 120),
                ThemeIcons.BlendColors(darkHighlight, System.Drawing.Color.White, 20),
                System.Drawing.SystemColors.ControlLightLight,
                ThemeIcons.BlendColors(System.Drawing.SystemColors.Highlight, System.Drawing.Color.Black, 60),
                System.Drawing.SystemColors.ControlDarkDark,
                scale);

            // These copies must be made before the down chevrons are drawn below; otherwise the up
            // images would carry both chevrons.
            normalUp = new System.Drawing.Bitmap(normalDown);
            hotUp = new System.Drawing.Bitmap(hotDown);
            pressedUp = new System.Drawing.Bitmap(pressedDown);

            // The chevron colors are the same in every look, so the looks differ only in the ball
            // behind them.
            ThemeIcons.DrawDownChevron(normalDown, System.Drawing.SystemColors.ControlLightLight, System.Drawing.SystemColors.ControlText, scale);
            ThemeIcons.DrawDownChevron(hotDown, System.Drawing.SystemColors.ControlLightLight, System.Drawing.SystemColors.ControlText, scale);
            ThemeIcons.DrawDownChevron(pressedDown, System.Drawing.SystemColors.ControlLightLight, System.Drawing.SystemColors.ControlText, scale);
            ThemeIcons.DrawUpChevron(normalUp, System.Drawing.SystemColors.ControlLightLight, System.Drawing.SystemColors.ControlText, scale);
            ThemeIcons.DrawUpChevron(hotUp, System.Drawing.SystemColors.ControlLightLight, System.Drawing.SystemColors.ControlText, scale);
            ThemeIcons.DrawUpChevron(pressedUp, System.Drawing.SystemColors.ControlLightLight, System.Drawing.SystemColors.ControlText, scale);
        }

        /// <summary>
        /// At scale 1 the span is columns 5 to 13 on row 11 and narrows by one pixel per side per
        /// row up to the single pixel at (9, 7). Rows 6 and 5 get an empty span, because first then
        /// exceeds last.
        /// </summary>
        private static void FillUpTriangle(System.Drawing.Bitmap bitmap, System.Drawing.Color color, System.Drawing.SizeF scale)
        {
            int top = (int)Math.Floor((double)(5F * scale.Height));
            int bottom = (int)Math.Ceiling((double)(11F * scale.Height));
            int left = (int)Math.Floor((double)(5F * scale.Width));
            int right = (int)Math.Ceiling((double)(13F * scale.Width));
            
            // The initializers run in order, so at the start row equals bottom, giving last =
            // right and first = left.
            for (int row = bottom, last = right - bottom + row, first = left + bottom - row; row >= top; --row, --last, ++first)
            {
                for (int column = first; column <= last; ++column)
                {
                    bitmap.SetPixel(column, row, color);
                }
            }
        }

        /// <summary>
        /// This mirrors FillUpTriangle. At scale 1, row 7 spans columns 5 to 13 and narrows to the
        /// apex at (9, 11); rows 12 and 13 draw nothing.
        /// </summary>
        private static void FillDownTriangle(System.Drawing.Bitmap bitmap, System.Drawing.Color color, System.Drawing.SizeF scale)
        {
            int top = (int)Math.Floor((double)(7F * scale.Height));
            int bottom = (int)Math.Ceiling((double)(13F * scale.Height));
            int left = (int)Math.Floor((double)(5F * scale.Width));
            int right = (int)Math.Ceiling((double)(13F * scale.Width));
            for (int row = top, last = right - row + top, first = left + row - top; row <= bottom; ++row, --last, ++first)
            {
                for (int column = first; column <= last; ++column)
                {
                    bitmap.SetPixel(column, row, color);
                }
            }
        }

        /// <summary>
        /// The coordinates are in units of the 19-unit image. The outer arms run from x 5.5 and
        /// 13.5 at y 7 down to x 9 and 10 at y 11.5, and the inner line meets at x 9.5.
        /// </summary>
        private static void DrawDownChevron(
            System.Drawing.Bitmap bitmap,
            System.Drawing.Color outlineColor,
            System.Drawing.Color lineColor,
            System.Drawing.SizeF scale)
        {
            // The outer arms stop one unit apart, at 9 and 10, but their round caps of width 3.75
            // overlap across that gap and close the tip.
            System.Drawing.PointF leftStart = new System.Drawing.PointF(5.5F * scale.Width, 7F * scale.Height);
            System.Drawing.PointF leftEnd = new System.Drawing.PointF(9F * scale.Width, 11.5F * scale.Height);
            System.Drawing.PointF rightEnd = new System.Drawing.PointF(10F * scale.Width, 11.5F * scale.Height);
            System.Drawing.PointF rightStart = new System.Drawing.PointF(13.5F * scale.Width, 7F * scale.Height);
            System.Drawing.PointF innerLeftStart = leftStart;
            System.Drawing.PointF innerTip = new System.Drawing.PointF(9.5F * scale.Width, 11.5F * scale.Height);
            System.Drawing.PointF innerRightStart = innerTip;
            System.Drawing.PointF innerRightEnd = rightStart;

            ThemeIcons.DrawChevron(bitmap, outlineColor, lineColor, leftStart, leftEnd, rightEnd, rightStart, innerLeftStart, innerTip, innerRightStart, innerRightEnd, scale);
        }

        /// <summary>
        /// This is the vertical mirror of DrawDownChevron: the same x values with y 7 and 11.5
        /// swapped, so the tip points up.
        /// </summary>
        private static void DrawUpChevron(
            System.Drawing.Bitmap bitmap,
            System.Drawing.Color outlineColor,
            System.Drawing.Color lineColor,
            System.Drawing.SizeF scale)
        {
            System.Drawing.PointF leftStart = new System.Drawing.PointF(5.5F * scale.Width, 11.5F * scale.Height);
            System.Drawing.PointF leftEnd = new System.Drawing.PointF(9F * scale.Width, 7F * scale.Height);
            System.Drawing.PointF rightEnd = new System.Drawing.PointF(10F * scale.Width, 7F * scale.Height);
            System.Drawing.PointF rightStart = new System.Drawing.PointF(13.5F * scale.Width, 11.5F * scale.Height);
            System.Drawing.PointF innerLeftStart = leftStart;
            System.Drawing.PointF innerTip = new System.Drawing.PointF(9.5F * scale.Width, 7F * scale.Height);
            System.Drawing.PointF innerRightStart = innerTip;
            System.Drawing.PointF innerRightEnd = rightStart;

            ThemeIcons.DrawChevron(bitmap, outlineColor, lineColor, leftStart, leftEnd, rightEnd, rightStart, innerLeftStart, innerTip, innerRightStart, innerRightEnd, scale);
        }

        /// <summary>
        /// The wide outline pen is drawn first and the narrower line pen second, so the line sits
        /// inside a border of about 0.9 units on each side. Reversing the order would hide the
        /// line.
        /// </summary>
        private static void DrawChevron(
            System.Drawing.Bitmap bitmap,
            System.Drawing.Color outlineColor,
            System.Drawing.Color lineColor,
            System.Drawing.PointF outerLeftStart,
            System.Drawing.PointF outerLeftEnd,
            System.Drawing.PointF outerRightEnd,
            System.Drawing.PointF outerRightStart,
            System.Drawing.PointF innerLeftStart,
            System.Drawing.PointF innerLeftEnd,
            System.Drawing.PointF innerRightStart,
            System.Drawing.PointF innerRightEnd,
            System.Drawing.SizeF scale)
        {
            using (System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(bitmap))
            {
                graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                graphics.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality; 
                // A pen has one width, so both axes are averaged. For example, scale (1.25, 1.5)
                // averages to 1.375, giving an outline of about 5.16 and a line of 2.75.
                float averageScale = (scale.Width + scale.Height) / 2F;

                using (System.Drawing.Pen outlinePen = new System.Drawing.Pen(outlineColor, 3.75F * averageScale))
                {
                    outlinePen.StartCap = System.Drawing.Drawing2D.LineCap.Round;
                    outlinePen.EndCap = System.Drawing.Drawing2D.LineCap.Round;
                    graphics.DrawLine(outlinePen, outerLeftStart, outerLeftEnd);
                    graphics.DrawLine(outlinePen, outerRightStart, outerRightEnd);
                }

                using (System.Drawing.Pen linePen = new System.Drawing.Pen(lineColor, 2F * averageScale))
                {
                    linePen.StartCap = System.Drawing.Drawing2D.LineCap.Round;
                    linePen.EndCap = System.Drawing.Drawing2D.LineCap.Round;
                    graphics.DrawLine(linePen, innerLeftStart, innerLeftEnd);
                    graphics.DrawLine(linePen, innerRightStart, innerRightEnd);
                }
            }
        }

        /// <summary>
        /// This is the high-contrast background: a transparent bitmap with a one-pixel ellipse
        /// outline and no fill or shading.
        /// </summary>
        private static System.Drawing.Bitmap CreateCircleBitmap(
            System.Drawing.Color color,
            System.Drawing.SizeF scale)
        {
            // Math.Round rounds halves to even, so scale 1.5 gives 28.5, which becomes 28, while
            // scale 1.25 gives 23.75, which becomes 24.
            int width = (int)Math.Round((double)(19F * scale.Width));
            int height = (int)Math.Round((double)(19F * scale.Height));
            System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(width, height);
            using (System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(bitmap))
            {
                graphics.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;
                // The half-pixel inset and the one-pixel reduction keep the one-pixel pen inside
                // the bitmap's edges.
                System.Drawing.RectangleF outerBounds = new System.Drawing.RectangleF(0.5F, 0.5F, (float)width - 1F, (float)height - 1F);
                using (System.Drawing.Pen pen = new System.Drawing.Pen(color))
                {
                    graphics.DrawEllipse(pen, outerBounds);
                }
            }

            return bitmap;
        }

        /// <summary>
        /// Painting runs in layers: a vertical gradient, a translucent gloss over the top half,
        /// then either an inner highlight ring or, when shadowColor is not Color.Empty, an inset
        /// shadow, and finally a border at alpha 180.
        /// </summary>
        private static System.Drawing.Bitmap CreateBallBitmap(System.Drawing.Color topColor, System.Drawing.Color bottomColor, System.Drawing.Color highlightColor, System.Drawing.Color borderColor,
          System.Drawing.Color shadowColor, System.Drawing.SizeF scale)
        {
            int width = (int)Math.Round((double)(19F * scale.Width));
            int height = (int)Math.Round((double)(19F * scale.Height));
            System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(width, height);
            using (System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(bitmap))
            {
                graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                graphics.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;
                System.Drawing.Rectangle bounds = new System.Drawing.Rectangle(0, 0, width, height);
                System.Drawing.RectangleF outerBounds = new System.Drawing.RectangleF(0.5F, 0.5F, (float)width - 1F, (float)height - 1F);
                // This is inset one pixel so that the 2-pixel highlight pen fits inside the
                // 1-pixel border.
                System.Drawing.RectangleF innerBounds = new System.Drawing.RectangleF(1F, 1F, (float)width - 2F, (float)height - 2F);
                using (System.Drawing.Drawing2D.GraphicsPath clipPath = new System.Drawing.Drawing2D.GraphicsPath())
                {
                    clipPath.AddEllipse(bounds);
                    // Clipping to the ellipse path keeps the gradient, gloss and shadow from
                    // spilling into the transparent corners.
                    graphics.SetClip(clipPath);
                    using (System.Drawing.Drawing2D.LinearGradientBrush fillBrush = new System.Drawing.Drawing2D.LinearGradientBrush(bounds, topColor, bottomColor, System.Drawing.Drawing2D.LinearGradientMode.Vertical))
                    {
                        graphics.FillEllipse(fillBrush, bounds);
                    }

                    System.Drawing.Rectangle upperHalf = new System.Drawing.Rectangle(0, 0, bounds.Width, bounds.Height / 2);
                    // Intersecting with the top half limits the alpha-120 gloss to the upper half
                    // of the ball. Integer division puts a 19-pixel ball's split at row 9.
                    graphics.SetClip(upperHalf, System.Drawing.Drawing2D.CombineMode.Intersect);
                    using (System.Drawing.Brush glossBrush = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(120, highlightColor)))
                    {
                        graphics.FillRectangle(glossBrush, upperHalf);
                    }

                    // Color equality also compares the empty state, so only a value of exactly
                    // Color.Empty takes this branch; a transparent color does not.
                    if (shadowColor == System.Drawing.Color.Empty)
                    {
                        // This replaces the clip with the whole rectangle, so the highlight ring
                        // and the border afterwards are not cut to the ellipse path.
                        graphics.SetClip(bounds);
                        using (System.Drawing.Pen highlightPen = new System.Drawing.Pen(System.Drawing.Color.FromArgb(220, highlightColor), 2F))
                        {
                            graphics.DrawEllipse(highlightPen, innerBounds);
                        }
                    }
                    else
                    {
                        // The clip is reset to the ball so the exclusion below starts from the
                        // full ellipse and not from the half-height gloss clip.
                        graphics.SetClip(clipPath);
                        using (System.Drawing.Drawing2D.GraphicsPath shadowPath = new System.Drawing.Drawing2D.GraphicsPath())
                        {
                            System.Drawing.RectangleF shadowBounds = bounds;
                            float offsetX = 1.5F * scale.Width;
                            float offsetY = 1.5F * scale.Height;
                            // The ellipse is shifted 1.5 units right and down. Excluding it leaves
                            // a crescent along the top-left rim, which is all the shadow fill can
                            // reach.
                            shadowBounds.Offset(offsetX, offsetY);
                            shadowPath.AddEllipse(shadowBounds);
                            graphics.SetClip(shadowPath, System.Drawing.Drawing2D.CombineMode.Exclude);
                            // The diagonal gradient fades from alpha 160 at the top-left to
                            // transparent, so the crescent is darkest at the far corner.
                            using (System.Drawing.Drawing2D.LinearGradientBrush shadowBrush = new System.Drawing.Drawing2D.LinearGradientBrush(bounds, System.Drawing.Color.FromArgb(160, shadowColor), System.Drawing.Color.Transparent, System.Drawing.Drawing2D.LinearGradientMode.ForwardDiagonal))
                            {
                                graphics.FillEllipse(shadowBrush, bounds);
                            }
                        }

                        graphics.SetClip(bounds);
                    }

                    using (System.Drawing.Pen borderPen = new System.Drawing.Pen(System.Drawing.Color.FromArgb(180, borderColor)))
                    {
                        graphics.DrawEllipse(borderPen, outerBounds);
                    }
                }
            }

            return bitmap;
        }

        /// <summary>
        /// The amount is the weight of blendColor out of 255: 0 keeps baseColor and 255 gives
        /// blendColor. Values outside 0 to 255 yield components outside 0 to 255, and
        /// Color.FromArgb then throws ArgumentException.
        /// </summary>
        private static System.Drawing.Color BlendColors(System.Drawing.Color baseColor, System.Drawing.Color blendColor, int amount)
        {
            int remainder = 255 - amount;
            // Integer division truncates. For example, red 200 blended with red 0 at amount 128
            // gives 200 × 127 / 255 = 99, and two opaque alphas stay 255.
            return System.Drawing.Color.FromArgb((baseColor.A * remainder + blendColor.A * amount) / 255, (baseColor.R * remainder + blendColor.R * amount) / (int)byte.MaxValue, (baseColor.G * remainder + blendColor.G * amount) / (int)byte.MaxValue, (baseColor.B * remainder + blendColor.B * amount) / (int)byte.MaxValue);
        }
    }
}
