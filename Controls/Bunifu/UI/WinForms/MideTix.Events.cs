/*
 * Hooks painting and resizing so that the control's own drawing and auto-sizing run before the
 * base PictureBox handling.
 */
using System;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Bunifu.UI.WinForms
{
    public partial class MideTix
    {
        #region "Events"

        protected override void OnPaint(PaintEventArgs pe)
        {
            // Runs before base.OnPaint, so the base painting and any Paint handlers come after it.
            DrawPictureBox(pe);
            base.OnPaint(pe);
        }

        protected override void OnResize(EventArgs e)
        {
            if (_autoSizeHeight)
            {
                ResizeControl();
            }

            base.OnResize(e);
        }

        #endregion
    }
}
