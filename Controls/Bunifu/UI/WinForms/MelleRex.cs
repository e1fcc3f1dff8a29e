/*
 * Provides a group box that paints its own border and caption, with settings for border thickness,
 * corner radius, colour, dash style and caption placement, plus design-time support. Each public
 * appearance setter stores its field and redraws at once through DrawGroupBox on a newly created
 * Graphics. The Paint event reaches the same drawing routine through OnPaint, using the event's
 * Graphics. A nested ParentControlDesigner supplies a smart-tag action list whose proxy properties
 * write back inside a designer transaction, so the host records each change. Both constructors
 * create the component container first and then set the paint styles; only the parameterless one
 * runs licence validation.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Security.Permissions;
using System.Windows.Forms;
using System.Windows.Forms.Design;

using Bunifu.Licensing;
using Bunifu.Licensing.Options;
using Bunifu.Licensing.LicenseProviders;

namespace Bunifu.UI.WinForms
{
    /// <summary>
    /// The Designer attribute ties the control to the nested BunifuDesigner, so in the form
    /// designer it accepts child controls and offers the smart-tag panel defined below.
    /// </summary>
    [DefaultEvent("Enter")]
    [Designer(typeof(BunifuDesigner))]
    [DebuggerStepThrough]
    [Category("Bunifu UI For Windows Forms")]
    [ToolboxBitmap(typeof(GroupBox))]
    [DefaultProperty("Text")]
    [LicenseProvider(typeof(UIWinFormsLicenseProvider))]
    [Description("Provides customizable group boxes for hosting and managing individual controls.")]
    public class MelleRex : GroupBox
    {
        /// <summary>
        /// DrawGroupBox maps each member to the DashStyle of the same name; a member without a
        /// matching branch there falls back to a solid line.
        /// </summary>
        public enum LineStyles
        {
            Solid,
            Dash,
            Dot,
            DashDot,
            DashDotDot
        }

        /// <summary>
        /// This defaults to HorizontalAlignment.Left, the enum's zero value, so the caption starts
        /// at the indent unless changed.
        /// </summary>
        private HorizontalAlignment _textAlign;
        /// <summary>
        /// _textIndent is the caption's horizontal offset in pixels; a negative value measures from
        /// the right edge instead. _borderRadius is passed unchanged to the rounded-rectangle
        /// helper.
        /// </summary>
        private int _textIndent = 10, _borderRadius = 1;
        /// <summary>
        /// The BorderThickness setter keeps this between 1 and 10; it sets the pen width and the
        /// half-pen offsets used when drawing.
        /// </summary>
        private int _borderThickness = 1;
        private Color _borderColor = Color.LightGray;
        private LineStyles _lineStyle = LineStyles.Solid;
        /// <summary>
        /// This is created in InitializeComponent and released in Dispose.
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// The container is released only on an explicit dispose, not from a finalizer; GroupBox
        /// then frees its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        [DebuggerStepThrough]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
        public class BunifuDesigner : ParentControlDesigner
        {
            /// <summary>
            /// This is built on first request and then reused for the life of the designer.
            /// </summary>
            DesignerActionListCollection actionLists;

            public BunifuDesigner()
            {
                // Resize grips then follow the control's AutoSize state.
                this.AutoResizeHandles = true;
            }

            public override DesignerActionListCollection ActionLists
            {
                get
                {
                    if (actionLists == null)
                        actionLists = new DesignerActionListCollection() { new BunifuControlDesignerActionList(this.Component) };

                    return actionLists;
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerStepThrough]
        public class BunifuControlDesignerActionList : DesignerActionList
        {
            /// <summary>
            /// This is null when the component is not a MelleRex; every proxy property below reads
            /// through it.
            /// </summary>
            private MelleRex BunifuControl;

            /// <summary>
            /// This is used to refresh the open smart-tag panel after a change so the panel shows
            /// the new value.
            /// </summary>
            private DesignerActionUIService designerActionUISvc = null;

            public BunifuControlDesignerActionList(IComponent component)
                : base(component)
            {
                this.BunifuControl = component as MelleRex;
                this.designerActionUISvc = GetService(typeof(DesignerActionUIService)) as DesignerActionUIService;
                // The smart-tag panel does not open by itself when the control is dropped onto a
                // form.
                this.AutoShow = false;
            }

            internal static PropertyDescriptor GetPropertyDescriptor(IComponent component, string propertyName)
            {
                return TypeDescriptor.GetProperties(component)[propertyName];
            }

            internal static IDesignerHost GetDesignerHost(IComponent component)
            {
                return (IDesignerHost)component.Site.GetService(typeof(IDesignerHost));
            }

            internal static IComponentChangeService GetChangeService(IComponent component)
            {
                return (IComponentChangeService)component.Site.GetService(typeof(IComponentChangeService));
            }

            /// <summary>
            /// Sets a property the way the designer expects, so that it can be undone and
            /// serialized, instead of assigning it on the control directly.
            /// </summary>
            internal static void SetValue(IComponent component, string propertyName, object value)
            {
                PropertyDescriptor property = GetPropertyDescriptor(component, propertyName);
                IComponentChangeService changeService = GetChangeService(component);
                IDesignerHost host = GetDesignerHost(component);

                // The transaction groups the notify-and-set steps into one undoable unit in the
                // designer host.
                DesignerTransaction transaction = host.CreateTransaction();
                try
                {
                    // The Changing and Changed notifications let the host mark the form as
                    // modified and persist the new value; a direct property assignment would
                    // bypass them.
                    changeService.OnComponentChanging(component, property);
                    property.SetValue(component, value);

                    // Commit The Transaction
                    changeService.OnComponentChanged(component, property, null, null);
                    transaction.Commit();
                    // Clearing the reference marks success, so the finally block cancels only when
                    // the set or a notification threw before the commit.
                    transaction = null;
                }
                finally
                {
                    if (transaction != null)
                        transaction.Cancel();
                }
            }

            /// <summary>
            /// The header items create three panel sections. Each property item names a proxy
            /// property of this class by string and takes its tooltip from the Description
            /// attribute on the control's own property. Renaming either side makes
            /// GetPropertyDescriptor return null for that name.
            /// </summary>
            public override DesignerActionItemCollection GetSortedActionItems()
            {
                DesignerActionItemCollection items = new DesignerActionItemCollection()
                    {
                        new DesignerActionHeaderItem("Appearance"),
                        new DesignerActionHeaderItem("Label Style"),
                        new DesignerActionHeaderItem("Others"),
                        new DesignerActionPropertyItem("BorderRadius", "Border Radius", "Appearance", GetPropertyDescriptor(this.BunifuControl, "BorderRadius").Description),
                        new DesignerActionPropertyItem("BorderThickness", "Border Thickness", "Appearance", GetPropertyDescriptor(this.BunifuControl, "BorderThickness").Description),
                        new DesignerActionPropertyItem("BorderColor", "Border Color", "Appearance", GetPropertyDescriptor(this.BunifuControl, "BorderColor").Description),
                        new DesignerActionPropertyItem("BackColor", "Back Color", "Appearance", GetPropertyDescriptor(this.BunifuControl, "BackColor").Description),
                        new DesignerActionPropertyItem("ForeColor", "Fore Color", "Appearance", GetPropertyDescriptor(this.BunifuControl, "ForeColor").Description),
                        new DesignerActionPropertyItem("LabelAlign", "Label Align", "Appearance", GetPropertyDescriptor(this.BunifuControl, "LabelAlign").Description),
                        new DesignerActionPropertyItem("LabelIndent", "Label Indent", "Appearance", GetPropertyDescriptor(this.BunifuControl, "LabelIndent").Description),
                        new DesignerActionPropertyItem("LineStyle", "Line Style", "Appearance", GetPropertyDescriptor(this.BunifuControl, "LineStyle").Description),
                        new DesignerActionPropertyItem("Text", "Text", "Label Style", GetPropertyDescriptor(this.BunifuControl, "Text").Description),
                        new DesignerActionPropertyItem("Font", "Font", "Label Style", GetPropertyDescriptor(this.BunifuControl, "Font").Description),
                        new DesignerActionPropertyItem("Dock", "Dock", "Others", GetPropertyDescriptor(this.Component, "Dock").Description),
                        new DesignerActionMethodItem(this, "Refresh", "Refresh", "Others"),
                    };

                return items;
            }

            /// <summary>
            /// In each proxy, the getter reads the control directly and the setter goes through
            /// SetValue and then refreshes the panel. GetSortedActionItems refers to each proxy by
            /// name.
            /// </summary>
            public int BorderRadius
            {
                get { return BunifuControl.BorderRadius; }
                set
                {
                    SetValue(this.BunifuControl, "BorderRadius", value);
                    designerActionUISvc.Refresh(this.BunifuControl);
                }
            }

            public int BorderThickness
            {
                get { return BunifuControl.BorderThickness; }
                set
                {
                    SetValue(this.BunifuControl, "BorderThickness", value);
                    designerActionUISvc.Refresh(this.BunifuControl);
                }
            }

            public int LabelIndent
            {
                get { return BunifuControl.LabelIndent; }
                set
                {
                    SetValue(this.BunifuControl, "LabelIndent", value);
                    designerActionUISvc.Refresh(this.BunifuControl);
                }
            }

            public String Text
            {
                get { return BunifuControl.Text; }
                set
                {
                    SetValue(this.BunifuControl, "Text", value);
                    designerActionUISvc.Refresh(this.BunifuControl);
                }
            }

            public Font Font
            {
                get { return BunifuControl.Font; }
                set
                {
                    SetValue(this.BunifuControl, "Font", value);
                    designerActionUISvc.Refresh(this.BunifuControl);
                }
            }

            public Color ForeColor
            {
                get { return BunifuControl.ForeColor; }
                set
                {
                    SetValue(this.BunifuControl, "ForeColor", value);
                    designerActionUISvc.Refresh(this.BunifuControl);
                }
            }

            public Color BackColor
            {
                get { return BunifuControl.BackColor; }
                set
                {
                    SetValue(this.BunifuControl, "BackColor", value);
                    designerActionUISvc.Refresh(this.BunifuControl);
                }
            }

            public Color BorderColor
            {
                get { return BunifuControl.BorderColor; }
                set
                {
                    SetValue(this.BunifuControl, "BorderColor", value);
                    designerActionUISvc.Refresh(this.BunifuControl);
                }
            }

            public HorizontalAlignment LabelAlign
            {
                get { return BunifuControl.LabelAlign; }
                set
                {
                    SetValue(this.BunifuControl, "LabelAlign", value);
                    designerActionUISvc.Refresh(this.BunifuControl);
                }
            }

            public LineStyles LineStyle
            {
                get { return BunifuControl.LineStyle; }
                set
                {
                    SetValue(this.BunifuControl, "LineStyle", value);
                    designerActionUISvc.Refresh(this.BunifuControl);
                }
            }

            public DockStyle Dock
            {
                get { return this.BunifuControl.Dock; }
                // Unlike the other proxies, Dock does not refresh the panel after it is set.
                set { SetValue(this.BunifuControl, "Dock", value); }
            }

            /// <summary>
            /// This is bound to the "Refresh" method item; exceptions raised while repainting are
            /// discarded, so the action raises no error in the designer.
            /// </summary>
            public void Refresh()
            {
                try
                {
                    this.BunifuControl.Refresh();
                }
                catch (Exception)
                {
                }
            }
        }

        public MelleRex()
        {
            // Must be called by all constructors of component
            InitializeComponent();

            // Licensing
            ProductTypes enumVar = new ProductTypes();
            // Licence validation for this control type runs before any styles are applied.
            LicenseValidator.Validate(enumVar, typeof(MelleRex), this);

            #region Set styles & default font
            // UserPaint, AllPaintingInWmPaint and OptimizedDoubleBuffer together make the control
            // draw itself in one buffered pass, which avoids flicker. ResizeRedraw repaints the
            // whole area on each resize, so the border and caption positions stay current.
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.Selectable, true);
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            this.SetStyle(ControlStyles.ContainerControl, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            // This lets BackColor carry an alpha value below 255.
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            this.Font = new Font(/* Set font name */"", 9, FontStyle.Regular);
            #endregion

            // Every Paint event is routed to DrawGroupBox with the event's Graphics.
            Paint += OnPaint;
        }

        /// <summary>
        /// This builds the control with an initial border width, radius and colour in place of the
        /// defaults.
        /// </summary>
        public MelleRex(int width, float radius, Color color)
        {
            // A width below 1 becomes 1, e.g. 0 gives 1; unlike the BorderThickness setter, no cap
            // of 10 applies here. The radius is floored at 0 and then truncated, e.g. 2.7 gives 2
            // and -3 gives 0.
            _borderThickness = Math.Max(1, width);
            _borderRadius = (int)Math.Max(0, radius);
            _borderColor = color;

            // Must be called by all constructors of component
            InitializeComponent();

            #region Set styles & default font
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.Selectable, true);
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            this.SetStyle(ControlStyles.ContainerControl, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            this.Font = new Font(/* Set font name */"", 9, FontStyle.Regular);
            #endregion

            Paint += OnPaint;
        }

        [Category("Bunifu Properties")]
        [Description("Sets the border thickness.")]
        public virtual int BorderThickness
        {
            get { return _borderThickness; }
            set
            {
                // Values of 0 or less are ignored and the old thickness is kept; larger values are
                // capped, e.g. 15 is stored as 10.
                if (value > 0)
                {
                    _borderThickness = Math.Min(value, 10);
                    DrawGroupBox();
                }
            }
        }

        [Category("Bunifu Properties")]
        [Description("Sets the border radius.")]
        public virtual int BorderRadius
        {
            get { return _borderRadius; }
            set
            {
                // Negative radii are ignored; 0 is accepted and passed on as is.
                if (value >= 0)
                {
                    _borderRadius = value;
                    DrawGroupBox();
                }
            }
        }

        [Category("Bunifu Properties")]
        [Description("Sets the label indent size.")]
        public virtual int LabelIndent
        {
            get { return _textIndent; }
            set
            {
                // There is no range check. A negative indent is valid and anchors the caption to
                // the right edge under Left alignment, and the drawing code limits its size to the
                // border width.
                _textIndent = value;
                DrawGroupBox();
            }
        }

        [Browsable(true)]
        [Category("Bunifu Properties")]
        [Description("Sets the label text.")]
        public override string Text
        {
            // This override only attaches designer attributes; GroupBox still stores the value.
            get { return base.Text; }
            set { base.Text = value; }
        }

        [Browsable(true)]
        [Category("Bunifu Properties")]
        [Description("Sets the label font.")]
        public override Font Font
        {
            get { return base.Font; }
            set { base.Font = value; }
        }

        [Browsable(true)]
        [Category("Bunifu Properties")]
        [Description("Sets the label fore color.")]
        public override Color ForeColor
        {
            get { return base.ForeColor; }
            set { base.ForeColor = value; }
        }

        [Category("Bunifu Properties")]
        [Description("Sets the border color.")]
        public virtual Color BorderColor
        {
            get { return _borderColor; }
            set
            {
                _borderColor = value;
                DrawGroupBox();
            }
        }

        [Category("Bunifu Properties")]
        [Description("Sets the label alignment.")]
        public virtual HorizontalAlignment LabelAlign
        {
            get { return _textAlign; }
            set
            {
                _textAlign = value;
                DrawGroupBox();
            }
        }

        [Category("Bunifu Properties")]
        [Description("Sets the group box line style.")]
        public virtual LineStyles LineStyle
        {
            get { return _lineStyle; }
            set
            {
                _lineStyle = value;
                DrawGroupBox();
            }
        }

        // Draws the group box.
        private void DrawGroupBox()
        {
            // The control is drawn at once on a Graphics created for it, without waiting for a
            // Paint event, so a property change shows immediately; the Graphics is disposed right
            // afterwards.
            using (Graphics graphics = CreateGraphics())
                DrawGroupBox(graphics);
        }

        // Draws the group box.
        private void DrawGroupBox(Graphics graphics)
        {
            // Any exception during drawing is discarded, so a failed pass keeps whatever was
            // already drawn.
            try
            {
                using Brush textBrush = new SolidBrush(this.ForeColor);
                // The caption size drives the layout: the border starts half a text height down,
                // so its top edge runs through the caption's middle.
                SizeF textSize = graphics.MeasureString(this.Text, this.Font);
                using Brush backgroundBrush = new SolidBrush(this.BackColor);
                using Brush borderBrush = new SolidBrush(this.BorderColor);
                using Pen borderPen = new Pen(borderBrush, _borderThickness);
                DashStyle lineDashStyle = DashStyle.Solid;
                // Example: with a 200x100 client area, a 16-pixel text height and thickness 3, the
                // rectangle is X 0, Y 8, width 196 and height 91.
                Rectangle borderRect = new Rectangle(this.ClientRectangle.X, this.ClientRectangle.Y + (int)(textSize.Height / 2), this.ClientRectangle.Width - (_borderThickness + 1), this.ClientRectangle.Height - (int)(textSize.Height / 2) - 1);

                // The whole surface is filled with BackColor first, so lines from an earlier
                // thickness or style do not remain.
                graphics.Clear(this.BackColor);

                if (_lineStyle == LineStyles.Solid)
                    lineDashStyle = DashStyle.Solid;
                else if (_lineStyle == LineStyles.Dot)
                    lineDashStyle = DashStyle.Dot;
                else if (_lineStyle == LineStyles.Dash)
                    lineDashStyle = DashStyle.Dash;
                else if (_lineStyle == LineStyles.DashDot)
                    lineDashStyle = DashStyle.DashDot;
                else if (_lineStyle == LineStyles.DashDotDot)
                    lineDashStyle = DashStyle.DashDotDot;

                borderPen.DashStyle = lineDashStyle;

                // These offsets shift the stroke inward by about half the pen width. With
                // thickness 3 (odd), the x offset is +2 and the height is reduced by 2; with
                // thickness 2, both change by 1.
                int xBorder = _borderThickness % 2 == 0 ? borderRect.X + (_borderThickness / 2) : borderRect.X + 1 + (_borderThickness / 2);
                int heightBorder = _borderThickness % 2 == 0 ? borderRect.Height - (_borderThickness / 2) : borderRect.Height - 1 - (_borderThickness / 2);

                Utilities.NorraTo.RoundedRectangle.DrawRoundedRectangle(graphics, borderPen, new Rectangle(xBorder, borderRect.Y, borderRect.Width, heightBorder), _borderRadius);

                // With empty text, no caption and no gap in the border are drawn.
                if (this.Text.Length > 0)
                {
                    int focusRectSize = borderRect.Width;
                    // The indent is clamped to plus or minus the border width, e.g. with width
                    // 196, an indent of 300 becomes 196 and -300 becomes -196.
                    int textX = _textIndent < 0 ? Math.Max(0 - focusRectSize, _textIndent) : Math.Min(focusRectSize, _textIndent);
                    // A negative indent is counted from the right: with width 196, indent -10 and
                    // text width 60, the caption starts at 196 - 10 - 60 = 126.
                    textX = textX < 0 ? borderRect.Width + textX - (int)textSize.Width : textX;

                    if (_textAlign == HorizontalAlignment.Center)
                    {
                        // Example: with width 196 and text width 60, the caption starts at (196 -
                        // 60) / 2 = 68, and the indent is ignored.
                        textX = (borderRect.Width - (int)textSize.Width) / 2;
                    }
                    else if (_textAlign == HorizontalAlignment.Left)
                    {
                        // This repeats the default calculation above, so Left gives the same
                        // result as an unknown alignment value.
                        textX = _textIndent < 0 ? Math.Max(0 - focusRectSize, _textIndent) : Math.Min(focusRectSize, _textIndent);
                        textX = textX < 0 ? borderRect.Width + textX - (int)textSize.Width : textX;
                    }
                    else if (_textAlign == HorizontalAlignment.Right)
                    {
                        // The indent is counted from the right edge without clamping, e.g. 196 -
                        // (60 + 10) = 126.
                        textX = borderRect.Width - ((int)textSize.Width + _textIndent);
                    }

                    // Filling the caption area with BackColor erases the top border line under the
                    // text before the text is drawn.
                    graphics.FillRectangle(backgroundBrush, textX, 0, textSize.Width, textSize.Height);
                    TextRenderer.DrawText(graphics, this.Text, this.Font, new Point(textX, 0), this.ForeColor);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// This forwards the Paint event to the shared drawing routine with the Graphics supplied
        /// by the event.
        /// </summary>
        private void OnPaint(object sender, PaintEventArgs e)
        {
            DrawGroupBox(e.Graphics);
        }

        /// <summary>
        /// This creates the container that Dispose releases; both constructors call it first.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
    }
}
