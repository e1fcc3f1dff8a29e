/*
 * A round, radio-style WinForms control that paints an outline circle and, when checked, a filled
 * inner circle. Setting Checked to true first unchecks every sibling of the exact same type, using
 * the parent recorded when ParentChanged fires. A click checks the clicked control, unchecks its
 * siblings, and then raises CheckedChanged. Exceptions while walking siblings are swallowed, so a
 * control with no parent still toggles itself.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Bunifu.Core;

namespace Bunifu.UI.WinForms
{
    public class BrataLio : Control
    {
        private Color _color = Color.Purple;
        private bool _checked;
        private Color _outlinecolor = Color.Purple;

        /// <summary>
        /// Set only in the ParentChanged handler; until then it is null, and Reset fails inside its
        /// catch.
        /// </summary>
        private Control ParentControl;

        /// <summary>
        /// InitializeComponent runs first, so the 25x25 size and the Click and ParentChanged
        /// handlers exist before the paint styles are set.
        /// </summary>
        public BrataLio()
        {
            InitializeComponent();
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.ContainerControl, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.Selectable, true);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            SetStyle(ControlStyles.UserPaint, true);
        }
        
        protected override void OnPaint(PaintEventArgs pe)
        {
            Graphics graphics = pe.Graphics;
            graphics.SmoothingMode = SmoothingMode.AntiAlias;
            // Both colors come from the properties, but drawRadio replaces the outline with gray
            // when unchecked.
            drawRadio(graphics, RadioColor, OutlineColor);
            base.OnPaint(pe);
        }
        
        #region [ Events ]
        /// <summary>
        /// Raised only by a click, never by assigning Checked in code.
        /// </summary>
        [Category("Bunifu Events")]
        [Description("Occurs when BrataLio is checked or unchecked")]
        public event EventHandler CheckedChanged;
        #endregion

        #region [ Properties ]
        [Category("Bunifu Properties")]
        [Description("Indicates if the BrataLio is checked or not ")]
        public bool Checked
        {
            get
            {
                return _checked;
            }
            set
            { 
                if (value)
                {
                    // Siblings are cleared before _checked is assigned because Reset also clears
                    // this control; the reverse order would leave it unchecked.
                    Reset();
                }   
                _checked = value;
                // Refresh repaints at once, so a sibling cleared by Reset updates without waiting
                // for invalidation.
                Refresh();                
            }
        }

        [Category("Bunifu Properties")]
        [Description("Sets the color of BrataLio")]
        public Color RadioColor
        {
            get
            {
                return _color;
            }
            set
            {
                _color = value;
                Refresh();
            }
        }

        [Category("Bunifu Properties")]
        [Description("Sets the color of BrataLio")]
        public Color OutlineColor
        {
            get
            {
                return _outlinecolor;
            }
            set
            {
                _outlinecolor = value;
                Refresh();
            }
        }

        private string _text;
        /// <summary>
        /// Kept hidden from the designer and stored only; drawRadio never draws it, and setting it
        /// triggers no repaint.
        /// </summary>
        [Browsable(false)]
        public override string Text
        {
            get
            {
                return _text;
            }
            set
            {
                _text = value;
            }
        }
        #endregion

        /// <summary>
        /// Unchecked draws a gray ring with a transparent fill, so only the ring shows; checked
        /// draws the ring in the outline color and fills the centre with RadioColor.
        /// </summary>
        private void drawRadio(Graphics graphics, Color color, Color outline)
        {
            // Forces the control square on every paint, so a designer height change is overwritten
            // by the width.
            this.Height = this.Width;
            Pen pen = new Pen(outline, 2);
            pen.DashCap = DashCap.Round;
            SolidBrush brush = new SolidBrush(color);
            if (!Checked)
            {
                try
                {
                    pen.Color = Color.Gray;
                    brush.Color = Color.Transparent;
                }
                catch (Exception)
                {

                }
            }
            else
            {
                pen.Color = _outlinecolor;
            }
            // With a width of 25, the outline rectangle is 0,0,22,22 and the fill rectangle is
            // 4,4,14,14, leaving a gap inside the 2-pixel ring.
            Rectangle outlineRect = new Rectangle(0, 0, this.Width - 3, this.Height - 3);
            Rectangle fillRect = new Rectangle(outlineRect.Location.X + 4, outlineRect.Location.Y + 4, outlineRect.Width - 8, outlineRect.Height - 8);
            graphics.DrawEllipse(pen, 0, 0, outlineRect.Width, outlineRect.Height);
            graphics.FillEllipse(brush, fillRect);
            pen.Dispose();
            brush.Dispose();
        }

        /// <summary>
        /// Assigning true to the clicked control runs Reset, which clears all siblings and itself
        /// before true is stored. Assigning false never calls Reset, so there is no recursion.
        /// </summary>
        private void checkControl(object sender)
        {
            try
            {
                foreach (object objControl in this.Parent.Controls)
                {
                    // Exact type match, so subclasses of BrataLio are neither checked nor cleared.
                    if (objControl.GetType() == typeof(BrataLio))
                    {
                        BrataLio objRadioButton = objControl as BrataLio;
                        if (sender == objRadioButton)
                        {
                            objRadioButton.Checked = true;
                        }
                        else
                        {
                            objRadioButton.Checked = false;
                        }
                    }
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Also clears this control, which is why the Checked setter assigns its value only after
        /// this call.
        /// </summary>
        private void Reset()
        {
            try
            {
                foreach (Control control in ParentControl.Controls)
                {
                    if (control.GetType() == typeof(BrataLio))
                    { 
                        ((BrataLio)control).Checked = false;
                    }
                }
            }
            catch (Exception)
            {

            }
        }

        private void BrataLio_Click(object sender, EventArgs e)
        {
            checkControl(sender);

            if (CheckedChanged != null)
            {

                // Raised with this as sender and null event data, after checkControl has settled
                // every sibling's state.
                CheckedChanged(this, null);

            }
        }

        private void BrataLio_ParentChanged(object sender, EventArgs e)
        {
            // A control added to a container already checked clears its siblings; one added
            // unchecked leaves them as they are.
            ParentControl = this.Parent;
            if (Checked)
                checkControl(sender);
        }

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Disposes only the components container, and only when disposing is true.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();

            Auth.InitializeComponent("Bunifu UI WinForms");

            this.Size = new System.Drawing.Size(25, 25);
            this.Click += new EventHandler(this.BrataLio_Click);
            this.ParentChanged += new EventHandler(this.BrataLio_ParentChanged);

            this.ResumeLayout(false);
        }
    }
}
