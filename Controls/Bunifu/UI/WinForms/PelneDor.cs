/*
 * Provides a panel that draws its own rounded background and border. Each of the five styling
 * setters, each resize and the constructor call Refresh. Refresh renders a rounded-rectangle path
 * into a bitmap the size of the control and installs it as the stretched background image.
 * RoundRectangle builds that path from the client rectangle inset by the border thickness, and the
 * five backing fields are the only state the drawing reads. A nested designer accepts child
 * controls at design time and offers a smart-tag action list whose setters write through designer
 * transactions.
 */
#region .NET DLLs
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

using Bunifu.Licensing;
using Bunifu.Licensing.LicenseProviders;
#endregion

namespace Bunifu.UI.WinForms
{
    /// <summary>
    /// Background and border are never painted in OnPaint; they exist only as BackgroundImage, so
    /// anything that replaces BackgroundImage discards the styling until the next Refresh.
    /// </summary>
    [Description("Add customizable panels to your applications with additional styling options.")]
    [LicenseProvider(typeof(UIWinFormsLicenseProvider))]
    [Category("Bunifu UI For Windows Forms")]
    [DebuggerStepThrough]
    [DefaultEvent("Click")]
    [Designer(typeof(PelneDor.BunifuDesigner))]
    [DefaultProperty("Dock")]
    [ToolboxBitmap(typeof(Panel))]
    public class PelneDor : Panel
    {
        /// <summary>
        /// When false, Refresh fills the path but skips the solid border stroke; the design-time
        /// dashed outline does not depend on this flag.
        /// </summary>
        private bool _showBorders = true;
        /// <summary>
        /// RoundRectangle uses this as the width and height of each corner arc's bounding box, so
        /// it acts like a diameter; values of 1 or less give square corners.
        /// </summary>
        private int _borderRadius = 3;
        /// <summary>
        /// Serves both as the inset on every side of the drawn rectangle and as the pen width, so
        /// the half of the stroke that falls outside the path lands inside the inset margin.
        /// </summary>
        private int _borderThickness = 1;
        /// <summary>
        /// Both colors start transparent, so a new panel shows nothing at run time and only the
        /// dashed outline in the designer.
        /// </summary>
        private Color _backColor = Color.Transparent;
        private Color _borderColor = Color.Transparent;
        
        /// <summary>
        /// Represents <see cref="PelneDor"/> class.
        /// </summary>
        public PelneDor()
        {
            this.InitializeComponent();
            // UserPaint and AllPaintingInWmPaint keep all painting in WM_PAINT,
            // OptimizedDoubleBuffer draws off-screen to cut flicker, ResizeRedraw repaints on
            // every size change, and SupportsTransparentBackColor allows a transparent base
            // BackColor behind the rounded image.
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);

            // Payware license validation.
            Licensing.Options.ProductTypes products = Licensing.Options.ProductTypes.None;
            LicenseValidator.Validate(products, typeof(PelneDor), this);

            // Builds the first background bitmap from the default field values; without it nothing
            // would show until a property changed or the control resized.
            Refresh();
        }

        #region Custom Properties
        [Category("Bunifu Properties")]
        [Description("Sets a value indicating whether borders will be displayed along the panel's edges.")]
        public virtual bool ShowBorders
        { 
            get 
            { 
                return _showBorders; 
            } 
            set 
            { 
                _showBorders = value;
                
                // Setters store the value, then redraw, then raise the event, so handlers already
                // see the new image in place.
                Refresh();
                ShowBordersChanged?.Invoke(this, EventArgs.Empty);
            } 
        }

        [Category("Bunifu Properties")]
        [Description("Sets the panel's border thickness.")]
        public virtual int BorderThickness
        {
            get
            {
                return _borderThickness;
            }
            set
            {
                // The limit reads the current Width, so it moves with the control's size: with
                // Width 100, values 0 through 99 are accepted. Height is not checked, and
                // shrinking the control later does not re-validate the stored thickness.
                if (value < 0 || value >= this.Width)
                    throw new ArgumentOutOfRangeException("The value of 'BorderThickness' must range between '0' and '" + this.Width + "'");

                _borderThickness = value;
                
                Refresh();
                BorderThicknessChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        [Category("Bunifu Properties")]
        [Description("Sets the panel's border radius.")]
        public virtual int BorderRadius
        {
            get 
            { 
                return _borderRadius; 
            }
            set 
            { 
                // No range check here: 0, 1 or negative values fall back to square corners in
                // RoundRectangle, and values larger than the rectangle are passed to the arcs
                // unchanged.
                _borderRadius = value;
                
                Refresh();
                BorderRadiusChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        [Category("Bunifu Properties")]
        [Description("Sets the panel's background color.")]
        [DisplayName("BackColor")]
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
        [Description("Sets the panel's border color.")]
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
        /// Hidden from the property grid and IntelliSense; BackgroundColor appears under the
        /// BackColor display name instead. The two are independent: this one is the base control's
        /// color, showing only where the stretched bitmap is transparent.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override Color BackColor { get => base.BackColor; set => base.BackColor = value; }

        #endregion

        #region Main Functions
        /// <summary>
        /// Rebuilds the whole appearance instead of just invalidating. It insets the client
        /// rectangle, turns it into a path, renders fill, border and any design-time outline into a
        /// new bitmap, and swaps it in as BackgroundImage. Any exception is swallowed and the
        /// previous image stays, such as the one Bitmap raises for a zero width or height. Because
        /// it hides Control.Refresh rather than overriding it, a caller holding the control as
        /// Control runs the base method instead.
        /// </summary>
        public void Refresh() 
        {
            try
            {
                // A 200x100 client area with thickness 2 gives a rectangle at (2,2) sized 196x96.
                Rectangle rectangle = new Rectangle(
                    new Point(this.ClientRectangle.X + _borderThickness, this.ClientRectangle.Y + _borderThickness), 
                    new Size(this.ClientRectangle.Width - _borderThickness * 2, this.ClientRectangle.Height - _borderThickness * 2));
                
                GraphicsPath path = RoundRectangle(rectangle, _borderRadius);

                // Sized to Width and Height rather than the inset rectangle, so path coordinates
                // map directly onto control pixels.
                Bitmap bitmap = new Bitmap(this.Width, this.Height);
                Graphics graph = Graphics.FromImage(bitmap);
                graph.SmoothingMode = SmoothingMode.AntiAlias;
                using (graph)
                {
                    using (SolidBrush brush = new SolidBrush(_backColor))
                    {
                        // Clearing to transparent lets the parent show through the corners outside
                        // the rounded path.
                        graph.Clear(Color.Transparent);
                        graph.FillPath(brush, path);

                        if (this._showBorders)
                        {
                            using (Pen pen = new Pen(this._borderColor))
                            {
                                pen.Width = _borderThickness;
                                pen.DashStyle = DashStyle.Solid;
                                graph.DrawPath(pen, path);
                            }
                        }

                        // In the designer, when both colors are transparent, a dashed ActiveBorder
                        // outline keeps the panel visible. Antialiasing is off while it is drawn
                        // so the dashes stay crisp, then restored. LicenseManager.UsageMode also
                        // detects design time during construction, before the control is sited and
                        // DesignMode becomes true.
                        if (this.DesignMode || LicenseManager.UsageMode == LicenseUsageMode.Designtime)
                        {
                            if (_borderColor == Color.Transparent && _backColor == Color.Transparent)
                            {
                                graph.SmoothingMode = SmoothingMode.None;
                                using (Pen pen = new Pen(SystemColors.ActiveBorder))
                                {
                                    pen.Width = _borderThickness;
                                    pen.DashStyle = DashStyle.Dash;
                                    graph.DrawPath(pen, path);
                                }
                                graph.SmoothingMode = SmoothingMode.AntiAlias;
                            }
                        }

                        if (_borderColor == Color.Transparent && _backColor == Color.Transparent)
                        {
                            graph.SmoothingMode = SmoothingMode.None;
                            if (this.DesignMode || LicenseManager.UsageMode == LicenseUsageMode.Designtime)
                            {
                                using (Pen pen = new Pen(SystemColors.ActiveBorder))
                                {
                                    pen.Width = _borderThickness;
                                    pen.DashStyle = DashStyle.Dash;
                                    graph.DrawPath(pen, path);
                                }
                            }
                            graph.SmoothingMode = SmoothingMode.AntiAlias;
                        }
                    }
                }
                // A new path is created on every call, so it is disposed here once drawing is
                // done.
                path.CloseAllFigures();
                path.Dispose();
                
                // The old image is disposed before the new one is assigned, leaving one live
                // bitmap per panel; code that reads BackgroundImage must not keep it past the next
                // Refresh.
                this.BackgroundImage?.Dispose();
                this.BackgroundImage = bitmap;
                this.BackgroundImageLayout = ImageLayout.Stretch;
            }
            catch(Exception) { }
        }

        /// <summary>
        /// Traces four corner arcs clockwise from the top-left, each in a radius-by-radius box, and
        /// CloseAllFigures joins them with straight edges. For a 196x96 rectangle at (2,2) with
        /// radius 10, the right arcs start at x = 2 + 196 - 10 - 1 = 187 and the bottom arcs at y =
        /// 2 + 96 - 10 - 1 = 87. The extra 1 pulls the right and bottom edges in by one pixel
        /// compared with the square-corner branch.
        /// </summary>
        private GraphicsPath RoundRectangle(Rectangle rectangle, int radius)
        {
            GraphicsPath path = new GraphicsPath();

            if (radius > 1) 
            {
                path.AddArc(rectangle.X, rectangle.Y, radius, radius, 180, 90); // Top-left
                path.AddArc(rectangle.X + rectangle.Width - radius - 1, rectangle.Y, radius, radius, 270, 90); // Top-right
                path.AddArc(rectangle.X + rectangle.Width - radius - 1, rectangle.Y + rectangle.Height - radius - 1, radius, radius, 0, 90); // Bottom-right
                path.AddArc(rectangle.X, rectangle.Y + rectangle.Height - radius - 1, radius, radius, 90, 90); // Bottom-left
                path.CloseAllFigures();
            }
            else
            {
                path.AddRectangle(rectangle);
            }
            return path;
        }
        #endregion

        #region Misc Events
        /// <summary>
        /// Each event fires from its property setter after Refresh on every assignment, even when
        /// the new value equals the old one.
        /// </summary>
        [Category("Bunifu Events")]
        [Description("Occurs whenever the 'ShowBorders' property has been changed.")]
        public event EventHandler<EventArgs> ShowBordersChanged;

        [Category("Bunifu Events")]
        [Description("Occurs whenever the 'BackgroundColor' property has been changed.")]
        [DisplayName("BackColorChanged")]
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
        #endregion

        #region Overridden Methods
        /// <summary>
        /// Rebuilds the bitmap at the new size; otherwise the stretched image would scale the old
        /// drawing and distort the corners and border width.
        /// </summary>
        protected override void OnResize(EventArgs eventargs)
        {
            base.OnResize(eventargs);
            Refresh();
        }
        #endregion

        #region Component Designer generated code

        private IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            // Clean up any resources being used.
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // PelneDor
            // 
            this.ResumeLayout(false);

        }
        #endregion Component Designer generated code

        #region Designer Helper Classes
        /// <summary>
        /// Set the action lists for the parent control designer.
        /// </summary>
        [DebuggerStepThrough]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [PermissionSet(SecurityAction.Demand, Name="FullTrust")]
        public class BunifuDesigner : ParentControlDesigner
        {
            private DesignerActionListCollection actionLists;

            /// <summary>
            /// Makes the designer pick which resize handles to show from the control's AutoSize
            /// settings.
            /// </summary>
            public BunifuDesigner()
            {
                this.AutoResizeHandles = true;
            }

            public override DesignerActionListCollection ActionLists
            {
                get
                {
                    // Built on first request and then cached, so each designer keeps a single
                    // action list for its panel.
                    if (actionLists == null)
                    {
                        actionLists = new DesignerActionListCollection
                        {
                            new BunifuControlDesignerActionList(this.Component)
                        };
                    }
                    return actionLists;
                }
            }
        }

        /// <summary>
        /// Allows modification of common properties via custom properties 
        /// and methods and update display behavior within the designer
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerStepThrough]
        public class BunifuControlDesignerActionList : DesignerActionList
        {
            private PelneDor BunifuControl;
            private DesignerActionUIService designerActionUISvc = null;

            public BunifuControlDesignerActionList(IComponent component) : base(component)
            {
                // Null if the component is not this panel type, in which case every property below
                // throws when used.
                this.BunifuControl = component as PelneDor;
                // Used after each styling change to redraw the smart-tag panel so it shows the new
                // values; AutoShow false keeps that panel from opening by itself.
                this.designerActionUISvc = GetService(typeof(DesignerActionUIService)) as DesignerActionUIService;
                this.AutoShow = false;
            }

            internal static PropertyDescriptor GetPropertyDescriptor(IComponent component, string propertyName)
            {
                // TypeDescriptor returns the designer-visible descriptors, including attributes
                // such as Description, and the collection indexer yields null for an unknown name.
                return TypeDescriptor.GetProperties(component)[propertyName];
            }
            internal static IDesignerHost GetDesignerHost(IComponent component)
            {
                // Both service lookups need a sited component; outside a designer Site is null and
                // the call throws.
                return (IDesignerHost)component.Site.GetService(typeof(IDesignerHost));
            }
            internal static IComponentChangeService GetChangeService(IComponent component)
            {
                return (IComponentChangeService)component.Site.GetService(typeof(IComponentChangeService));
            }
            internal static void SetValue(IComponent component, string propertyName, object value)
            {
                // Setting through the descriptor and the change service, inside a host
                // transaction, lets the designer serialize the new value and treat the edit as one
                // unit. If the setter throws, for instance for a BorderThickness at or above
                // Width, trans is still set. The finally block then cancels the transaction before
                // the exception propagates.
                PropertyDescriptor property = GetPropertyDescriptor(component, propertyName);

                IComponentChangeService changeService = GetChangeService(component);
                IDesignerHost host = GetDesignerHost(component);
                DesignerTransaction trans = host.CreateTransaction();
                try
                {
                    changeService.OnComponentChanging(component, property);
                    property.SetValue(component, value);
                    // Old and new values are passed as null, so listeners learn only which
                    // property changed.
                    changeService.OnComponentChanged(component, property, null, null);
                    trans.Commit();
                    trans = null;
                }
                finally
                {
                    if (trans != null) trans.Cancel();
                }
            }

            public override DesignerActionItemCollection GetSortedActionItems()
            {
                // Each property item's member name must match a public property on this action
                // list, which is why the panel's properties are mirrored below; descriptions come
                // from the panel's Description attributes. The method item calls this list's
                // Refresh, and both header items carry empty text.
                return new DesignerActionItemCollection()
                {
                    new DesignerActionHeaderItem(""),
                    new DesignerActionHeaderItem(""),
                    new DesignerActionPropertyItem("Dock", "Dock", "", GetPropertyDescriptor(this.Component, "Dock").Description),
                    new DesignerActionPropertyItem("ShowBorders", "ShowBorders", "", GetPropertyDescriptor(this.BunifuControl, "ShowBorders").Description),
                    new DesignerActionPropertyItem("BackgroundColor", "BackgroundColor", "", GetPropertyDescriptor(this.BunifuControl, "BackgroundColor").Description),
                    new DesignerActionPropertyItem("BorderColor", "BorderColor", "", GetPropertyDescriptor(this.BunifuControl, "BorderColor").Description),
                    new DesignerActionPropertyItem("BorderRadius", "BorderRadius", "", GetPropertyDescriptor(this.BunifuControl, "BorderRadius").Description),
                    new DesignerActionPropertyItem("BorderThickness", "BorderThickness", "", GetPropertyDescriptor(this.BunifuControl, "BorderThickness").Description),
                    new DesignerActionMethodItem(this, "Refresh", "", "")
                };
            }

            #region Properties
            /// <summary>
            /// Each styling setter writes through SetValue and then refreshes the smart-tag panel;
            /// Dock only writes through SetValue.
            /// </summary>
            public bool ShowBorders
            {
                get { return this.BunifuControl.ShowBorders; }
                set
                {
                    SetValue(this.BunifuControl, "ShowBorders", value);
                    designerActionUISvc.Refresh(this.BunifuControl);
                }
            }
            public Color BackgroundColor
            {
                get { return this.BunifuControl.BackgroundColor; }
                set
                {
                    SetValue(this.BunifuControl, "BackgroundColor", value);
                    designerActionUISvc.Refresh(this.BunifuControl);
                }
            }
            public Color BorderColor
            {
                get { return this.BunifuControl.BorderColor; }
                set
                {
                    SetValue(this.BunifuControl, "BorderColor", value);
                    designerActionUISvc.Refresh(this.BunifuControl);
                }
            }
            public int BorderRadius
            {
                get { return this.BunifuControl.BorderRadius; }
                set
                {
                    SetValue(this.BunifuControl, "BorderRadius", value);
                    designerActionUISvc.Refresh(this.BunifuControl);
                }
            }
            public int BorderThickness
            {
                get { return this.BunifuControl.BorderThickness; }
                set
                {
                    SetValue(this.BunifuControl, "BorderThickness", value);
                    designerActionUISvc.Refresh(this.BunifuControl);
                }
            }
            public DockStyle Dock
            {
                get { return this.BunifuControl.Dock; }
                set
                {
                    SetValue(this.BunifuControl, "Dock", value);
                }
            }
            #endregion

            #region Methods
            /// <summary>
            /// Exceptions from the panel's Refresh are discarded here so that a failing redraw
            /// cannot break the smart-tag panel.
            /// </summary>
            public void Refresh()
            {
                try
                {
                    BunifuControl.Refresh();
                }
                catch (Exception) { }
            }
            #endregion
        }
        #endregion
    }
}
