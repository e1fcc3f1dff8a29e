/*
 * Draws an owner-painted on/off switch: a rounded track with a round knob, and the state flips on
 * each mouse press. Every appearance property stores its value in a private field and calls
 * Refresh, so the control repaints at once. OnPaint reads only those fields to pick the track
 * colour, the knob's side and style, and an optional caption. Two nested classes serve only the
 * Windows Forms designer. One sets the resize handles and hands out a smart-tag panel. The other
 * backs that panel with properties that send edits through the designer's change service, so they
 * undo and serialize like property-grid edits.
 */
using Bunifu.Licensing;
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Security.Permissions;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Bunifu.UI.WinForms
{
    /// <summary>
    /// The DefaultProperty and DefaultEvent attributes make Checked the property preselected in the
    /// property grid, and CheckedChanged the handler that a double-click in the designer creates.
    /// </summary>
    [LicenseProvider(typeof(Bunifu.Licensing.LicenseProviders.UIWinFormsLicenseProvider))]
    [DefaultProperty("Checked")]
    [DefaultEvent("CheckedChanged")]
    [Description("(V2) Add customizable toggle switches for boolean state changes in your apps.")]
    [ToolboxBitmap(typeof(CheckBox))]
    [ToolboxItem(true)]
    [Designer(typeof(BunifuDesigner))]
    public class OblaTec2 : UserControl
    {
        /// <summary>
        /// Fill paints a solid knob; Outline draws only its ring, with a pen OutlineThickness
        /// pixels wide.
        /// </summary>
        public enum SwitchStyles
        {
            Fill,
            Outline
        }

        /// <summary>
        /// Attached to the switch through the Designer attribute, so it takes effect only while the
        /// control sits on a design surface.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerStepThrough]
        [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
        public class BunifuDesigner : ControlDesigner
        {
            public BunifuDesigner()
            {
                AutoResizeHandles = true;
            }

            /// <summary>
            /// Allows moving the control and dragging any of its four edges, so width and height
            /// can both be changed freely.
            /// </summary>
            public override SelectionRules SelectionRules
            {
                get
                {
                    return SelectionRules.Moveable | SelectionRules.Visible
                        | SelectionRules.TopSizeable | SelectionRules.BottomSizeable
                        | SelectionRules.LeftSizeable | SelectionRules.RightSizeable;
                }
            }

            /// <summary>
            /// Built on first request and then kept, so every later call returns the same
            /// collection and the same action list instance.
            /// </summary>
            DesignerActionListCollection actionLists;

            public override DesignerActionListCollection ActionLists
            {
                get
                {
                    if (actionLists == null)
                    {
                        actionLists = new DesignerActionListCollection
                        {
                            new BunifuControlActionList(Component)
                        };
                    }

                    return actionLists;
                }
            }
        }

        /// <summary>
        /// Backs the smart-tag panel: each panel row binds by name to one of this class's public
        /// members, which read from and write to the switch being designed.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerStepThrough]
        public class BunifuControlActionList : DesignerActionList
        {
            OblaTec2 BunifuControl;
            DesignerActionUIService designerActionUISvc = null;

            public BunifuControlActionList(IComponent component)
                : base(component)
            {
                // Holds null if the component is of another type; every property here then throws
                // when used.
                BunifuControl = component as OblaTec2;
                designerActionUISvc = GetService(typeof(System.ComponentModel.Design.DesignerActionUIService)) as DesignerActionUIService;
                // AutoShow false keeps the panel closed when the control is first dropped on a
                // form; it opens only from the smart-tag glyph.
                AutoShow = false;
            }

            /// <summary>
            /// Looks the property up by name through TypeDescriptor, the same descriptor the
            /// property grid uses; an unknown name yields null.
            /// </summary>
            internal static PropertyDescriptor GetPropertyDescriptor(IComponent component, string propertyName)
            {
                return TypeDescriptor.GetProperties(component)[propertyName];
            }

            /// <summary>
            /// Both service lookups go through component.Site, so the component must be sited on a
            /// design surface; an unsited component has a null Site and the call throws.
            /// </summary>
            internal static IDesignerHost GetDesignerHost(IComponent component)
            {
                return (IDesignerHost)component.Site.GetService(typeof(IDesignerHost));
            }

            internal static IComponentChangeService GetChangeService(IComponent component)
            {
                return (IComponentChangeService)component.Site.GetService(typeof(IComponentChangeService));
            }

            /// <summary>
            /// Sets a property the way the property grid does. The change is announced as changing,
            /// applied through the descriptor, then announced as changed, all inside one designer
            /// transaction. That makes it a single undo step, and the designer marks the form as
            /// needing to be written out again.
            /// </summary>
            internal static void SetValue(IComponent component, string propertyName, object value)
            {
                var pd = GetPropertyDescriptor(component, propertyName);
                var cs = GetChangeService(component);
                var host = GetDesignerHost(component);
                DesignerTransaction trans = host.CreateTransaction();
                try
                {
                    cs.OnComponentChanging(component, pd);
                    pd.SetValue(component, value);
                    // Null old and new values are passed, so listeners learn only that the
                    // property changed, not from what to what.
                    cs.OnComponentChanged(component, pd, null, null);
                    trans.Commit();
                    // Clearing the variable after Commit tells the finally block that the work
                    // succeeded; if any earlier step throws, trans is still set and the
                    // transaction is cancelled rather than left open.
                    trans = null;
                }
                finally
                {
                    if (trans != null) trans.Cancel();
                }
            }

            /// <summary>
            /// The two header items name the categories that the property rows are grouped under.
            /// Each row's member name must equal a public property on this class. Its description
            /// is copied from the control's own Description attribute, so a misspelt name makes
            /// GetPropertyDescriptor return null and the .Description access throws.
            /// </summary>
            public override DesignerActionItemCollection GetSortedActionItems()
            {
                var items = new DesignerActionItemCollection
                {
                    new DesignerActionHeaderItem("Switch States"),
                    new DesignerActionHeaderItem("Appearance"),
                    new DesignerActionPropertyItem("Checked", "Checked", "Switch States",
                        GetPropertyDescriptor(Component, "Checked").Description),
                    new DesignerActionPropertyItem("UncheckedBackColor", "Unchecked BackColor", "Appearance",
                        GetPropertyDescriptor(Component, "UncheckedBackColor").Description),
                    new DesignerActionPropertyItem("UncheckedSwitchColor", "Unchecked Switch Color", "Appearance",
                        GetPropertyDescriptor(Component, "UncheckedSwitchColor").Description),
                    new DesignerActionPropertyItem("CheckedBackColor", "Checked BackColor", "Appearance",
                        GetPropertyDescriptor(Component, "CheckedBackColor").Description),
                    new DesignerActionPropertyItem("CheckedSwitchColor", "Checked Switch Color", "Appearance",
                        GetPropertyDescriptor(Component, "CheckedSwitchColor").Description),
                    new DesignerActionPropertyItem("CheckedSwitchStyle", "Checked Switch Style", "Appearance",
                        GetPropertyDescriptor(Component, "CheckedSwitchStyle").Description),
                    new DesignerActionPropertyItem("UncheckedSwitchStyle", "Unchecked Switch Style", "Appearance",
                        GetPropertyDescriptor(Component, "UncheckedSwitchStyle").Description),
                    new DesignerActionMethodItem(this, "Redraw", "Refresh", "Appearance", "Redraws the entire control.")
                };

                return items;
            }

            /// <summary>
            /// The getters read the control directly; the setters go through SetValue instead of
            /// assigning the control's property, so panel edits are undoable and reach the
            /// designer-generated code.
            /// </summary>
            public bool Checked
            {
                get
                {
                    return BunifuControl.Checked;
                }
                set
                {
                    SetValue(BunifuControl, "Checked", value);
                }
            }
            public Color CheckedBackColor
            {
                get
                {
                    return BunifuControl.CheckedBackColor;
                }
                set
                {
                    SetValue(BunifuControl, "CheckedBackColor", value);
                }
            }
            public Color CheckedSwitchColor
            {
                get
                {
                    return BunifuControl.CheckedSwitchColor;
                }
                set
                {
                    SetValue(BunifuControl, "CheckedSwitchColor", value);
                }
            }
            public Color UncheckedBackColor
            {
                get
                {
                    return BunifuControl.UncheckedBackColor;
                }
                set
                {
                    SetValue(BunifuControl, "UncheckedBackColor", value);
                }
            }
            public Color UncheckedSwitchColor
            {
                get
                {
                    return BunifuControl.UncheckedSwitchColor;
                }
                set
                {
                    SetValue(BunifuControl, "UncheckedSwitchColor", value);
                }
            }
            public SwitchStyles CheckedSwitchStyle
            {
                get
                {
                    return BunifuControl.CheckedSwitchStyle;
                }
                set
                {
                    SetValue(BunifuControl, "CheckedSwitchStyle", value);
                }
            }
            public SwitchStyles UncheckedSwitchStyle
            {
                get
                {
                    return BunifuControl.UncheckedSwitchStyle;
                }
                set
                {
                    SetValue(BunifuControl, "UncheckedSwitchStyle", value);
                }
            }
            /// <summary>
            /// Bound by name to the "Refresh" row in the panel; Control.Refresh repaints
            /// synchronously.
            /// </summary>
            public void Redraw()
            {
                BunifuControl.Refresh();
            }
        }

        /// <summary>
        /// Backing field for the state; OnPaint reads it directly rather than through the property.
        /// </summary>
        bool _checked;
        [Description("Sets a value indicating whether the switch is checked.")]
        [Category("Bunifu Properties")]
        public bool Checked
        {
            get
            {
                return _checked;
            }
            // Every assignment repaints first and then raises CheckedChanged, even one that leaves
            // the value unchanged. The event arguments are null, so handlers must not read from
            // them. Mouse presses land here too, so handlers see clicks and code assignments
            // alike.
            set
            {
                _checked = value;
                Refresh();
                CheckedChanged?.Invoke(this, null);
            }
        }

        /// <summary>
        /// Pen width in pixels for both outline-style rings; 2 by default.
        /// </summary>
        int _outlineThickness = 2;
        [Description("Sets the thickness of the switch when set to 'Outline' style.")]
        [Category("Bunifu Properties")]
        public int OutlineThickness
        {
            get
            {
                return _outlineThickness;
            }
            set
            {
                _outlineThickness = value;
                Refresh();
            }
        }

        Color _checkedBackColor = Color.DodgerBlue;
        [Description("Sets the checked background color.")]
        [Category("Bunifu Properties")]
        public Color CheckedBackColor
        {
            get
            {
                return _checkedBackColor;
            }
            set
            {
                _checkedBackColor = value;
                Refresh();
            }
        }

        Color _checkedSwitchColor = Color.White;
        [Description("Sets the checked switch color.")]
        [Category("Bunifu Properties")]
        public Color CheckedSwitchColor
        {
            get
            {
                return _checkedSwitchColor;
            }
            set
            {
                _checkedSwitchColor = value;
                Refresh();
            }
        }

        /// <summary>
        /// The unchecked track defaults to a light grey under a white knob, against the DodgerBlue
        /// track used when checked.
        /// </summary>
        Color _uncheckedBackColor = Color.FromArgb(189, 189, 189);
        [Description("Sets the unchecked background color.")]
        [Category("Bunifu Properties")]
        public Color UncheckedBackColor
        {
            get
            {
                return _uncheckedBackColor;
            }
            set
            {
                _uncheckedBackColor = value;
                Refresh();
            }
        }

        Color _uncheckedSwitchColor = Color.White;
        [Description("Sets the unchecked switch color.")]
        [Category("Bunifu Properties")]
        public Color UncheckedSwitchColor
        {
            get
            {
                return _uncheckedSwitchColor;
            }
            set
            {
                _uncheckedSwitchColor = value;
                Refresh();
            }
        }

        [Description("Occurs whenever the switch is checked.")]
        [Category("Switch Events")]
        public event EventHandler CheckedChanged;

        /// <summary>
        /// Left at the enum's first value, Fill, so by default the checked knob is solid while the
        /// unchecked one below is a ring.
        /// </summary>
        public SwitchStyles _checkedStyle;
        [Category("Bunifu Properties")]
        [Description("Sets the checked switch style.")]
        public SwitchStyles CheckedSwitchStyle {
            get
            {
                return _checkedStyle;
            }
            set
            {
                _checkedStyle = value;
                Refresh();
            }
        }

        public SwitchStyles _uncheckedStyle = SwitchStyles.Outline;
        [Category("Bunifu Properties")]
        [Description("Sets the unchecked switch style.")]
        public SwitchStyles UncheckedSwitchStyle
        {
            get
            {
                return _uncheckedStyle;
            }
            set
            {
                _uncheckedStyle = value;
                Refresh();
            }
        }

        /// <summary>
        /// Overridden only to repaint at once when the font changes, since the captions are
        /// measured and drawn with it.
        /// </summary>
        [Description("Sets the control font.")]
        [Category("Bunifu Properties")]
        public override Font Font
        {
            get
            {
                return base.Font;
            }
            set
            {
                base.Font = value;
                Refresh();
            }
        }

        /// <summary>
        /// Caption pair: index 0 is drawn while checked and index 1 while unchecked; null, or any
        /// length other than two, draws no text. It is hidden from the property grid and from
        /// designer serialization, so only code can set it.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string[] Texts
        {
            get
            {
                return _texts;
            }
            set
            {
                _texts = value;
                Refresh();
            }
        }
        string[] _texts;

        /// <summary>
        /// Colour of the checked caption; like Texts it is hidden and never serialized, so only
        /// code can move it off its default of White.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Color CheckedForeColor
        {
            get
            {
                return _checkedForeColor;
            }
            set
            {
                _checkedForeColor = value;
                Refresh();
            }
        }
        Color _checkedForeColor = Color.White;

        /// <summary>
        /// Colour of the unchecked caption, also White by default and settable only from code.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Color UncheckedForeColor
        {
            get
            {
                return _uncheckedForeColor;
            }
            set
            {
                _uncheckedForeColor = value;
                Refresh();
            }
        }

        Color _uncheckedForeColor = Color.White;

        IContainer components = null;

        /// <summary>
        /// InitializeComponent runs first, so the default size and transparent back colour are in
        /// place before the paint styles are set.
        /// </summary>
        public OblaTec2()
        {
            InitializeComponent();
            LicenseValidator.Validate(Licensing.Options.ProductTypes.FREE, typeof(OblaTec2), this);
            // UserPaint together with AllPaintingInWmPaint and DoubleBuffer makes OnPaint draw
            // everything into an off-screen buffer in one pass, avoiding flicker. ResizeRedraw
            // repaints the whole control on every resize, because all the geometry is derived from
            // Width and Height.
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.DoubleBuffer, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            // Lets the switch take focus when clicked or tabbed to.
            SetStyle(ControlStyles.Selectable, true);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            SetStyle(ControlStyles.UserPaint, true);
            // Toggling on MouseDown means any button (left, right or middle) flips the state, and
            // it happens on press rather than on release.
            MouseDown += new MouseEventHandler(OnMouseDown);
        }

        /// <summary>
        /// Paints the track, then the knob for the current state, then the caption on the side
        /// opposite the knob. Brushes and pens for both states are created on every paint and
        /// disposed at the end.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            // The base call raises the Paint event first, so anything its handlers draw ends up
            // underneath the switch.
            base.OnPaint(e);
            // Graphics instance.
            var graph = e.Graphics;
            // Setting the styles.
            graph.SmoothingMode = SmoothingMode.AntiAlias;
            graph.CompositingQuality = CompositingQuality.HighQuality;
            graph.InterpolationMode = InterpolationMode.HighQualityBicubic;
            // Set control styles.
            Color backgroundColor;
            // The track colour is the only part both state branches share, so it is chosen before
            // the path is built.
            if (_checked)
                backgroundColor = this._checkedBackColor;
            else
                backgroundColor = this._uncheckedBackColor;
            var backgroundBrush = new SolidBrush(backgroundColor);
            var checkedSwitchBrush = new SolidBrush(_checkedSwitchColor);
            var uncheckedSwitchBrush = new SolidBrush(_uncheckedSwitchColor);
            var checkedFore = new SolidBrush(_checkedForeColor);
            var uncheckedFore = new SolidBrush(_uncheckedForeColor);
            var checkedOutlinePen = new Pen(_checkedSwitchColor, _outlineThickness);
            var uncheckedOutlinePen = new Pen(uncheckedSwitchBrush, _outlineThickness);
            // Center is also the pen's default, so both rings straddle their rectangle's edge by
            // half the thickness.
            uncheckedOutlinePen.Alignment = PenAlignment.Center;

            // Creating a rounded rectangle as an overlay to the background color to create effects when toggled.
            GraphicsPath path = new GraphicsPath();
            // Builds a capsule inset one pixel from the bounds: straight top and bottom edges
            // joined by half-circles of diameter Height - 2. At the default 34 x 19 size the top
            // edge runs from x 9 to x 25, and the arcs sit in 17-pixel squares at x 1 and x 14.
            path.AddLine(new Point(Height / 2, 1), new Point(Width - Height / 2, 1));
            path.AddArc(new Rectangle(Width - Height - 1, 1, Height - 2, Height - 2), -90, 180);
            path.AddLine(new Point(Width - Height / 2, Height - 1), new Point(Height / 2, Height - 1));
            path.AddArc(new Rectangle(1, 1, Height - 2, Height - 2), 90, 180);
            // Filling the overlay rectangle with the background color.
            graph.FillPath(backgroundBrush, path);

            // Drawing the text.
            string text = string.Empty;
            // Checking if texts are set and getting the right text to draw based on-
            // the selected state of the control.
            if (_texts != null && _texts.Length == 2)
            {
                if (_checked)
                    text = _texts[0];
                else
                    text = _texts[1];
            }

            // Checked puts the knob on the right and the caption on the left; unchecked mirrors
            // both.
            if (_checked)
            {
                // Drawing the elliptical ring on checked state.
                bool isCheckStateFilled = _checkedStyle == SwitchStyles.Fill;
                bool isCheckStateOutlined = _checkedStyle == SwitchStyles.Outline;
                // The filled knob is a disc inset 5 pixels top and bottom: at 34 x 19 it is 9
                // pixels across and starts at x 18. A style value that is neither Fill nor Outline
                // draws no knob.
                if (isCheckStateFilled)
                    graph.FillEllipse(checkedSwitchBrush, new Rectangle(Width - Height + 3, 5, Height - 10, Height - 10));
                else if (isCheckStateOutlined)
                    graph.DrawEllipse(checkedOutlinePen, new Rectangle(Width - Height + 4, 6, Height - 12, Height - 12));

                // Determining whether the control should draw text or not.
                if (string.IsNullOrEmpty(text) == false)
                {
                    // Measuring the text y pos.
                    var size = graph.MeasureString(text.Replace("&", ""), Font);
                    // Centres the caption vertically, nudged one pixel down; ampersands are
                    // stripped before measuring. At height 19 with a text height of 15, y is (19 -
                    // 15) / 2 + 1 = 3.
                    int y = (Height - (int)size.Height) / 2 + 1;
                    // Drawing the text.
                    graph.DrawString(text, Font, checkedFore, new Point((Height - 2 - 4) / 2, y));
                }
            }
            else
            {
                // Drawing the elliptical ring on unchecked state.
                bool isUncheckStateFilled = _uncheckedStyle == SwitchStyles.Fill;
                bool isUncheckStateOutlined = _uncheckedStyle == SwitchStyles.Outline;
                // Same knob geometry as the checked branch, but anchored at x 5 (or 6 for the
                // ring), so the knob sits at the left end.
                if (isUncheckStateFilled)
                    graph.FillEllipse(uncheckedSwitchBrush, new Rectangle(5, 5, Height - 10, Height - 10));
                else if (isUncheckStateOutlined)
                    graph.DrawEllipse(uncheckedOutlinePen, new Rectangle(6, 6, Height - 12, Height - 12));

                // Determining whether the control should draw text or not.
                if (string.IsNullOrEmpty(text) == false)
                {
                    // Measuring the text y pos.
                    var size = graph.MeasureString(text.Replace("&", ""), Font);
                    int y = (Height - (int)size.Height) / 2 + 1;
                    // Drawing the text.
                    graph.DrawString(text, Font, uncheckedFore, new Point(Width - 2 - (Height - 6) / 2 - (Height - 6) / 2 / 2 - (int)size.Width / 2, y));
                }
            }

            // Disposal waits until all drawing is done, because either branch may use any of these
            // objects.
            backgroundBrush.Dispose();
            checkedFore.Dispose();
            uncheckedFore.Dispose();
            checkedSwitchBrush.Dispose();
            uncheckedSwitchBrush.Dispose();
            checkedOutlinePen.Dispose();
            uncheckedOutlinePen.Dispose();
            path.Dispose();
        }

        /// <summary>
        /// Goes through the Checked property rather than the field, so a click repaints and raises
        /// CheckedChanged.
        /// </summary>
        void OnMouseDown(Object sender, MouseEventArgs e)
        {
            Checked = !Checked;
        }

        protected override void Dispose(bool disposing)
        {
            // Disposes the component container when there is one, then releases the control's own
            // resources through the base class.
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// AutoScaleMode None keeps the 34 x 19 default from being rescaled by font or DPI; the
        /// transparent back colour lets the parent show around the capsule's rounded ends.
        /// </summary>
        void InitializeComponent()
        {
            this.SuspendLayout();
            // Control properties.
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = Color.Transparent;
            this.Name = "";
            this.Size = new Size(34, 19);
            this.ResumeLayout(false);
        }
    }
}
