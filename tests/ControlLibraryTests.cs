/*
 * Checks the control library against rendered pixels, path points and exact colour values. Control
 * tests paint a sized control into a fresh bitmap with Paint and classify its pixels with IsRed,
 * so their coordinates depend on the control's size and on text measured with its font. Colour,
 * path and image tests call the library directly.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Bunifu.UI.WinForm.NorraTo;
using Bunifu.UI.WinForms;
using Utilities.BunifuControl.Extensions;
using Utilities.MeldaTo;
using Utilities.NorraTo;
using Xunit;

namespace Tests
{
    public class ControlLibraryTests
    {
        /// <summary>
        /// Thresholds let shaded edge pixels count as red, while a white background always fails
        /// the green test.
        /// </summary>
        private static bool IsRed(Color c) => c.R > 200 && c.G < 80 && c.B < 80;

        private static Bitmap Paint(Control control)
        {
            // The bitmap takes the control's current size, so Paint must come after Size is set;
            // the caller owns the returned bitmap.
            var bitmap = new Bitmap(control.Width, control.Height);
            control.DrawToBitmap(bitmap, new Rectangle(Point.Empty, control.Size));
            return bitmap;
        }

        [Fact]
        public void MelleRexDrawsItsBorderAndClearsABandBehindItsLabel()
        {
            Ui.Run(() =>
            {
                var box = new MelleRex(3, 0, Color.Red) { Size = new Size(200, 100), BackColor = Color.White, Text = "Title" };
                // Half the measured label height is the row where the top border runs, which is
                // where the label band should cover it.
                int top = (int)(TextRenderer.MeasureText("Title", box.Font).Height / 2);
                int textWidth = TextRenderer.MeasureText("Title", box.Font).Width;
                Bitmap left = Paint(box);
                // Three pixels thick from x 1, in the border colour; the label band starts at the
                // indent of 10 and hides the top edge behind the text.
                Assert.True(IsRed(left.GetPixel(1, 50)) && IsRed(left.GetPixel(3, 50)) && !IsRed(left.GetPixel(6, 50)));
                // x 12 lies just past the indent of 10, so it is inside the band and shows the
                // white background.
                Assert.False(IsRed(left.GetPixel(12, top)));
                // x 180 is past the end of the short label on a 200-wide box, so the top edge is
                // visible there.
                Assert.True(IsRed(left.GetPixel(180, top)));

                box.LabelAlign = HorizontalAlignment.Right;
                Bitmap right = Paint(box);
                // Once the label is right-aligned, the band leaves the left end of the top edge,
                // so x 12 is red again.
                Assert.True(IsRed(right.GetPixel(12, top)));
                // The right-aligned label ends 10 pixels from the right edge, so its middle is at
                // 200 - 10 - textWidth / 2; a 40-pixel-wide label puts that at x 170.
                Assert.False(IsRed(right.GetPixel(box.Width - 10 - textWidth / 2, top)));
                // Range(20, 60) covers rows 20 through 79, clear of the top band, and every one
                // must be red for a solid left edge.
                Assert.All(Enumerable.Range(20, 60), y => Assert.True(IsRed(right.GetPixel(2, y))));

                // A dashed line leaves gaps along the left edge.
                box.LineStyle = MelleRex.LineStyles.Dash;
                Bitmap dashed = Paint(box);
                // Requiring both gaps and red pixels in the same span rules out a missing line as
                // well as a solid one.
                Assert.Contains(Enumerable.Range(20, 60), y => !IsRed(dashed.GetPixel(2, y)));
                Assert.Contains(Enumerable.Range(20, 60), y => IsRed(dashed.GetPixel(2, y)));
            });
        }

        [Fact]
        public void ColorBrightnessFollowsTheWorkedValuesAndRefusesFactorsPastOne()
        {
            // The expected values work out as 200 × (1 - 0.20) = 160 for darkening and 100 + (255
            // - 100) × 0.50 = 177.5, kept as 177, for lightening.
            Assert.Equal(Color.FromArgb(160, 160, 160), Color.FromArgb(200, 200, 200).DarkenBy(20));
            Assert.Equal(Color.FromArgb(177, 177, 177), Color.FromArgb(100, 100, 100).LightenBy(50));
            // A raw factor of 1.5 in either sign lies outside -1 to 1, so both calls must throw.
            Assert.Throws<ArgumentException>(() => ColorExtensions.ChangeColorBrightness(Color.FromArgb(100, 100, 100), 1.5f));
            Assert.Throws<ArgumentException>(() => ColorExtensions.ChangeColorBrightness(Color.FromArgb(100, 100, 100), -1.5f));
        }

        [Fact]
        public void RoundedRectanglePathsFollowRadiusAndDropStyle()
        {
            var rect = new Rectangle(0, 0, 100, 50);
            // With radius 0 the path reduces to the four corners, clockwise from the top-left,
            // once Distinct removes repeated points.
            using (GraphicsPath square = RoundedRectangle.DrawRoundedRectanglePath(rect, 0))
                Assert.Equal(new[] { new PointF(0, 0), new PointF(100, 0), new PointF(100, 50), new PointF(0, 50) }, square.PathPoints.Distinct());
            using (GraphicsPath rounded = RoundedRectangle.DrawRoundedRectanglePath(rect, 10))
            {
                // With radius 10 the straight top edge runs from x 10 to x 90, and the square
                // corner point is absent.
                Assert.Contains(new PointF(10, 0), rounded.PathPoints);
                Assert.Contains(new PointF(90, 0), rounded.PathPoints);
                Assert.DoesNotContain(new PointF(0, 0), rounded.PathPoints);
            }
            // The drop curve's control points sit h/20 = 2.5 -> 2 pixels above the bottom edge.
            using (GraphicsPath drop = RoundedRectangle.DrawRoundedRectanglePath(rect, 10, true))
                Assert.Contains(new PointF(50, 48), drop.PathPoints);
        }

        [Fact]
        public void ImageFlipMirrorsAPixelAndTinyRotationsChangeNothing()
        {
            // Horizontal flipping moves x 0 to 4 - 1 - 0 = 3 on the 4-wide image, and vertical
            // flipping moves y 0 to 2 - 1 - 0 = 1 on the 2-high image.
            foreach (var (flip, x, y) in new[] { (ImageExtensions.FlipOrientation.Horizontal, 3, 0), (ImageExtensions.FlipOrientation.Vertical, 0, 1) })
            {
                var image = new Bitmap(4, 2);
                image.SetPixel(0, 0, Color.Red);
                image.Flip(flip);
                Assert.True(IsRed(image.GetPixel(x, y)));
                Assert.False(IsRed(image.GetPixel(0, 0)));
            }
            using (var graphics = Graphics.FromImage(new Bitmap(10, 10)))
            {
                // A 0.4-degree rotation must leave the transform as identity, while 90 degrees
                // must change it.
                graphics.Rotate(0.4, 10, 10);
                Assert.True(graphics.Transform.IsIdentity);
                graphics.Rotate(90, 10, 10);
                Assert.False(graphics.Transform.IsIdentity);
            }
        }

        [Fact]
        public void RotationEditorShowsTheTrackBarValue()
        {
            Ui.Run(() =>
            {
                var editor = new RotationEditor();
                editor.rotator.Value = 90;
                // What the track bar does when a person moves it.
                typeof(TrackBar).GetMethod("OnScroll", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(editor.rotator, new object[] { EventArgs.Empty });
                Assert.Equal("90", editor.rotation_editor.Text);
            });
        }

        [Fact]
        public void LicensedControlsRefuseToBeCreated()
        {
            Ui.Run(() =>
            {
                // Each loads what it needs (NorraTo's shadows, MideTix's picture) before its check.
                Assert.Throws<LicenseException>(() => new NorraTo());
                Assert.Throws<LicenseException>(() => new MideTix());
                Assert.Throws<LicenseException>(() => new BrataLio());
                Assert.Throws<LicenseException>(() => new BradeMex());
                Assert.Throws<LicenseException>(() => new OblaTec2());
                Assert.Throws<LicenseException>(() => new PelneDor());
            });
        }
    }
}
