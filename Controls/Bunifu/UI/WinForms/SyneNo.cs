/*
 * Draws a rounded progress bar as a user control. The border and empty track are painted into a
 * bitmap that becomes the control's BackgroundImage, and the filled part is an image shown in the
 * child PictureBox. Refresh is the central redraw: it enforces a minimum height, repaints the
 * background and then renders the bar for the current Value, and most property setters, Load and
 * Resize call it. ValueToPixel maps a value to a bar width. The render methods then take one of
 * two paths: a plain rounded rectangle when both progress colours match, or a rounded gradient
 * image when they differ. With Animation above zero, setting Value only starts the timer, and each
 * tick moves curAnimProgressWidth part of the way toward the target width.
 */
#region using
using System;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using Bunifu.Core;
using Bunifu.Core.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Drawing.Design;
using Bunifu.Core.Fonts;
#endregion

namespace Bunifu.UI.Winforms
{
    [DefaultEvent("onValueChange"), ToolboxBitmap(@"C:\Bunifu Framework\icons\ui.ico"), Description("Bunifu Customizable progressbar.")]
    public partial class SyneNo : UserControl
    {
        #region declarations

        /// <summary>
        /// ValueToPixel replaces this with 1 when both progress colours match, but the
        /// single-colour inset rectangle in the render methods still uses 1.6.
        /// </summary>
        private double _BorderRatio = 1.6; // Added border thickness ratio on X Axis
        private int _Value; // Progress bar value
        private int _MaximumValue = 100; // Progress bar maximum value
        private int _AnimationStep = 10; // Divisor of the remaining distance per animation cycle
        private int _Animation = 0; // Animation speed in ms
        private int _MinimumValue; // Progress bar minimum value
        /// <summary>
        /// Pixel width of the bar as last drawn by the animation. Load, Resize and the timer's
        /// final tick set it back to ValueToPixel(Value), so the next animation starts from the
        /// width on screen.
        /// </summary>
        private int curAnimProgressWidth; // Animation internal values.
        private int _BorderRadius = 5; // Rounded corner radius of the progress bar
        private int _BorderThickness = 2; // Border thickness sizing of the progress bar
        private Color _BorderColor = Color.FromArgb(39, 53, 85); // The border color of the progress bar
        private Color _ProgressColorLeft = Color.FromArgb(63, 81, 181); // The left side color of progress bar
        private Color _ProgressColorRight = Color.FromArgb(63, 81, 181); // The right side color of progress bar
        private Color _ProgressBackColor = Color.FromArgb(39, 53, 85); // The BACKGROUND COLOR of the progress bar

        #endregion

        public SyneNo()
        {
            // Sets the default 284x10 size and wires Load and Resize, so the first real drawing
            // happens in the Load handler.
            InitializeComponent();
        }
        
        #region Events
        public event EventHandler onValueChange;
        #endregion

        #region BunifuProperties

        [Category("Bunifu Properties")]
        public int Value
        {
            get { return _Value; }
            set
            {
                // An out-of-range value is dropped silently: the field keeps its old value and no
                // event is raised.
                if (value >= MinimumValue && value <= MaximumValue)
                {
                    _Value = value;
                    // When animating, nothing is drawn here; the timer ticks redraw the bar step
                    // by step until it reaches the new width.
                    if (Animation > 0)
                    {
                        animationTimer.Start();
                    }
                    else
                    {
                        this.Refresh();
                    }
                    // Raised on every accepted assignment, even one that repeats the current
                    // value.
                    if (onValueChange != null)
                    {
                        onValueChange(this, new EventArgs());
                    }
                }
            }
        }



        [Category("Bunifu Properties")]
        public int MaximumValue
        {
            get { return _MaximumValue; }
            set
            {
                //The maximum must stay above the minimum
                if (value > MinimumValue)
                {
                    _MaximumValue = value;
                    this.Refresh();
                }
            }
        }

        [Category("Bunifu Properties")]
        public int MinimumValue
        {
            get { return _MinimumValue; }
            set
            {
                //The minimum must stay below the maximum
                if (value < MaximumValue)
                {
                    _MinimumValue = value;
                    this.Refresh();
                }
            }
        }

        [Category("Bunifu Properties")]
        public int Animation
        {
            get { return _Animation; }
            set
            {
                _Animation = value;
                // Timer.Interval must be positive, so zero or negative values leave the interval
                // unchanged and only redraw without animation.
                if (value > 0)
                {
                    this.animationTimer.Interval = Animation;
                }
                else
                {
                    this.Refresh();
                }
            }
        }

        [Category("Bunifu Properties")]
        public int AnimationStep
        {
            get { return _AnimationStep; }
            set
            {
                // The step is a divisor in animationTimer_Tick, so zero or negative values are
                // ignored to avoid division by zero.
                if (value > 0)
                {
                    _AnimationStep = value;
                }
            }
        }

        [Category("Bunifu Properties")]
        public int BorderRadius
        {
            get { return _BorderRadius; }
            set
            {
                // Non-positive radii are ignored; the radius also feeds the minimum height
                // computed in Refresh.
                if (value > 0)
                {
                    _BorderRadius = value;
                    this.Refresh();
                }
            }
        }

        [Category("Bunifu Properties")]
        public int BorderThickness
        {
            get { return _BorderThickness; }
            set
            {
                // Non-positive thicknesses are ignored; the thickness sets the border pen width,
                // the insets and the minimum height.
                if (value > 0)
                {
                    _BorderThickness = value;
                    this.Refresh();
                }
            }
        }

        [Category("Bunifu Properties")]
        public Color BorderColor
        {
            get { return _BorderColor; }
            set
            {
                _BorderColor = value;
                this.Refresh();
            }
        }

        [Category("Bunifu Properties")]
        public Color ProgressColorLeft
        {
            get { return _ProgressColorLeft; }
            set
            {
                _ProgressColorLeft = value;
                this.Refresh();
            }
        }

        [Category("Bunifu Properties")]
        public Color ProgressColorRight
        {
            get { return _ProgressColorRight; }
            set
            {
                _ProgressColorRight = value;
                this.Refresh();
            }
        }

        [Category("Bunifu Properties")]
        public Color ProgressBackColor
        {
            get { return _ProgressBackColor; }
            set
            {
                _ProgressBackColor = value;
                this.Refresh();
            }
        }

        #region Hidden propeties

        /// <summary>
        /// RenderBg replaces BackgroundImage on every redraw, so it and its layout are hidden from
        /// the property grid.
        /// </summary>
        [Browsable(false)]
        [Category("Bunifu Properties")]
        public override Image BackgroundImage
        {
            get
            {
                return base.BackgroundImage;
            }
            set
            {
                base.BackgroundImage = value;
            }
        }

        [Browsable(false)]
        public override ImageLayout BackgroundImageLayout
        {
            get
            {
                return base.BackgroundImageLayout;
            }
            set
            {
                base.BackgroundImageLayout = value;
            }
        }

        #endregion

        #endregion

        #region BunifuMethods
        /// <summary>
        /// Clears the whole surface, so any earlier drawing on gfx is lost. The fill comes first
        /// and the outline is drawn over it. CornerRadius is passed to AddArc as the arc's width
        /// and height, so it acts as the corner diameter.
        /// </summary>
        private void DrawRoundedRectangle(Graphics gfx, Rectangle Bounds, int CornerRadius, Pen DrawPen, Color FillColor)
        {
            gfx.Clear(Color.Transparent);
            GraphicsPath gfxPath = new GraphicsPath();
            DrawPen.StartCap = DrawPen.EndCap = LineCap.Round;
            gfxPath.AddArc(Bounds.X, Bounds.Y, CornerRadius, CornerRadius, 180, 90);
            gfxPath.AddArc(Bounds.X + Bounds.Width - CornerRadius, Bounds.Y, CornerRadius, CornerRadius, 270, 90);
            gfxPath.AddArc(Bounds.X + Bounds.Width - CornerRadius, Bounds.Y + Bounds.Height - CornerRadius, CornerRadius, CornerRadius, 0, 90);
            gfxPath.AddArc(Bounds.X, Bounds.Y + Bounds.Height - CornerRadius, CornerRadius, CornerRadius, 90, 90);
            gfxPath.CloseAllFigures();
            using (SolidBrush fillBrush = new SolidBrush(FillColor))
                gfx.FillPath(fillBrush, gfxPath);
            // The fill uses the caller's smoothing mode; only the outline is drawn in HighQuality
            // mode.
            gfx.SmoothingMode = SmoothingMode.HighQuality;
            gfx.DrawPath(DrawPen, gfxPath);
            gfx.SmoothingMode = SmoothingMode.AntiAlias;
            gfxPath.Dispose();
        }

        /// <summary>
        /// Pixels outside the rounded path keep BackgroundColor. The TextureBrush tiles StartImage
        /// from the origin, so the result has the same size as the source.
        /// </summary>
        public static Image RoundCorners(Image StartImage, int CornerRadius, Color BackgroundColor)
        {
            Bitmap RoundedImage = new Bitmap(StartImage.Width, StartImage.Height);
            using (Graphics g = Graphics.FromImage(RoundedImage))
            {
                g.Clear(BackgroundColor);
                g.SmoothingMode = SmoothingMode.AntiAlias;
                Brush brush = new TextureBrush(StartImage);
                GraphicsPath gp = new GraphicsPath();
                gp.AddArc(0, 0, CornerRadius, CornerRadius, 180, 90);
                gp.AddArc(RoundedImage.Width - CornerRadius, 0, CornerRadius, CornerRadius, 270, 90);
                gp.AddArc(RoundedImage.Width - CornerRadius, RoundedImage.Height - CornerRadius, CornerRadius, CornerRadius, 0, 90);
                gp.AddArc(0, RoundedImage.Height - CornerRadius, CornerRadius, CornerRadius, 90, 90);
                g.FillPath(brush, gp);
                g.Dispose();
                gp.Dispose();
                brush.Dispose();
                return RoundedImage;
            }

        }

        /// <summary>
        /// Same as the overload above, but the output size is given separately: a source smaller
        /// than size is tiled, a larger one is cropped. Any failure, such as a zero width or height
        /// making Bitmap throw, returns null.
        /// </summary>
        public static Image RoundCorners(Size size, Image StartImage, int CornerRadius, Color BackgroundColor)
        {
            try
            {
                Bitmap RoundedImage = new Bitmap(size.Width, size.Height);
                using (Graphics g = Graphics.FromImage(RoundedImage))
                {
                    g.Clear(BackgroundColor);
                    g.SmoothingMode = SmoothingMode.AntiAlias;
                    Brush brush = new TextureBrush(StartImage);
                    GraphicsPath gp = new GraphicsPath();
                    gp.AddArc(0, 0, CornerRadius, CornerRadius, 180, 90);
                    gp.AddArc(RoundedImage.Width - CornerRadius, 0, CornerRadius, CornerRadius, 270, 90);
                    gp.AddArc(RoundedImage.Width - CornerRadius, RoundedImage.Height - CornerRadius, CornerRadius, CornerRadius, 0, 90);
                    gp.AddArc(0, RoundedImage.Height - CornerRadius, CornerRadius, CornerRadius, 90, 90);
                    g.FillPath(brush, gp);
                    g.Dispose();
                    gp.Dispose();
                    brush.Dispose();
                    return RoundedImage;
                }
            }
            catch (Exception)
            {
                return null;
            }

        }

        /// <summary>
        /// This private method hides Control.Refresh, so calls from inside the class redraw through
        /// the bitmaps and do not just invalidate.
        /// </summary>
        private void Refresh()
        {
            //handle control's minimum height
            int minimumHeight = (BorderThickness * 2) + BorderRadius;
            // With BorderThickness 2 and BorderRadius 5 the minimum is 9, so the default height of
            // 10 is left alone. Setting Height raises Resize, whose handler calls this method
            // again.
            if (this.Height < minimumHeight)
            {
                this.Height = minimumHeight;
            }

            //draw background and progress bar
            RenderBg();
            // The background goes first because both render paths rely on it for the border around
            // the bar.
            RenderProgressByValue(Value);
        }

        #region Calculations
        private int ValueToPixel(int Value)
        {
            double borderRatio = _BorderRatio;

            // A single-colored progress uses no extra border ratio
            if (ProgressColorLeft == ProgressColorRight)
            {
                borderRatio = 1;
            }
            // Without an extra ratio (single colour) the track is Width - 2*BorderThickness. With
            // a gradient it is Width - 2*1.6*BorderThickness. The value counts from MinimumValue.
            // For example, Width 284, BorderThickness 2 and range 0..100 give Value 50 →
            // 50*277.6/100 = 138.8 → 139 px (gradient) or 50*280/100 = 140 px (single colour).
            // The width term is a double, so the division is not integer division.
            int returnValue = (int)Math.Round((((Value - MinimumValue) * (this.Width - (BorderThickness * borderRatio * 2))) / (MaximumValue - MinimumValue)), 0);

            return returnValue;
        }

        private int PixelToValue(int Pixel)
        {
            double borderRatio = _BorderRatio;

            // A single-colored progress uses no extra border ratio
            if (ProgressColorLeft == ProgressColorRight)
            {
                borderRatio = 1;
            }
            int returnValue = (int)Math.Round(((Pixel * (this.Width - (BorderThickness * borderRatio * 2))) / (MaximumValue - MinimumValue)), 0);

            return returnValue;
        }
        #endregion

        #region ProgressCreator
        private void RenderProgressByValue(int Value)
        {
            int ValueY = Value;
            // A Bitmap of width 0 throws ArgumentException, so the drawn width is at least 1 px.
            if (ValueY == 0) { ValueY = 1; }
            // The bitmap's width crops the drawing, so only the part of the track up to the value
            // stays visible.
            int ProgressWidth = Math.Max(1, ValueToPixel(ValueY));


            Bitmap ProgressBox = new Bitmap(ProgressWidth, this.Size.Height);

            //if progress colored with left to right gradient color
            if (ProgressColorLeft != ProgressColorRight)
            {
                // In gradient mode the panel is sized and placed by hand instead of docked. With
                // Height 10 and BorderThickness 2: Height 6, Top 5 - 3 + 1 + 1 = 4, and Left 2 + 1
                // = 3.
                progressPanel.Dock = DockStyle.None;
                progressPanel.Width = ValueToPixel(ValueY);
                progressPanel.Height = (Height - (BorderThickness * 2));
                progressPanel.Top = (Height / 2) - (progressPanel.Height / 2) + ((int)Math.Round((BorderThickness / 2.0), 0)) + 1;
                progressPanel.Left = BorderThickness + (BorderThickness / 2);

                ProgressBox.Dispose();
                // This bitmap replaces the value-sized one just disposed.
                ProgressBox = RenreMex.ApplyGradient(this, ProgressColorLeft, ProgressColorRight, 1);
                // The old image is disposed before it is replaced, so repeated redraws do not pile
                // up bitmaps.
                progressPanel.Image?.Dispose();
                // The rounded image covers the full track width (284 - 2*3 = 278 at the defaults).
                // The panel's narrower Width crops it to the value, so the left corners stay
                // rounded.
                progressPanel.Image = RoundCorners(new Size(this.Width - (progressPanel.Left * 2), progressPanel.Height - BorderThickness), ProgressBox, BorderRadius, Color.Transparent);
                progressPanel.BackColor = Color.Transparent;
                ProgressBox.Dispose();
                return;
            }


            //if progress colored with a single color
            progressPanel.Dock = DockStyle.Fill;
            using (Graphics gfx = Graphics.FromImage(ProgressBox))
            {
                gfx.SmoothingMode = SmoothingMode.HighQuality;
                gfx.Clear(Color.Transparent);
                // The rectangle spans the whole track, inset by (int)(BorderThickness*1.6) on each
                // side (3 px for thickness 2), and the bitmap's width ProgressWidth cuts it off at
                // the value.
                Rectangle ContainerRect = new Rectangle((int)(BorderThickness * _BorderRatio), (int)(BorderThickness * _BorderRatio), Width - (int)(BorderThickness * _BorderRatio) * 2, Height - (int)(BorderThickness * _BorderRatio) * 2);
                // The pen and the fill share one colour, so the 1 px outline only smooths the
                // edge.
                using (Pen pen = new Pen(ProgressColorLeft, 1))
                    DrawRoundedRectangle(gfx, ContainerRect, BorderRadius, pen, ProgressColorLeft);

                progressPanel.Image?.Dispose();
                // The panel now owns ProgressBox and disposes it on the next redraw, so no using
                // block wraps it here.
                progressPanel.Image = ProgressBox;
                progressPanel.BackColor = Color.Transparent;

            }


        }
        #endregion

        #region ProgressCreator
        /// <summary>
        /// Same drawing as RenderProgressByValue, but it takes a pixel width directly from the
        /// animation instead of converting a value. A width of 0 becomes 1 so that the Bitmap can
        /// be created.
        /// </summary>
        private void RenderProgressByPixel(int Pixels)
        {
            int ValueX = Pixels;
            if (ValueX == 0) { ValueX = 1; }
            int ProgressWidth = ValueX;
            Bitmap ProgressBox = new Bitmap(ProgressWidth, this.Size.Height);

            //if progress colored with left to right gradient color
            if (ProgressColorLeft != ProgressColorRight)
            {
                progressPanel.Dock = DockStyle.None;
                // The animated width is used as is, so the gradient panel grows or shrinks each
                // tick while its image stays full length.
                progressPanel.Width = ValueX;
                progressPanel.Height = (Height - (BorderThickness * 2));
                progressPanel.Top = (Height / 2) - (progressPanel.Height / 2) + ((int)Math.Round((BorderThickness / 2.0), 0)) + 1;
                progressPanel.Left = BorderThickness + (BorderThickness / 2);



                ProgressBox.Dispose();
                ProgressBox = RenreMex.ApplyGradient(this, ProgressColorLeft, ProgressColorRight, 1);
                progressPanel.Image?.Dispose();
                progressPanel.Image = RoundCorners(new Size(this.Width - (progressPanel.Left * 2), progressPanel.Height - BorderThickness), ProgressBox, BorderRadius, Color.Transparent);
                progressPanel.BackColor = Color.Transparent;
                ProgressBox.Dispose();
                return;
            }

            //if progress colored with a single color
            progressPanel.Dock = DockStyle.Fill;
            using (Graphics gfx = Graphics.FromImage(ProgressBox))
            {
                gfx.SmoothingMode = SmoothingMode.HighQuality;
                gfx.Clear(Color.Transparent);
                Rectangle ContainerRect = new Rectangle((int)(BorderThickness * _BorderRatio), (int)(BorderThickness * _BorderRatio), Width - (int)(BorderThickness * _BorderRatio) * 2, Height - (int)(BorderThickness * _BorderRatio) * 2);
                using (Pen pen = new Pen(ProgressColorLeft, 1))
                    DrawRoundedRectangle(gfx, ContainerRect, BorderRadius, pen, ProgressColorLeft);

                progressPanel.Image?.Dispose();
                progressPanel.Image = ProgressBox;
                progressPanel.BackColor = Color.Transparent;
            }
        }
        #endregion

        #region BgCreator
        private void RenderBg()
        {
            try
            {
                // Any failure, such as a zero-sized control making Bitmap throw, is swallowed and
                // the previous background stays in place.
                Bitmap bg = new Bitmap(this.Size.Width, this.Size.Height);
                Graphics gfx = Graphics.FromImage(bg);
                gfx.SmoothingMode = SmoothingMode.HighQuality;
                gfx.Clear(Color.Transparent);
                // The pen is centred on the path, so an inset of BorderThickness keeps the whole
                // border stroke inside the bitmap.
                Rectangle ContainerRect = new Rectangle(BorderThickness, BorderThickness, Width - (BorderThickness) * 2, Height - (BorderThickness) * 2);
                using (Pen pen = new Pen(BorderColor, (float)BorderThickness))
                    DrawRoundedRectangle(gfx, ContainerRect, BorderRadius, pen, ProgressBackColor);
                // The previous background bitmap is disposed before it is replaced, so each redraw
                // holds just one.
                this.BackgroundImage?.Dispose();
                this.BackgroundImage = bg;
                gfx.Dispose();
            }
            catch (Exception)
            {


            }
        }
        #endregion

        #endregion

        #region BunifuEvents

        private void SyneNo_Resize(object sender, EventArgs e)
        {
            this.Refresh();
            // Refresh has already drawn the bar at its full width, so the animation position is
            // set to match it.
            curAnimProgressWidth = ValueToPixel(Value);
        }

        private void SyneNo_Load(object sender, EventArgs e)
        {
            // First full drawing of the control, once the designer settings and any property
            // values have been applied.
            this.Refresh();
            curAnimProgressWidth = ValueToPixel(Value);
        }

        /// <summary>
        /// Each tick covers 1/AnimationStep of the remaining distance in integer pixels, with at
        /// least 1. From 0 toward 139 with step 10 the widths are 13, 25, 36 and so on; once the
        /// gap is under 10 the bar moves 1 px per tick. A step never exceeds the gap, so the width
        /// lands exactly on the target and never overshoots.
        /// </summary>
        private void animationTimer_Tick(object sender, EventArgs e)
        {
            //We keep incrementing progress bar's value until 
            //it reaches the actual value and timer will then be stopped
            if (curAnimProgressWidth < ValueToPixel(Value))
            {
                curAnimProgressWidth += Math.Max(1, (ValueToPixel(Value) - curAnimProgressWidth) / AnimationStep);
                RenderProgressByPixel(curAnimProgressWidth);
            }
            else if (curAnimProgressWidth > ValueToPixel(Value))
            {
                curAnimProgressWidth -= Math.Max(1, (curAnimProgressWidth - ValueToPixel(Value)) / AnimationStep);
                RenderProgressByPixel(curAnimProgressWidth);
            }
            else
            {
                // Reached only when the widths are equal. Stopping here ends the ticks until the
                // next Value assignment starts the timer again.
                curAnimProgressWidth = ValueToPixel(Value);
                animationTimer.Stop();
            }
        }
        #endregion

        #region Bunifu Events

        private void progressPanel_Click(object sender, EventArgs e)
        {
            // Calls the class's own Refresh, which redraws the background and the bar for the
            // current Value.
            Refresh();
        }



        #endregion
    }
}
