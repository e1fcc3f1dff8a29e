/*
 * Clips the control to a path with rounded corners and keeps its proportions in line with its
 * shape type. DrawPictureBox builds the path from BorderRadius, sets it as the Region and traces
 * the edge in the parent's back color. ResizeControl resets the radius and height from Type. All
 * three methods swallow every exception, and RoundedRect then returns an empty path.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Bunifu.UI.WinForms
{
    public partial class MideTix
    {
        #region "Drawing"

        private void DrawPictureBox(PaintEventArgs pe)
        {
            try
            {
                using (var path = RoundedRect(this.ClientRectangle, BorderRadius))
                {
                    pe.Graphics.SmoothingMode = SmoothingMode.AntiAlias;

                    // Apply control region.
                    this.Region = new Region(path);

                    // Redraw a smooth border color to eliminate default border.
                    using (Pen shadow = new Pen(this.Parent.BackColor, 0))
                    {
                        // A zero-width pen draws one pixel wide, which covers the clipped edge in
                        // the parent's color.
                        pe.Graphics.DrawPath(shadow, path);
                    }
                }
            }
            catch (Exception)
            {
                // Ignore this.
            }
        }

        #endregion

        #region "Methods"

        private static GraphicsPath RoundedRect(Rectangle bounds, int radius)
        {
            try
            {
                int diameter = radius * 2;
                // One less than the diameter keeps the far arcs inside the bounds. For radius 10,
                // each corner box is 19 by 19.
                Size size = new Size(diameter - 1, diameter - 1);
                Rectangle arc = new Rectangle(bounds.Location, size);
                GraphicsPath path = new GraphicsPath();

                // A zero radius would give arc boxes of size -1, so a plain rectangle is used
                // instead.
                if (radius == 0)
                {
                    path.AddRectangle(bounds);
                    return path;
                }

                // Top left arc  
                path.AddArc(arc, 180, 90);

                // Top right arc  
                arc.X = bounds.Right - diameter;
                path.AddArc(arc, 270, 90);

                // Bottom right arc  
                arc.Y = bounds.Bottom - diameter;
                path.AddArc(arc, 0, 90);

                // Bottom left arc 
                arc.X = bounds.Left;
                path.AddArc(arc, 90, 90);

                path.CloseFigure();

                return path;
            }
            catch (Exception)
            {
                // Ignore this.
                return new GraphicsPath();
            }
        }

        private void ResizeControl()
        {
            try
            {
                // The radius comes from the height before the height is set to the width. A 100 by
                // 60 control gets radius 30 and becomes 100 by 100.
                if (_type == Types.Circle)
                {
                    _borderRadius = Height / 2;
                    Height = Width;
                }

                if (_type == Types.Square)
                {
                    _borderRadius = 0;
                    Height = Width;
                }

                if (_type == Types.Custom && _isCircle)
                {
                    _isCircle = false;
                    _borderRadius = 0;
                }
            }
            catch (Exception)
            {
                // Ignore this.
            }
        }

        public enum Types
        {
            Circle,
            Square,
            Custom
        }

        #endregion
    }
}
