/*
 * Draws one configurable shape (circle, oval, square, rectangle, regular polygon or line) as a
 * control with a transparent background, and supplies the Windows Forms designer support for it.
 * Each property setter stores its value and invalidates, so OnPaint calls DrawShapes. DrawShapes
 * picks the geometry by Shape and either draws ellipses and lines directly or builds a
 * GraphicsPath that a shared fill-and-border step renders. For polygons, DrawPolygon computes the
 * vertices and rotates the Graphics, so the later fill and border come out turned. The nested
 * designer limits the resize handles for shapes drawn square and offers a smart-tag panel whose
 * proxy properties write back through designer transactions.
 */
#pragma warning disable
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Diagnostics;
using System.Drawing;
using System.Security.Permissions;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Bunifu.Licensing;
using Bunifu.Licensing.Options;
using Bunifu.Licensing.LicenseProviders;
using System.Linq;
using Utilities.MeldaTo;

namespace Bunifu.UI.WinForms
{
    [DefaultProperty("Shape"), DefaultEvent("ShapeChanged"), ToolboxBitmap(typeof(FlowLayoutPanel)), LicenseProvider(typeof(UIWinFormsLicenseProvider))]
    [Category("Bunifu UI For Windows Forms"), Designer(typeof(BradeMex.BunifuDesigner)), Description("Add stylish shapes with intuitive customization options and design features.")]
    [DebuggerStepThrough]
    public class BradeMex : Control
    {
        #region . CONSTRUCTOR .

        /// <summary>
        /// Initializes a new instance of the <see cref="BradeMex"/> class.
        /// </summary>
        public BradeMex()
        {
            // InitializeComponent creates the components container that Dispose later releases;
            // the license check runs next, before any styling is applied.
            InitializeComponent();
            ProductTypes validateThis = ProductTypes.UIWinFormsComponent;
            LicenseValidator.Validate(validateThis, typeof(BradeMex), this);
            // UserPaint, AllPaintingInWmPaint and OptimizedDoubleBuffer together send all drawing
            // through OnPaint into an off-screen buffer, which avoids flicker; ResizeRedraw makes
            // every resize repaint the whole shape rather than only the newly exposed area.
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.Selectable, true);
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            this.SetStyle(ControlStyles.ContainerControl, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            // This style must be set before the next line, because WinForms rejects a transparent
            // BackColor with an ArgumentException on controls that lack it.
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            this.BackColor = Color.Transparent;
        }
        #endregion

        #region . FIELDS .

        private bool _fillshape = true;
        private bool _isPainting = false;
        /// <summary>
        /// Stored raw; the Sides accessors keep the value that is read back between 3 and 16.
        /// </summary>
        private int _sides = 5;
        private int _borderThickness = 2;
        private float _angle = 0f;
        private Color _fillColor = Color.Transparent;
        /// <summary>
        /// _paintColor and _paintBorderColor start as default(Color) and change only in the
        /// FillColor and BorderColor setters, which copy the new value into them; DrawShapes reads
        /// them instead of the public colors only when _isPainting is true.
        /// </summary>
        private Color _paintColor;
        private Color _borderColor = Color.Silver;
        private Color _paintBorderColor;
        /// <summary>
        /// _shape has no initializer, so it starts as the enum's first member, Circle.
        /// </summary>
        private Shapes _shape;
        #endregion

        #region . FIELD PROPERTIES .

        /// <summary>
        /// Gets or sets a value indicating whether the control should be filled with the fill color or remain transparent.
        /// </summary>
        /// <returns>
        /// true to fill the control with the fill color; otherwise, false.
        /// </returns>
        [Category("Bunifu Properties"), Description("Sets a value indicating whether shapes will be filled upon drawing."), RefreshProperties(RefreshProperties.Repaint)]
        public virtual bool FillShape
        {
            get
            {
                return _fillshape;
            }
            set
            {
                _fillshape = value;
                // Invalidate only queues a repaint; the new value takes effect on the next
                // OnPaint.
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets the border thickness.
        /// </summary>
        /// <returns>
        /// the border thickness as an integer.
        /// </returns>
        [Category("Bunifu Properties"), Description("Sets the shape border thickness.")]
        public virtual int BorderThickness
        {
            get
            {
                return _borderThickness;
            }
            set
            {
                // Any int is accepted; DrawShapes uses it both as the pen width and, halved with
                // integer division, as the ellipse inset.
                _borderThickness = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets the number of sides to use when drawing a polygon. This property sets a minimum
        /// sides of 3 and a maximum of 16.
        /// </summary>
        /// <returns>
        /// the number of polygon sides.
        /// </returns>
        [Category("Bunifu Properties"), Description("Sets the number of sides (minimum 16) for a polygon."), RefreshProperties(RefreshProperties.Repaint)]
        public virtual int Sides
        {
            get
            {
                // Values below 3 are kept in _sides but read back as 3, so a polygon always has at
                // least three vertices; for example, setting 1 stores 1 and Sides returns 3.
                if (_sides < 3)
                {
                    return 3;
                }
                else
                {
                    return _sides;
                }
            }
            set
            {
                // Only the upper bound is enforced on write: setting 20 stores 16.
                if (value > 16)
                {
                    value = 16;
                }
                _sides = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets the angle.
        /// </summary>
        /// <returns>
        /// the angle as a float.
        /// </returns>
        [Category("Bunifu Properties"), Description("Sets the angle to be used when drawing polygons and lines.")]
        public virtual float Angle
        {
            get
            {
                return _angle;
            }
            set
            {
                // Taken as degrees; DrawShapes uses it for Line and DrawPolygon uses it for
                // Polygon, while the other shapes ignore it.
                _angle = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets the fill color.
        /// </summary>
        /// <returns>
        /// the fill color.
        /// </returns>
        [Category("Bunifu Properties"), Description("Sets the shape fill color.")]
        public virtual Color FillColor
        {
            get
            {
                return _fillColor;
            }
            set
            {
                _fillColor = value;
                // Keeps the paint copy in step with the public value, so both color sources in
                // DrawShapes agree.
                _paintColor = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets the border color.
        /// </summary>
        /// <returns>
        /// the border color.
        /// </returns>
        [Category("Bunifu Properties"), Description("Sets the shape border color.")]
        public virtual Color BorderColor
        {
            get
            {
                return _borderColor;
            }
            set
            {
                _borderColor = value;
                // Paired with _paintBorderColor in the same way that FillColor is paired with
                // _paintColor.
                _paintBorderColor = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating the shape to display.
        /// </summary>
        /// <returns>
        /// Square, Rectangle, Line, Oval, Circle, or Polygon.
        /// </returns>
        [Category("Bunifu Properties"), RefreshProperties(RefreshProperties.Repaint), Description("Sets the shape to be drawn.")]
        public virtual Shapes Shape
        {
            get
            {
                return _shape;
            }
            set
            {
                // Invalidate queues a repaint and Refresh then forces it to run at once, so the
                // new shape is already drawn before ShapeChanged subscribers run.
                _shape = value;
                Invalidate();
                this.Refresh();
                // Copying the delegate to a local before the null check means a handler removed in
                // between cannot turn the call into a null invocation; the event fires on every
                // assignment, even when the shape is unchanged.
                EventHandler<ShapeChangedEventArgs> handler = ShapeChanged;
                if (handler != null)
                    handler(this, new ShapeChangedEventArgs(_shape));
            }
        }
        #endregion

        #region . METHODS .

        private protected void DrawShapes(Graphics graphics)
        {
            // Antialiasing and high-quality pixel offset keep curved edges and diagonal polygon
            // sides smooth.
            graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBilinear;
            graphics.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
            graphics.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;
            graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

            // brush and borderPen take the stored colors directly and serve the ellipse and line
            // branches; the path step at the end builds its own brush and pen from the target
            // colors.
            SolidBrush brush = new SolidBrush(_fillColor);
            SolidBrush borderBrush = new SolidBrush(_borderColor);
            Pen borderPen = new Pen(borderBrush, _borderThickness);
            Color targetFillColor = default(Color);
            Color targetBorderColor = default(Color);
            System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath();
            // While _isPainting is false, the public FillColor and BorderColor are used; otherwise
            // the copies kept by their setters are used.
            if (_isPainting == false)
            {
                targetFillColor = FillColor;
                targetBorderColor = BorderColor;
            }
            else
            {
                targetFillColor = _paintColor;
                targetBorderColor = _paintBorderColor;
            }

            // The path stays empty for Circle, Oval and Line, which draw directly and leave
            // nothing for the shared path step below.
            path.Reset();

            switch (Shape)
            {
                case Shapes.Circle:
                    // Forcing Height to match Width changes the size during painting, and
                    // ResizeRedraw then schedules another paint; on that pass the sizes already
                    // match, so no further change is made.
                    this.Height = this.Width;
                    // Insets the ellipse by half the border thickness, using integer division, so
                    // the stroke stays inside the control: in a 100-wide control, thickness 2
                    // gives an offset of 1 and a 98-wide ellipse, while thickness 3 also gives an
                    // offset of 1 but a 97-wide ellipse.
                    RectangleF rect = new RectangleF(BorderThickness / 2, BorderThickness / 2, Width - BorderThickness, Height - BorderThickness);
                    if (_fillshape == true)
                    {
                        // The fill is drawn first so the border lies on top of it.
                        graphics.FillEllipse(brush, rect);
                        graphics.DrawEllipse(borderPen, rect);
                    }
                    else
                    {
                        borderPen.Color = _borderColor;
                        graphics.DrawEllipse(borderPen, rect);
                    }

                    break;
                case Shapes.Oval:

                    RectangleF rect2 = new RectangleF(BorderThickness / 2, BorderThickness / 2, Width - BorderThickness, Height - BorderThickness);
                    if (_fillshape == true)
                    {
                        graphics.FillEllipse(brush, rect2);
                        graphics.DrawEllipse(borderPen, rect2);
                    }
                    else
                    {
                        borderPen.Color = _borderColor;
                        graphics.DrawEllipse(borderPen, rect2);
                    }

                    break;
                case Shapes.Square:
                    this.Height = this.Width;
                    // Square and Rectangle only add the client rectangle; fill and border come
                    // from the shared step, whose Inset pen keeps the stroke within the edge.
                    path.AddRectangle(this.ClientRectangle);
                    break;
                case Shapes.Rectangle:
                    path.AddRectangle(this.ClientRectangle);
                    break;
                case Shapes.Line:
                    // These are exact float comparisons, so only 0 and exactly 90 take the
                    // straight branches; in a 100 by 20 control, angle 0 draws from (0,10) to
                    // (100,10) and angle 90 draws from (50,0) to (50,20).
                    if (_angle == 0f)
                        graphics.DrawLine(borderPen, new Point(0, this.Height / 2), new Point(this.Width, this.Height / 2));
                    else if (_angle == 90f)
                        graphics.DrawLine(borderPen, new Point(this.Width / 2, 0), new Point(this.Width / 2, this.Height));
                    else
                    {
                        // Any other angle turns the horizontal line about the control's centre.
                        graphics.Rotate(_angle, this.Width, this.Height);
                        graphics.DrawLine(borderPen, new Point(0, this.Height / 2), new Point(this.Width, this.Height / 2));
                    }
                    break;
                case Shapes.Polygon:
                    // The empty path is released before DrawPolygon's path replaces it;
                    // DrawPolygon also rotates graphics, and that transform stays in force for the
                    // fill and border below.
                    path.Dispose();
                    path = DrawPolygon(Sides, this.ClientRectangle, graphics);
                    break;
            }

            // FillShape reads the same field as _fillshape, so this step and the ellipse branches
            // follow one setting.
            if (FillShape == true)
            {
                using (SolidBrush fillBrush = new SolidBrush(targetFillColor))
                {
                    graphics.FillPath(fillBrush, path);
                }
            }
            // Inset alignment draws the stroke entirely inside the path outline, so a border on
            // the client rectangle is not clipped by the control edge.
            using (Pen p = new Pen(targetBorderColor, BorderThickness))
            {
                p.Alignment = System.Drawing.Drawing2D.PenAlignment.Inset;
                p.DashCap = System.Drawing.Drawing2D.DashCap.Round;
                graphics.DrawPath(p, path);
            }


            // The pens and brushes created at the top are disposed here by hand; those for the
            // path step are released by their using blocks.
            borderPen.Dispose();
            brush.Dispose();
            borderBrush.Dispose();
            path.Dispose();
        }

        private protected System.Drawing.Drawing2D.GraphicsPath DrawPolygon(int sides, Rectangle bounds, Graphics graphics)
        {
            System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath();
            // Half sizes are computed with integer division before widening to double, so a
            // 101-wide bound gives a radius of 50.
            double width = bounds.Width / 2;
            double height = bounds.Height / 2;
            // x and y are the centre of bounds; each vertex lies on the ellipse with these radii.
            double x = bounds.X + width;
            double y = bounds.Y + height;
            List<Point> points = new List<Point>();
            for (int i = 0; i < sides; ++i)
            {
                // Vertex i sits at i times 360/sides degrees, converted to radians, starting at
                // the right-hand midpoint and moving clockwise because screen y grows downward;
                // for 100 by 50 bounds, vertex 0 is (100,25).
                double theta = (360.0 / sides) * i * Math.PI / 180;
                double cx = width * Math.Cos(theta);
                double cy = height * Math.Sin(theta);
                // The cast truncates toward zero, so vertices snap to whole pixels.
                points.Add(new Point((int)(x + cx), (int)(y + cy)));
            }
            // The rotation centre is the midpoint of the vertices' bounding box, which for odd
            // side counts differs from the bounds centre: a triangle in 100 by 50 bounds spans x
            // from about 25 to 100, giving a centre near 62 rather than 50.
            if (points.Count > 1)
            {
                Point center = new Point((points.Select(x1 => x1.X).Max() + points.Select(x1 => x1.X).Min()) / 2, (points.Select(x1 => x1.Y).Max() + points.Select(x1 => x1.Y).Min()) / 2);
                // Translating, rotating and translating back turns the Graphics by Angle degrees
                // about that centre; it changes the Graphics rather than the path, so it applies
                // to everything drawn afterwards in this paint.
                graphics.TranslateTransform(center.X, center.Y);
                graphics.RotateTransform(Angle);
                graphics.TranslateTransform(-center.X, -center.Y);
            }
            // The returned path is not rotated; the caller owns it and disposes it.
            path.AddPolygon(points.ToArray());
            return path;
        }
        #endregion

        #region . EVENTS .

        [Category("Bunifu Events"), Description("Occurs when the shape has been changed.")]
        public virtual event EventHandler<ShapeChangedEventArgs> ShapeChanged;

        /// <summary>
        /// Carries the Shape value that was just assigned, exposed through a read-only property.
        /// </summary>
        public class ShapeChangedEventArgs : EventArgs
        {
            private Shapes _shape;

            public ShapeChangedEventArgs(Shapes shape)
            {
                _shape = shape;
            }

            public Shapes Shape
            {
                get
                {
                    return _shape;
                }
            }
        }
        #endregion

        #region . ENUMS .

        /// <summary>
        /// Member order fixes the underlying values; Circle is 0 and is therefore the control's
        /// default shape.
        /// </summary>
        public enum Shapes
        {
            Circle,
            Oval,
            Square,
            Rectangle,
            Polygon,
            Line
        }
        #endregion

        #region . OVERRIDES .

        /// <summary>
        /// Drawing goes straight to DrawShapes; base.OnPaint is not called, so handlers attached to
        /// the Paint event are not raised.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            this.DrawShapes(e.Graphics);
        }

        #endregion

        #region . DESIGNER AND ACTION LIST .

        [EditorBrowsable(EditorBrowsableState.Never), DebuggerStepThrough, PermissionSetAttribute(SecurityAction.Demand, Name = "FullTrust")]
        public class BunifuDesigner : ControlDesigner
        {
            private DesignerActionListCollection actionLists;

            public BunifuDesigner()
            {
                // AutoResizeHandles lets the designer show grab handles according to the
                // SelectionRules below.
                AutoResizeHandles = true;
            }

            public override SelectionRules SelectionRules
            {
                get
                {
                    var shape = (BradeMex)base.Control;
                    // Circle and Square get only left and right handles because painting forces
                    // their Height to match Width, which would undo any vertical resize.
                    var isFree = shape.Shape == BradeMex.Shapes.Circle || shape.Shape == BradeMex.Shapes.Square;
                    var selectionRules = isFree ? SelectionRules.Moveable | SelectionRules.Visible | SelectionRules.LeftSizeable | SelectionRules.RightSizeable :
                                             SelectionRules.Moveable | SelectionRules.Visible | SelectionRules.TopSizeable | SelectionRules.BottomSizeable | SelectionRules.LeftSizeable | SelectionRules.RightSizeable;

                    return selectionRules;
                }
            }

            public override DesignerActionListCollection ActionLists
            {
                get
                {
                    // Built once and cached, so every smart-tag request reuses the same action
                    // list.
                    if (actionLists == null)
                    {
                        actionLists = new DesignerActionListCollection
                        {
                            new BradeMexActionList(this.Component)
                        };
                    }
                    return actionLists;
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never), DebuggerStepThrough]
        public class BradeMexActionList : DesignerActionList
        {
            private BradeMex BunifuControl;
            private DesignerActionUIService designerActionUISvc = null;

            public BradeMexActionList(IComponent component)
                : base(component)
            {
                // as yields null for any component that is not a BradeMex, and the proxy
                // properties would then throw NullReferenceException.
                this.BunifuControl = component as BradeMex;
                this.designerActionUISvc = GetService(typeof(DesignerActionUIService)) as DesignerActionUIService;
                // AutoShow false keeps the smart-tag panel from opening by itself when the control
                // is added to a form.
                this.AutoShow = false;
            }

            internal static PropertyDescriptor GetPropertyDescriptor(IComponent component, string propertyName)
            {
                // Looks up the property by name; an unknown name yields null.
                return TypeDescriptor.GetProperties(component)[propertyName];
            }

            internal static IDesignerHost GetDesignerHost(IComponent component)
            {
                // Requires a sited component: Site is null outside a design surface, and this call
                // would then throw.
                return (IDesignerHost)component.Site.GetService(typeof(IDesignerHost));
            }

            internal static IComponentChangeService GetChangeService(IComponent component)
            {
                return (IComponentChangeService)component.Site.GetService(typeof(IComponentChangeService));
            }

            /// <summary>
            /// Setting the value through the PropertyDescriptor inside a designer transaction,
            /// between the changing and changed notifications, lets the designer record undo and
            /// mark the form for serialization, which a direct assignment to the control would not
            /// do.
            /// </summary>
            internal static void SetValue(IComponent component, string propertyName, object value)
            {
                PropertyDescriptor property = GetPropertyDescriptor(component, propertyName);
                IComponentChangeService changeService = GetChangeService(component);
                IDesignerHost host = GetDesignerHost(component);
                DesignerTransaction transaction = host.CreateTransaction();
                try
                {
                    changeService.OnComponentChanging(component, property);
                    property.SetValue(component, value);
                    changeService.OnComponentChanged(component, property, null, null);
                    // Clearing the reference after Commit stops the finally block from cancelling
                    // a transaction that succeeded; if anything above throws, the reference is
                    // still set and the transaction is cancelled.
                    transaction.Commit();
                    transaction = null;
                }
                finally
                {
                    if (transaction != null) transaction.Cancel();
                }
            }


            public override DesignerActionItemCollection GetSortedActionItems()
            {
                // Each property item names a public property of this action list, which the
                // designer finds by reflection, and takes its tooltip from the matching
                // Description attribute on the control; the method item binds to Refresh below in
                // the same way.
                DesignerActionItemCollection items = new DesignerActionItemCollection
                         {
                            new DesignerActionHeaderItem(""),
                            new DesignerActionHeaderItem(""),
                            new DesignerActionHeaderItem(""),
                            new DesignerActionPropertyItem("Shape", "", "", GetPropertyDescriptor(Component,"Shape").Description),
                            new DesignerActionPropertyItem("FillShape", "", "", GetPropertyDescriptor(Component,"FillShape").Description),
                            new DesignerActionPropertyItem("BorderThickness", "", "", GetPropertyDescriptor(Component,"BorderThickness").Description),
                            new DesignerActionPropertyItem("FillColor", "", "", GetPropertyDescriptor(Component,"FillColor").Description),
                            new DesignerActionPropertyItem("BorderColor", "", "", GetPropertyDescriptor(Component,"BorderColor").Description),
                            new DesignerActionPropertyItem("Sides", "", "", GetPropertyDescriptor(Component,"Sides").Description),
                            new DesignerActionPropertyItem("Angle", "", "", GetPropertyDescriptor(Component,"Angle").Description),
                            new DesignerActionMethodItem(this, "Refresh", "", "")
                         };
                return items;
            }

            /// <summary>
            /// Getters read the control directly, while setters go through SetValue so smart-tag
            /// edits become undoable designer changes.
            /// </summary>
            public bool FillShape
            {
                get { return BunifuControl.FillShape; }
                set { SetValue(BunifuControl, "FillShape", value); }
            }

            public int BorderThickness
            {
                get { return BunifuControl.BorderThickness; }
                set { SetValue(BunifuControl, "BorderThickness", value); }
            }

            public int Sides
            {
                get { return BunifuControl.Sides; }
                set { SetValue(BunifuControl, "Sides", value); }
            }

            public float Angle
            {
                get { return BunifuControl.Angle; }
                set { SetValue(BunifuControl, "Angle", value); }
            }

            public Color BorderColor
            {
                get { return BunifuControl.BorderColor; }
                set { SetValue(BunifuControl, "BorderColor", value); }
            }

            public Color FillColor
            {
                get { return BunifuControl.FillColor; }
                set { SetValue(BunifuControl, "FillColor", value); }
            }

            public Shapes Shape
            {
                get { return BunifuControl.Shape; }
                set { SetValue(BunifuControl, "Shape", value); }
            }

            public void Refresh()
            {
                try
                {
                    // Any exception from repainting is caught and discarded, so it does not
                    // propagate into the designer.
                    this.BunifuControl.Refresh();
                }
                catch (Exception) { }
            }
        }
        #endregion

        #region . IComponent METHODS .

        protected override void Dispose(bool disposing)
        {
            // Only managed disposal releases the container built by InitializeComponent;
            // base.Dispose then handles the control itself.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }

        private System.ComponentModel.IContainer components = null;
        #endregion
    }
}
