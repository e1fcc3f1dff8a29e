/*
 * Draws a panel with a soft drop shadow built from embedded edge and corner images. Each paint
 * clears to BackColor and tiles edge images along strips with texture brushes. It then places
 * corner images and fills and outlines the inner panel rectangle. Every position comes from Width,
 * Height, the fixed shadowSize and shadowMargin, so a Resize handler forces a repaint.
 * ShadowTopLeftVisible adds top and left strips plus a top-left corner, and it pushes the panel
 * inward.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Bunifu.Core;

namespace Bunifu.UI.WinForm.NorraTo
{
    public class NorraTo : Panel
    {
        // Constructor
        public NorraTo()
        {
            Auth.InitializeComponent("Bunifu UI WinForms");
            // Hooks Resize so the whole shadow layout, which depends on Width and Height, is
            // redrawn when the size changes.
            InitializeComponent();
        }

        // CUSTOM COLORS ***
        #region Custom Colors
        /*** PANEL COLOR ***/
        Color _panelColor;
        /// <summary>
        /// Stored only; the new color appears on the next paint, where it fills the inner panel
        /// rectangle.
        /// </summary>
        public Color PanelColor
        {
            get { return _panelColor; }
            set { _panelColor = value; }
        }

        /*** BORDER COLOR ***/
        Color _borderColor = Color.Gainsboro;
        /// <summary>
        /// Stored only and read on the next paint as the inner panel's outline color.
        /// </summary>
        public Color BorderColor
        {
            get { return _borderColor; }
            set { _borderColor = value; }
        }
        #endregion

        // SHADOW DEPTH ***
        #region Shadow settings

        bool _shadowTopLeftVisible;
        public bool ShadowTopLeftVisible
        {
            get { return _shadowTopLeftVisible; }
            // Refresh repaints at once, because this setting changes the strip layout and the
            // panel offset.
            set { _shadowTopLeftVisible = value; Refresh(); }
        }

        /// <summary>
        /// Thickness in pixels of every shadow strip and corner cell; no member changes it.
        /// </summary>
        int shadowSize = 5;
        int shadowMargin = 2;
        /// <summary>
        /// Reads and writes shadowMargin, the inset of strip ends and corners from the control's
        /// edges, not shadowSize. OnPaint doubles it through marginFactor when the top-left shadow
        /// is on.
        /// </summary>
        public int ShadowDept
        {
            get { return shadowMargin; }
            set { shadowMargin = value; Refresh(); }
        }
        #endregion

        // DRAWING SHADOW EFFECT
        #region Shadow Images Mapping

        static Image shadowDownRight = new Bitmap(typeof(NorraTo), "Images.tshadowdownright.png");
        /// <summary>
        /// Each shadow image is loaded once from resources embedded in this type's assembly and
        /// shared by every instance; OnPaint draws them but does not dispose them.
        /// </summary>
        static Image shadowDownLeft = new Bitmap(typeof(NorraTo), "Images.tshadowdownleft.png");
        static Image shadowDown = new Bitmap(typeof(NorraTo), "Images.tshadowdown.png");
        static Image shadowRight = new Bitmap(typeof(NorraTo), "Images.tshadowright.png");

        static Image shadowTopRight = new Bitmap(typeof(NorraTo), "Images.tshadowtopright.png");
        static Image shadowUpRight = new Bitmap(typeof(NorraTo), "Images.tshadowupright.png");
        static Image shadowUpLeft = new Bitmap(typeof(NorraTo), "Images.tshadowupleft.png");
        static Image shadowUp = new Bitmap(typeof(NorraTo), "Images.tshadowup.png");
        static Image shadowLeft = new Bitmap(typeof(NorraTo), "Images.tshadowleft.png");

        static Image shadowTopLeft = new Bitmap(typeof(NorraTo), "Images.tshadowtopleft.png");

        #endregion

        // OVERRIDING THE VIRTUAL METHOD ON_PAINT 
        #region OverrideOnPaint
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            e.Graphics.Clear(this.BackColor);

            Graphics graph = e.Graphics;

            // Tile mode repeats each edge image along the full length of its strip.
            TextureBrush shadRight = new TextureBrush(shadowRight, System.Drawing.Drawing2D.WrapMode.Tile);
            TextureBrush shadDown = new TextureBrush(shadowDown, System.Drawing.Drawing2D.WrapMode.Tile);
            TextureBrush shadLeft = new TextureBrush(shadowLeft, System.Drawing.Drawing2D.WrapMode.Tile);
            TextureBrush shadUp = new TextureBrush(shadowUp, System.Drawing.Drawing2D.WrapMode.Tile);
            // Translating a brush moves its texture origin onto its strip, so tiling starts at the
            // strip's edge; for Height 100 the down image's first row lands at y 95.
            shadDown.TranslateTransform(0, Height - shadowSize);
            shadRight.TranslateTransform(Width - shadowSize, 0);
            if (ShadowTopLeftVisible == true)
            {
                shadUp.TranslateTransform(0, shadowSize);
                shadLeft.TranslateTransform(shadowSize, 0);
            }



            //Some Calculation For Shadow Placing ***
            int marginFactor = 1;
            Color borderColor = BorderColor;
            if (ShadowTopLeftVisible == true)
            {
                marginFactor = 2;
                // With the top-left shadow on, this paint draws no border; BorderColor keeps its
                // value for when the option is turned off.
                borderColor = Color.Transparent;
            }

            // The bottom strip uses shadowMargin without marginFactor. For Width 200, Height 100
            // and margin 2 it is (7, 95, 188, 5), ending at x 195 where the bottom-right corner
            // starts.
            Rectangle ShadowDownRectangle = new Rectangle(shadowSize + shadowMargin, Height - shadowSize,
                            Width - (shadowSize * 2 + shadowMargin), shadowSize);
            Rectangle ShadowUpRectangle = new Rectangle(shadowSize + (shadowMargin * marginFactor),
                            shadowSize, Width - (shadowSize * 2 + (shadowMargin * marginFactor)),
                            shadowSize);

            // With the same sizes and marginFactor 1, the right strip is (195, 7, 5, 88), running
            // from y 7 down to the bottom-right corner at y 95.
            Rectangle ShadowRightRectangle = new Rectangle(Width - shadowSize, shadowSize + (shadowMargin * marginFactor),
                            shadowSize, Height - (shadowSize * 2 + (shadowMargin * marginFactor)));
            Rectangle ShadowLeftRectangle = new Rectangle(shadowSize, shadowSize + (shadowMargin * marginFactor),
                            shadowSize, Height - (shadowSize * 2 + (shadowMargin * marginFactor)));

            graph.FillRectangle(shadDown, ShadowDownRectangle);
            graph.FillRectangle(shadRight, ShadowRightRectangle);
            if (ShadowTopLeftVisible == true)
            {
                graph.FillRectangle(shadUp, ShadowUpRectangle);
                graph.FillRectangle(shadLeft, ShadowLeftRectangle);
                // The corner sits at x shadowSize, aligned with the left strip; with margin 2 it
                // spans y 4 to 9, where the left strip begins.
                graph.DrawImage(shadowTopLeft, new Rectangle(shadowSize, shadowMargin * marginFactor, shadowSize, shadowSize));
            }
            // Drawn in both modes; its y follows marginFactor, so it ends where the right strip
            // starts.
            graph.DrawImage(shadowTopRight, new Rectangle(Width - shadowSize, shadowMargin * marginFactor, shadowSize, shadowSize));
            graph.DrawImage(shadowDownRight, new Rectangle(Width - shadowSize, Height - shadowSize, shadowSize, shadowSize));
            graph.DrawImage(shadowDownLeft, new Rectangle(shadowMargin * marginFactor, Height - shadowSize, shadowSize, shadowSize));

            //Some Calculation For MainPanel Placing ***
            // With the top-left shadow on, the panel starts below and right of its strips, which
            // end at twice shadowSize, so the fill does not cover them.
            int panelOffset = ShadowTopLeftVisible ? shadowSize * 2 : 1;
            // With the shadow off and Width 200, Height 100 this is (1, 1, 193, 93), so the
            // outline's right edge is x 194, just before the right strip.
            Rectangle rectangleHolder = new Rectangle(panelOffset, panelOffset, Width - (shadowSize + 1 + panelOffset), Height - (shadowSize + 1 + panelOffset));

            SolidBrush sBrush = new SolidBrush(PanelColor);
            graph.FillRectangle(sBrush, rectangleHolder);

            Pen pen = new Pen(borderColor);
            graph.DrawRectangle(pen, rectangleHolder);

            // Brushes and the pen are created on each paint and disposed here; the static images
            // stay for later paints.
            sBrush.Dispose();
            pen.Dispose();
            shadDown.Dispose();
            shadRight.Dispose();
            shadUp.Dispose();
            shadLeft.Dispose();
        }
        #endregion

        private void InitializeComponent()
        {
            SuspendLayout();
            Resize += new EventHandler(NorraTo_Resize);
            ResumeLayout(false);

        }

        private void NorraTo_Resize(object sender, EventArgs e)
        {
            // Refresh, unlike Invalidate, repaints synchronously during the resize.
            Refresh();
        }
    }
}
