/*
 * Mirrors or rotates what gets drawn. The Graphics extensions change the world transform so that
 * later drawing is turned or flipped. Image.Flip instead mirrors the bitmap's pixels in place
 * through RotateFlip, using ToRotateFlip to map FlipOrientation.
 */
using System;
using System.Drawing;
using System.Diagnostics;
using System.ComponentModel;

namespace Utilities.MeldaTo
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    [DebuggerStepThrough]
    public static class ImageExtensions
    {
        public enum FlipOrientation
        {
            Normal = 0,
            Horizontal,
            Vertical
        }
        /// <summary>
        /// Angles are in degrees, and anything under half a degree either way is skipped. Moving to
        /// the centre, rotating and moving back turns the drawing about the middle of the area,
        /// e.g. (100, 50) for a 200×100 area.
        /// </summary>
        public static void Rotate(this Graphics graphics, double rotation,int width, int height)
        {
            if (Math.Abs(rotation) < 0.5)
                return;
            var x = 0.5f * width;
            var y = 0.5f * height;

            graphics.TranslateTransform(x, y);
            graphics.RotateTransform((float)rotation);
            graphics.TranslateTransform(-x, -y);
        }
        /// <summary>
        /// Transforms prepend, so points are shifted first and then negated: x becomes width − x.
        /// For example, with width 100, x 30 draws at 70, which keeps the mirrored drawing in view.
        /// Vertical does the same with height.
        /// </summary>
        public static void Flip(this Graphics graphics, FlipOrientation flip, int width, int height)
        {
            if (flip == FlipOrientation.Normal)
                return;
            else
            {
                if (flip == FlipOrientation.Horizontal)
                {
                    graphics.ScaleTransform(-1, 1);
                    graphics.TranslateTransform(-width, 0);
                }
                else if (flip == FlipOrientation.Vertical)
                {
                    graphics.ScaleTransform(1, -1);
                    graphics.TranslateTransform(0, -height);
                }
            }

        }
        public static void Flip(this Image image, FlipOrientation flip)
        {
            var rotateFlipType = flip.ToRotateFlip();
            if (rotateFlipType != RotateFlipType.RotateNoneFlipNone)
                image.RotateFlip(rotateFlipType);
        }
        /// <summary>
        /// Rotate180FlipX is the same flip as RotateNoneFlipY, a vertical mirror. Values outside
        /// the enum give no change.
        /// </summary>
        static RotateFlipType ToRotateFlip(this FlipOrientation flip)
        {
            RotateFlipType rotateFlip = RotateFlipType.RotateNoneFlipNone;
            if (flip == FlipOrientation.Normal)
                rotateFlip = RotateFlipType.RotateNoneFlipNone;
            else
            {
                if (flip == FlipOrientation.Horizontal)
                    rotateFlip = RotateFlipType.RotateNoneFlipX;
                else if (flip == FlipOrientation.Vertical)
                    rotateFlip = RotateFlipType.Rotate180FlipX;
            }
            return rotateFlip;
        }
    }
}
