/*
 * Draws a user control whose surface is a filled path with an optional border: either a rectangle
 * with arc corners or an ellipse. It can also tint that surface when the pointer hovers over it or
 * presses it. Each visual property setter stores its value, calls Refresh and, for most
 * properties, raises a matching changed event; OnPaint then calls Redraw, which hands the current
 * values to DrawCanvas to build the path, fill it, stroke the border and draw the optional image.
 * The mouse handlers share saved colours and a leave-end time, so the hover, press and leave
 * effects return to the colours held before the pointer entered. Nested designer classes show a
 * subset of the properties in the design-time smart-tag panel and write them through designer
 * transactions.
 */
using Bunifu.Licensing;
using Bunifu.Licensing.LicenseProviders;
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Security.Permissions;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Bunifu.UI.WinForms
{
    using Utilities.SelveLor.Extensions;
    using Utilities.SelveLor.Transitions;

    /// <summary>
    /// All painting is custom and goes through DrawCanvas. The inherited BackColor, Text and Font
    /// are hidden, and the visible fill comes from BackgroundColor. DebuggerStepThrough makes the
    /// debugger step over this class's code unless a breakpoint is set inside it.
    /// </summary>
    [LicenseProvider(typeof(UIWinFormsLicenseProvider))]
    [Designer(typeof(BunifuDesigner))]
    [Description("Provides a rich and customizable User Control in place of the standard Windows Forms User Control.")]
    [DefaultProperty("Style")]
    [DefaultEvent("Click")]
    [Category("Bunifu UI For Windows Forms")]
    [ToolboxBitmap(typeof(UserControl))]
    [DebuggerStepThrough]
    public class SelveLor : UserControl
    {
        /// <summary>
        /// Read by DrawCanvas to decide whether to stroke the border. When false, the drawing area
        /// is still inset by one pixel.
        /// </summary>
        private bool _showBorders;
        /// <summary>
        /// Chooses between an eased Transition and an immediate assignment in every mouse handler.
        /// </summary>
        private bool _allowAnimations;
        private bool _allowMouseEffects;
        /// <summary>
        /// Used as the width and height of each corner arc's bounding box, so the visible corner
        /// radius is half this value.
        /// </summary>
        private int _borderRadius;
        /// <summary>
        /// Used both as the inset of DrawingRectangle from the client edges and as the pen width.
        /// </summary>
        private int _borderThickness;
        /// <summary>
        /// Bounded to -100..100 by the setter and passed to LightenBy when the pointer enters.
        /// </summary>
        private int _colorContrastOnHover;
        /// <summary>
        /// Bounded to -100..100 by the setter and passed to DarkenBy when the mouse button goes
        /// down.
        /// </summary>
        private int _colorContrastOnClick;

        /// <summary>
        /// The fill colour of the painted path, unlike base.BackColor, which DrawCanvas sets to
        /// transparent.
        /// </summary>
        private Color _backColor;
        private Color _borderColor;
        /// <summary>
        /// The background colour captured on mouse enter (or in SetDefaults), which leave and
        /// mouse-up restore.
        /// </summary>
        private Color _backColorSaved;
        /// <summary>
        /// The border colour captured alongside _backColorSaved and restored in the same places.
        /// </summary>
        private Color _borderColorSaved;
        /// <summary>
        /// The time at which the most recent leave fade ends, which is AnimationSpeed milliseconds
        /// after the leave. It starts as DateTime.MinValue, so the first mouse enter always
        /// captures the colours.
        /// </summary>
        private DateTime _leaveTransitionEnds;

        /// <summary>
        /// Offsets the image rectangle from the drawing area. The Right and Bottom values shrink
        /// its size rather than move it.
        /// </summary>
        private Padding _imageMargin;
        private UserControlStyles _style;
        private BorderStyles _borderStyle;
        private Image _image;

        /// <summary>
        /// Created by InitializeComponent and disposed in Dispose(bool).
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// The order matters. The container exists before anything else, the paint styles are set
        /// before any Refresh, and SetDefaults runs last because its setters call Refresh and check
        /// their values against Width and Height.
        /// </summary>
        public SelveLor()
        {
            InitializeComponent();
            LicenseValidator.Validate(Options.ProductTypes.UIWinForms, typeof(SelveLor), this);
            // UserPaint together with AllPaintingInWmPaint makes OnPaint draw everything, without
            // a separate background erase. OptimizedDoubleBuffer renders into a buffer first to
            // avoid flicker.
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            // Needed because DrawCanvas assigns Color.Transparent to BackColor. WinForms rejects
            // that assignment on controls without this style, and the surrounding catch would then
            // skip the whole paint.
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            SetDefaults();
        }

        /// <summary>
        /// Changing this value repaints immediately and then raises ShowBordersChanged.
        /// </summary>
        [Category("Bunifu Properties")]
        [Description("Sets a value indicating whether borders will be displayed along the control's edges.")]
        public virtual bool ShowBorders
        {
            get
            {
                return _showBorders;
            }
            set
            {
                _showBorders = value;
                Refresh();
                ShowBordersChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        [Category("Bunifu Properties")]
        [Description("Sets the control's Border Thickness.")]
        public virtual int BorderThickness
        {
            get
            {
                return _borderThickness;
            }
            set
            {
                // The value must lie in 0..Width-1; for example, with the default width of 90,
                // values 0 to 89 are accepted. An invalid value throws before anything is stored,
                // so the old thickness and the painted state stay as they were.
                if (value < 0 || value >= Width)
                {
                    throw new ArgumentOutOfRangeException("BorderThickness: It can either be 0 or a positive value, but must be lesser than the current Width.");
                }
                _borderThickness = value;
                Refresh();
                BorderThicknessChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        [Category("Bunifu Properties")]
        [Description("Sets the control's Border Radius.")]
        public virtual int BorderRadius
        {
            get
            {
                return _borderRadius;
            }
            set
            {
                // The upper bound uses the thickness at the moment of assignment. With Height 75
                // and BorderThickness 1, for example, 0..73 is accepted. A later BorderThickness
                // change does not re-check an existing radius.
                if (value < 0 || value > Height - BorderThickness * 2)
                {
                    throw new ArgumentOutOfRangeException("BorderRadius: It can either be 0 or a positive value, but must be lesser than 'Height + BorderThickness * 2'.");
                }
                _borderRadius = value;
                Refresh();
                BorderRadiusChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// This is the colour DrawCanvas fills with. DisplayName makes it appear as "BackColor" in
        /// the property grid, taking the place of the hidden inherited BackColor.
        /// </summary>
        [DisplayName("BackColor")]
        [Category("Bunifu Properties")]
        [Description("Sets the control's Back Color.")]
        public virtual Color BackgroundColor
        {
            get
            {
                return _backColor;
            }
            set
            {
                _backColor = value;
                Refresh();
                BackgroundColorChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        [Category("Bunifu Properties")]
        [Description("Sets the control's Border Color.")]
        public virtual Color BorderColor
        {
            get
            {
                return _borderColor;
            }
            set
            {
                _borderColor = value;
                Refresh();
                BorderColorChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Flat draws a rectangle with arc corners and Round draws an ellipse. The setter raises
        /// BunifuStyleChanged rather than a StyleChanged event.
        /// </summary>
        [Category("Bunifu Properties")]
        [Description("Sets the control's style with regards to its border-region.")]
        public virtual UserControlStyles Style
        {
            get
            {
                return _style;
            }
            set
            {
                _style = value;
                Refresh();
                BunifuStyleChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// This declaration hides the inherited UserControl.BorderStyle, which has a different
        /// type. Code that holds the control as a UserControl reaches the inherited property
        /// instead. DrawCanvas maps this value to a GDI+ DashStyle.
        /// </summary>
        [Category("Bunifu Properties")]
        [Description("[Beta] Sets the border style.")]
        public BorderStyles BorderStyle
        {
            get
            {
                return _borderStyle;
            }
            set
            {
                _borderStyle = value;
                Refresh();
                BorderStyleChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Drawn last, on top of the fill and border, and stretched into the rectangle that
        /// DrawCanvas computes. The setter raises no changed event.
        /// </summary>
        [Category("Bunifu Properties: Button Features")]
        [Description("Sets an image within the control.")]
        public Image Image
        {
            get
            {
                return _image;
            }
            set
            {
                _image = value;
                Refresh();
            }
        }

        [Category("Bunifu Properties: Button Features")]
        [Description("Sets a value indicating whether animations will be allowed when the control is active.")]
        public bool AllowAnimations
        {
            get
            {
                return _allowAnimations;
            }
            set
            {
                _allowAnimations = value;
                Refresh();
            }
        }

        /// <summary>
        /// The setter does not repaint, because the value only affects later mouse events.
        /// </summary>
        [Category("Bunifu Properties: Button Features")]
        [Description("Sets a value indicating whether mouse-effects will be allowed whenever mouse-events are being captured.")]
        public bool AllowMouseEffects
        {
            get
            {
                return _allowMouseEffects;
            }
            set
            {
                _allowMouseEffects = value;
            }
        }

        /// <summary>
        /// Only takes effect when AllowMouseEffects is also true. Each handler checks it inside
        /// that branch.
        /// </summary>
        [Category("Bunifu Properties: Button Features")]
        [Description("Sets a value indicating whether border-color-changes will be allowed whenever mouse-events are being captured.")]
        public bool AllowBorderColorChanges { get; set; }

        /// <summary>
        /// Passed as the duration of every eased transition. OnMouseLeave also adds it in
        /// milliseconds to compute when the leave fade ends.
        /// </summary>
        [Category("Bunifu Properties: Button Features")]
        [Description("Gets or sets the amount of time required for an animation to be played; examples of animations provided include MouseHover and MouseDown event animations.")]
        public int AnimationSpeed { get; set; }

        [Category("Bunifu Properties: Button Features")]
        [Editor(typeof(ContrastValueUIEditor), typeof(UITypeEditor))]
        [Description("Sets how dark or light the control's Color will be whenever a mouse-hover event has occurred. (Use a value between -100 and 100)")]
        public int ColorContrastOnHover
        {
            get
            {
                return _colorContrastOnHover;
            }
            set
            {
                // Values outside -100..100 throw, and the stored value is left unchanged.
                if (value < -100 || value > 100)
                {
                    throw new ArgumentOutOfRangeException("ColorContrastOnHover property: It can either have a positive or negative value ranging from -100 to 100.");
                }
                _colorContrastOnHover = value;
                Refresh();
            }
        }

        [Category("Bunifu Properties: Button Features")]
        [Editor(typeof(ContrastValueUIEditor), typeof(UITypeEditor))]
        [Description("Sets how dark or light the control's Color will be whenever a mouse-click event has occurred. (Use a value between -100 and 100)")]
        public int ColorContrastOnClick
        {
            get
            {
                return _colorContrastOnClick;
            }
            set
            {
                // Same range rule as ColorContrastOnHover.
                if (value < -100 || value > 100)
                {
                    throw new ArgumentOutOfRangeException("ColorContrastOnClick property: It can either have a positive or negative value ranging from -100 to 100.");
                }
                _colorContrastOnClick = value;
                Refresh();
            }
        }

        [Category("Bunifu Properties: Button Features")]
        [Description("Sets the Image's margin, that is, the distance between the Image and its surrounding borders.")]
        public Padding ImageMargin
        {
            get
            {
                return _imageMargin;
            }
            set
            {
                _imageMargin = value;
                Refresh();
            }
        }

        /// <summary>
        /// Hidden from the property grid and IntelliSense, because DrawCanvas never draws the text.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                base.Text = value;
            }
        }

        /// <summary>
        /// Hidden because DrawCanvas sets it to Color.Transparent on every paint, so a value set
        /// here would not persist. Use BackgroundColor instead.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override Color BackColor
        {
            get
            {
                return base.BackColor;
            }
            set
            {
                base.BackColor = value;
            }
        }

        /// <summary>
        /// Hidden because DrawCanvas draws no text, so the font has no visible effect.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override Font Font
        {
            get
            {
                return base.Font;
            }
            set
            {
                base.Font = value;
            }
        }

        /// <summary>
        /// The client area inset by the effective border thickness. It is recomputed on every
        /// DrawCanvas call, so it reflects the most recent paint.
        /// </summary>
        [Browsable(false)]
        public Rectangle DrawingRectangle { get; internal set; }

        /// <summary>
        /// Paints the control onto any Graphics using its current properties. This also updates
        /// DrawingRectangle as a side effect.
        /// </summary>
        public void Redraw(Graphics graphics)
        {
            DrawCanvas(graphics, BorderRadius, BorderThickness, BorderColor, BackgroundColor, Style);
        }

        /// <summary>
        /// Builds one path for both the fill and the border, then places the image inside it. For
        /// example, at the default 90x75 size with thickness 1, DrawingRectangle is (1,1,88,73).
        /// Any exception inside is caught and dropped, so a failure leaves only what was already
        /// drawn.
        /// </summary>
        private void DrawCanvas(Graphics graphics, int radius, int borderThickness, Color borderColor, Color backColor, UserControlStyles style)
        {
            try
            {
                // Assigning Transparent makes the area outside the path show the parent; this
                // relies on the SupportsTransparentBackColor style.
                BackColor = Color.Transparent;
                graphics.SmoothingMode = SmoothingMode.AntiAlias;

                GraphicsPath graphicsPath = new GraphicsPath();
                SolidBrush solidBrush = new SolidBrush(backColor);

                Size size = new Size(borderThickness * 2, borderThickness * 2);

                // Without borders, the drawing area is still inset by one pixel and the inner
                // image offsets still use 1. The pen is not used in this case.
                if (!ShowBorders) borderThickness = 1;

                // The rectangle is inset by borderThickness on every side. For example, with a
                // 90x75 client area and thickness 3, the result is (3,3,84,69).
                DrawingRectangle = new Rectangle(new Point(this.ClientRectangle.X + borderThickness, this.ClientRectangle.Y + borderThickness), new Size(this.ClientRectangle.Width - (borderThickness * 2), this.ClientRectangle.Height - (borderThickness * 2)));

                Rectangle rectangle = new Rectangle(new Point(Bounds.X + ImageMargin.Left + borderThickness, Bounds.Y + ImageMargin.Top + borderThickness), new Size(Width, Height));

                // Width/2 uses integer division, so an odd width such as 89 is treated as 88.
                double squareArea = Math.Pow((double)(2 * (DrawingRectangle.Width / 2)), 2.0);
                double circleArea = Math.Round(Math.PI, 2) * Math.Pow((double)(DrawingRectangle.Width / 2), 2.0);

                // Gives the inset from the drawing area's edge to a square that fits inside the
                // circle. Example with width 88: square = 88² = 7744, circle = 3.14 × 44² =
                // 6079.04, and √((7744 − 6079.04) / 8) = √208.12 ≈ 14.
                int circleInset = (int)Math.Sqrt((squareArea - circleArea) / 8.0);

                if (style == UserControlStyles.Round)
                {
                    // The ellipse is inset a further borderThickness from DrawingRectangle, and
                    // its size drops by borderThickness+1, so the stroke stays inside the client
                    // area.
                    graphicsPath.AddEllipse(DrawingRectangle.X + borderThickness, DrawingRectangle.Y + borderThickness, DrawingRectangle.Width - borderThickness - 1, DrawingRectangle.Height - borderThickness - 1);
                    // Shrinks the image area by circleInset on each side, plus ImageMargin, so the
                    // image sits within the circle instead of covering its curved edges.
                    rectangle = new Rectangle(new Point(DrawingRectangle.X + ImageMargin.Left + circleInset + borderThickness, DrawingRectangle.Y + ImageMargin.Top + borderThickness + circleInset), new Size(DrawingRectangle.Width - borderThickness - (circleInset * 2 + ImageMargin.Right), DrawingRectangle.Height - borderThickness - circleInset * 2 - ImageMargin.Bottom));
                }
                else
                {
                    // In the flat style, the image area is inset by the border thickness and
                    // ImageMargin inside DrawingRectangle.
                    rectangle = new Rectangle(new Point(DrawingRectangle.X + ImageMargin.Left + borderThickness, DrawingRectangle.Y + ImageMargin.Top + borderThickness), new Size(DrawingRectangle.Width - borderThickness * 2 - ImageMargin.Right, DrawingRectangle.Height - borderThickness * 2 - ImageMargin.Bottom));
                    // Radius values of 0 and 1 produce a plain rectangle; the default radius of 1
                    // falls into this case. Larger values add four quarter arcs, clockwise from
                    // the top-left corner.
                    if (radius > 1)
                    {
                        graphicsPath.AddArc(DrawingRectangle.X, DrawingRectangle.Y, radius, radius, 180f, 90f);
                        graphicsPath.AddArc(DrawingRectangle.X + DrawingRectangle.Width - radius, DrawingRectangle.Y, radius, radius, 270f, 90f);
                        graphicsPath.AddArc(DrawingRectangle.X + DrawingRectangle.Width - radius, DrawingRectangle.Y + DrawingRectangle.Height - radius, radius, radius, 0f, 90f);
                        graphicsPath.AddArc(DrawingRectangle.X, DrawingRectangle.Y + DrawingRectangle.Height - radius, radius, radius, 90f, 90f);
                        // Turns the arc curves into line segments before the path is filled and
                        // stroked.
                        graphicsPath.Flatten();
                    }
                    else
                    {
                        graphicsPath.AddRectangle(new Rectangle(DrawingRectangle.X, DrawingRectangle.Y, DrawingRectangle.Width, DrawingRectangle.Height));
                    }
                }
                // Closes the figure, so the four separate arcs become one closed outline joined by
                // straight edges.
                graphicsPath.CloseAllFigures();

                graphics.FillPath(solidBrush, graphicsPath);

                if (ShowBorders)
                {
                    using (Pen pen = new Pen(borderColor))
                    {
                        DashStyle dashStyle = DashStyle.Solid;

                        // Maps each BorderStyles value to the DashStyle of the same name. Any
                        // value not listed keeps the Solid starting value.
                        if (_borderStyle == BorderStyles.Solid) dashStyle = DashStyle.Solid;
                        else if (_borderStyle == BorderStyles.Dot) dashStyle = DashStyle.Dot;
                        else if (_borderStyle == BorderStyles.Dash) dashStyle = DashStyle.Dash;
                        else if (_borderStyle == BorderStyles.DashDot) dashStyle = DashStyle.DashDot;
                        else if (_borderStyle == BorderStyles.DashDotDot) dashStyle = DashStyle.DashDotDot;

                        pen.Color = borderColor;
                        // The pen is centred on the path, so half its width falls outside the
                        // fill. The inset in DrawingRectangle leaves room for that outer half.
                        pen.Width = borderThickness;
                        pen.DashStyle = dashStyle;
                        graphics.DrawPath(pen, graphicsPath);
                    }
                }

                // Disposed explicitly here, because these two objects are not in using blocks.
                solidBrush.Dispose();
                graphicsPath.Dispose();

                // Drawn after the border, so the image lies over both the fill and the stroke
                // where they overlap.
                if (Image != null) graphics.DrawImage(Image, rectangle);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Runs each setter in turn. A throw from one setter, such as a BorderThickness that is not
        /// less than Width, skips every later default because the whole block shares one catch.
        /// </summary>
        private void SetDefaults()
        {
            try
            {
                // Set before Size, so both range checks run against the control's current size
                // rather than 90x75.
                BorderRadius = 1;
                BorderThickness = 1;
                AnimationSpeed = 200;
                Cursor = Cursors.Default;

                ColorContrastOnHover = 30;
                ColorContrastOnClick = 30;

                // Applied after the border values, which the smaller height of 75 still allows.
                Size = new Size(90, 75);
                Style = UserControlStyles.Flat;
                BorderStyle = BorderStyles.Solid;

                BorderColor = Color.FromArgb(145, 213, 255);
                BackgroundColor = Color.FromArgb(230, 247, 255);

                ShowBorders = true;

                // The path depends on the client size, so the whole control must repaint on every
                // resize and not only the newly exposed strip.
                ResizeRedraw = true;
                AllowAnimations = false;
                AllowMouseEffects = false;
                AllowBorderColorChanges = false;

                // Captured after the default colours are set, so a mouse-up before any enter
                // restores these defaults.
                _borderColorSaved = BorderColor;
                _backColorSaved = BackgroundColor;

                Refresh();
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Each of these events is raised from its property setter after Refresh has repainted the
        /// control.
        /// </summary>
        [Category("Bunifu Events")]
        [Description("Occurs whenever the 'ShowBorders' property has been changed.")]
        public event EventHandler<EventArgs> ShowBordersChanged;

        [DisplayName("BackColorChanged")]
        [Category("Bunifu Events")]
        [Description("Occurs whenever the 'BackgroundColor' property has been changed.")]
        public event EventHandler<EventArgs> BackgroundColorChanged;

        [Category("Bunifu Events")]
        [Description("Occurs whenever the 'BorderColor' property has been changed.")]
        public event EventHandler<EventArgs> BorderColorChanged;

        [Category("Bunifu Events")]
        [Description("Occurs whenever the 'BorderRadius' property has been changed.")]
        public event EventHandler<EventArgs> BorderRadiusChanged;

        [Category("Bunifu Events")]
        [Description("Occurs whenever the 'BorderThickness' property has been changed.")]
        public event EventHandler<EventArgs> BorderThicknessChanged;

        [Category("Bunifu Events")]
        [Description("Occurs whenever the 'Style' property has been changed.")]
        public event EventHandler<EventArgs> BunifuStyleChanged;

        [Category("Bunifu Events")]
        [Description("Occurs whenever the 'BorderStyle' property has been changed.")]
        [DisplayName("BorderStyleChanged")]
        public event EventHandler<EventArgs> BorderStyleChanged;

        /// <summary>
        /// Custom drawing happens first, and then base.OnPaint raises the Paint event for
        /// subscribers, who draw on top.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            Redraw(e.Graphics);

            base.OnPaint(e);
        }

        /// <summary>
        /// Hover lightens the current colours by ColorContrastOnHover. Nothing changes unless
        /// AllowMouseEffects is true. The saved colours are refreshed only once any earlier leave
        /// fade has finished.
        /// </summary>
        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            // While the leave transition still runs, the colours are on their way back to the
            // saved ones, which stay.
            if (DateTime.Now >= _leaveTransitionEnds)
            {
                _backColorSaved = BackgroundColor;
                _borderColorSaved = BorderColor;
            }

            if (AllowMouseEffects)
            {
                if (AllowAnimations)
                {
                    // The property is passed to Transition by name, so these strings must match
                    // the property names exactly.
                    Transition.run(this, "BackgroundColor", BackgroundColor.LightenBy(ColorContrastOnHover), new TransitionType_EaseInEaseOut(AnimationSpeed));
                }
                else
                {
                    BackgroundColor = BackgroundColor.LightenBy(ColorContrastOnHover);
                }
                if (AllowBorderColorChanges)
                {
                    if (AllowAnimations)
                    {
                        Transition.run(this, "BorderColor", BorderColor.LightenBy(ColorContrastOnHover), new TransitionType_EaseInEaseOut(AnimationSpeed));
                    }
                    else
                    {
                        BorderColor = BorderColor.LightenBy(ColorContrastOnHover);
                    }
                }
            }
        }

        /// <summary>
        /// Records when this fade will end before starting it, so a quick re-enter within
        /// AnimationSpeed milliseconds keeps the colours saved before the hover.
        /// </summary>
        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            _leaveTransitionEnds = DateTime.Now.AddMilliseconds(AnimationSpeed);
            if (AllowMouseEffects)
            {
                if (AllowAnimations)
                {
                    // Fades back to the colour captured on enter, not to the lightened hover
                    // colour.
                    Transition.run(this, "BackgroundColor", _backColorSaved, new TransitionType_EaseInEaseOut(AnimationSpeed));
                }
                else
                {
                    BackgroundColor = _backColorSaved;
                }
                if (AllowBorderColorChanges)
                {
                    if (AllowAnimations)
                    {
                        Transition.run(this, "BorderColor", _borderColorSaved, new TransitionType_EaseInEaseOut(AnimationSpeed));
                    }
                    else
                    {
                        BorderColor = _borderColorSaved;
                    }
                }
            }
        }

        /// <summary>
        /// Pressing darkens whatever colour is current, which is usually the lightened hover
        /// colour, by ColorContrastOnClick.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (AllowMouseEffects)
            {
                if (AllowAnimations)
                {
                    Transition.run(this, "BackgroundColor", BackgroundColor.DarkenBy(ColorContrastOnClick), new TransitionType_EaseInEaseOut(AnimationSpeed));
                }
                else
                {
                    BackgroundColor = BackgroundColor.DarkenBy(ColorContrastOnClick);
                }
                if (AllowBorderColorChanges)
                {
                    if (AllowAnimations)
                    {
                        Transition.run(this, "BorderColor", BorderColor.DarkenBy(ColorContrastOnClick), new TransitionType_EaseInEaseOut(AnimationSpeed));
                    }
                    else
                    {
                        BorderColor = BorderColor.DarkenBy(ColorContrastOnClick);
                    }
                }
            }
        }

        /// <summary>
        /// Restores the colours saved on enter rather than the hover colours. After a click, the
        /// control therefore shows its pre-hover colours even while the pointer is still over it.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (AllowMouseEffects)
            {
                if (AllowAnimations)
                {
                    Transition.run(this, "BackgroundColor", _backColorSaved, new TransitionType_EaseInEaseOut(AnimationSpeed));
                }
                else
                {
                    BackgroundColor = _backColorSaved;
                }
                if (AllowBorderColorChanges)
                {
                    if (AllowAnimations)
                    {
                        Transition.run(this, "BorderColor", _borderColorSaved, new TransitionType_EaseInEaseOut(AnimationSpeed));
                    }
                    else
                    {
                        BorderColor = _borderColorSaved;
                    }
                }
            }
        }

        /// <summary>
        /// Disposes the designer container only on an explicit dispose, then lets the base class
        /// release the control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                components?.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the container that Dispose(bool) later releases.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
        }

        /// <summary>
        /// Flat draws a rectangle with optional arc corners, and Round draws an ellipse with the
        /// image inset by circleInset.
        /// </summary>
        public enum UserControlStyles
        {
            Flat,
            Round
        }

        /// <summary>
        /// Each value maps one-to-one onto the DashStyle of the same name in DrawCanvas.
        /// </summary>
        public enum BorderStyles
        {
            Solid,
            Dash,
            Dot,
            DashDot,
            DashDotDot
        }

        /// <summary>
        /// Design-time behaviour for the control. The FullTrust demand applies whenever the
        /// designer type is used.
        /// </summary>
        [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
        public class BunifuDesigner : ControlDesigner
        {
            private DesignerVerbCollection _verbs;
            private DesignerActionListCollection _actionLists;
            public BunifuDesigner()
            {
                // Lets the designer show resize handles for each sizeable edge reported by
                // SelectionRules.
                base.AutoResizeHandles = true;
            }
            public override SelectionRules SelectionRules
            {
                get
                {
                    // Allows the control to be moved and resized from any of its four edges in the
                    // designer.
                    return SelectionRules.Moveable | SelectionRules.Visible | SelectionRules.TopSizeable | SelectionRules.BottomSizeable | SelectionRules.LeftSizeable | SelectionRules.RightSizeable;
                }
            }

            /// <summary>
            /// The action list is created on first request and cached, so repeated calls return the
            /// same collection.
            /// </summary>
            public override DesignerActionListCollection ActionLists
            {
                get
                {
                    if (_actionLists == null)
                    {
                        _actionLists = new DesignerActionListCollection();
                        _actionLists.Add(new BunifuControlActionList(Component));
                    }
                    return _actionLists;
                }
            }
        }
        /// <summary>
        /// Backs the smart-tag panel. Each item's member name in GetSortedActionItems must match a
        /// public property on this class.
        /// </summary>
        public class BunifuControlActionList : DesignerActionList
        {
            private SelveLor BunifuControl;
            private DesignerActionUIService designerActionUISvc = null;
            public BunifuControlActionList(IComponent component) : base(component)
            {
                // The result is null if the component is not a SelveLor, and every property on
                // this list then fails when used.
                BunifuControl = component as SelveLor;
                designerActionUISvc = GetService(typeof(DesignerActionUIService)) as DesignerActionUIService;
                // The panel opens only when the user clicks the smart tag, not automatically when
                // the control is dropped.
                AutoShow = false;
            }
            /// <summary>
            /// Returns null when the component has no property with that name.
            /// </summary>
            internal static PropertyDescriptor GetPropertyDescriptor(IComponent component, string propertyName)
            {
                return TypeDescriptor.GetProperties(component)[propertyName];
            }
            /// <summary>
            /// Requires a sited component, that is, one placed on a design surface, because it
            /// reads Site directly.
            /// </summary>
            internal static IDesignerHost GetDesignerHost(IComponent component)
            {
                return (IDesignerHost)(component.Site.GetService(typeof(IDesignerHost)));
            }
            internal static IComponentChangeService GetChangeService(IComponent component)
            {
                return (IComponentChangeService)(component.Site.GetService(typeof(IComponentChangeService)));
            }
            /// <summary>
            /// Writes a property inside a designer transaction and brackets the write with changing
            /// and changed notifications, so the designer records it for undo and serialization.
            /// </summary>
            internal static void SetValue(IComponent component, string propertyName, object value)
            {
                PropertyDescriptor propertyDescriptor = GetPropertyDescriptor(component, propertyName);
                IComponentChangeService changeService = GetChangeService(component);
                IDesignerHost iDesignerHost = GetDesignerHost(component);

                DesignerTransaction designerTransaction = iDesignerHost.CreateTransaction();
                try
                {
                    changeService.OnComponentChanging(component, propertyDescriptor);
                    propertyDescriptor.SetValue(component, value);
                    changeService.OnComponentChanged(component, propertyDescriptor, null, null);
                    designerTransaction.Commit();
                    // Setting the transaction to null after Commit lets the finally block cancel
                    // it only when the write or a notification threw.
                    designerTransaction = null;
                }
                finally
                {
                    if (designerTransaction != null) designerTransaction.Cancel();
                }
            }
            /// <summary>
            /// Builds three group headers and then places each property under the "General" or
            /// "Design" group. The descriptions come from the control's own Description attributes,
            /// so the panel text matches the property grid.
            /// </summary>
            public override DesignerActionItemCollection GetSortedActionItems()
            {
                DesignerActionItemCollection designerActionItemCollection = new DesignerActionItemCollection();
                designerActionItemCollection.Add(new DesignerActionHeaderItem("General"));
                designerActionItemCollection.Add(new DesignerActionHeaderItem("Design"));
                designerActionItemCollection.Add(new DesignerActionHeaderItem("Layout"));
                designerActionItemCollection.Add(new DesignerActionPropertyItem("Style", "Style", "General", GetPropertyDescriptor(BunifuControl, "Style").Description));
                designerActionItemCollection.Add(new DesignerActionPropertyItem("ShowBorders", "ShowBorders", "Design", GetPropertyDescriptor(BunifuControl, "ShowBorders").Description));
                designerActionItemCollection.Add(new DesignerActionPropertyItem("BorderStyle", "BorderStyle", "Design", GetPropertyDescriptor(BunifuControl, "BorderStyle").Description));
                designerActionItemCollection.Add(new DesignerActionPropertyItem("BorderColor", "BorderColor", "Design", GetPropertyDescriptor(BunifuControl, "BorderColor").Description));
                designerActionItemCollection.Add(new DesignerActionPropertyItem("BackgroundColor", "BackgroundColor", "Design", GetPropertyDescriptor(BunifuControl, "BackgroundColor").Description));
                designerActionItemCollection.Add(new DesignerActionPropertyItem("BorderRadius", "BorderRadius", "Design", GetPropertyDescriptor(BunifuControl, "BorderRadius").Description));
                designerActionItemCollection.Add(new DesignerActionPropertyItem("BorderThickness", "BorderThickness", "Design", GetPropertyDescriptor(BunifuControl, "BorderThickness").Description));
                return designerActionItemCollection;
            }
            /// <summary>
            /// Writes through SetValue instead of assigning directly, so the change is undoable,
            /// and then refreshes the panel to show the new value. The other properties below
            /// follow the same pattern.
            /// </summary>
            public bool AllowMouseEffects
            {
                get
                {
                    return BunifuControl.AllowMouseEffects;
                }
                set
                {
                    SetValue(BunifuControl, "AllowMouseEffects", value);
                    designerActionUISvc.Refresh(BunifuControl);
                }
            }
            public bool AllowBorderColorChanges
            {
                get
                {
                    return BunifuControl.AllowBorderColorChanges;
                }
                set
                {
                    SetValue(BunifuControl, "AllowBorderColorChanges", value);
                    designerActionUISvc.Refresh(BunifuControl);
                }
            }
            public bool ShowBorders
            {
                get
                {
                    return BunifuControl.ShowBorders;
                }
                set
                {
                    SetValue(BunifuControl, "ShowBorders", value);
                    designerActionUISvc.Refresh(BunifuControl);
                }
            }
            public Color BackgroundColor
            {
                get
                {
                    return BunifuControl.BackgroundColor;
                }
                set
                {
                    SetValue(BunifuControl, "BackgroundColor", value);
                    designerActionUISvc.Refresh(BunifuControl);
                }
            }
            public Color BorderColor
            {
                get
                {
                    return BunifuControl.BorderColor;
                }
                set
                {
                    SetValue(BunifuControl, "BorderColor", value);
                    designerActionUISvc.Refresh(BunifuControl);
                }
            }
            public int BorderRadius
            {
                get
                {
                    return BunifuControl.BorderRadius;
                }
                set
                {
                    // Passes through the control's own range check, so a radius outside the
                    // allowed range throws out of SetValue and the transaction is cancelled.
                    SetValue(BunifuControl, "BorderRadius", value);
                    designerActionUISvc.Refresh(BunifuControl);
                }
            }
            public int BorderThickness
            {
                get
                {
                    return BunifuControl.BorderThickness;
                }
                set
                {
                    SetValue(BunifuControl, "BorderThickness", value);
                    designerActionUISvc.Refresh(BunifuControl);
                }
            }
            public UserControlStyles Style
            {
                get
                {
                    return BunifuControl.Style;
                }
                set
                {
                    SetValue(BunifuControl, "Style", value);
                    designerActionUISvc.Refresh(BunifuControl);
                }
            }
            public BorderStyles BorderStyle
            {
                get
                {
                    return BunifuControl.BorderStyle;
                }
                set
                {
                    SetValue(BunifuControl, "BorderStyle", value);
                    designerActionUISvc.Refresh(BunifuControl);
                }
            }
            /// <summary>
            /// Forwards to the inherited Dock property through the same transaction path as the
            /// other properties.
            /// </summary>
            public DockStyle Dock
            {
                get
                {
                    return BunifuControl.Dock;
                }
                set
                {
                    SetValue(BunifuControl, "Dock", value);
                    designerActionUISvc.Refresh(BunifuControl);
                }
            }
        }
    }
}
