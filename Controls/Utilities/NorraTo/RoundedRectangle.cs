/*
 * Builds a closed outline of a rectangle with rounded corners, optionally with a curved bottom
 * edge, and fills or strokes it on a Graphics. Both drawing methods build the outline with a
 * straight bottom edge, switch on anti-aliasing, paint, restore the caller's smoothing mode, and
 * return the path, which the caller is left to dispose.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Utilities.NorraTo
{
    public class RoundedRectangle
    {
        public static GraphicsPath DrawRoundedRectanglePath
            (Rectangle rect, int radius) => DrawRoundedRectanglePath(rect, radius, false);

        /// <summary>
        /// Traces the outline clockwise from the top-left corner. Each corner is a 90-degree arc
        /// inside a square twice the radius wide, and straight edges join the arcs. A radius of
        /// zero skips the arcs, leaving four plain edges.
        /// </summary>
        public static GraphicsPath DrawRoundedRectanglePath
            (Rectangle rect, int radius, bool dropStyle)
        {
            int l = rect.X, t = rect.Y, w = rect.Width, h = rect.Height;
            int r = l + w, b = t + h;

            GraphicsPath path = new GraphicsPath();
            // These are the points where the straight edges meet the arcs.
            int right = r - radius;
            int left = l + radius;
            int double_radius = 2 * radius;
            int bottom_up = b - radius;
            int top_down = t + radius;
            int right_arc = r - double_radius;
            // For rect (10,20,100,50) and radius 8, double_radius is 16, so right_arc is 94 and
            // bottom_arc is 54.
            int bottom_arc = t + h - double_radius;
            bool radiusIsNotZero = (double_radius > 0);

            path.StartFigure();

            // Top left arc
            if (radiusIsNotZero)
            {
                path.AddArc(
                    l,
                    t,
                    double_radius,
                    double_radius,
                    180f,
                    90f
                );
            }

            // Top line
            path.AddLine(left, t, right, t);

            // Top right arc
            if (radiusIsNotZero)
            {
                path.AddArc(
                    right_arc,
                    t,
                    double_radius,
                    double_radius,
                    270f,
                    90f
                );
            }

            // Right line
            path.AddLine(r, top_down, r, bottom_up);

            // Bottom right arc
            if (radiusIsNotZero)
            {
                path.AddArc(
                    right_arc,
                    bottom_arc,
                    double_radius,
                    double_radius,
                    0f,
                    90f
                );
            }

            int centerX = (l + w / 2);
            // With both Bezier control points here, h/20 above the bottom, the curve dips by three
            // quarters of that at its middle. For h=50 the offset is 2 after integer division, so
            // the curve dips 1.5 pixels.
            int bezierControlY = (b - h / 20);

            Point bezierStart = new Point(right, b);
            Point bezierControl = new Point(centerX, bezierControlY);
            Point bezierEnd = new Point(left, b);

            // Both branches run from right to left, so the bottom-left arc continues the figure
            // without a jump.
            if (dropStyle)
                // Bottom line drop style
                path.AddBezier(bezierStart, bezierControl,
                           bezierControl, bezierEnd);
            else
                // Bottom line
                path.AddLine(right, b, left, b);

            // Bottom left arc
            if (radiusIsNotZero)
            {
                path.AddArc(
                    l,
                    bottom_arc,
                    double_radius,
                    double_radius,
                    90f,
                    90f
                );
            }

            // Left line
            path.AddLine(l, bottom_up, l, top_down);

            // Closing the figure joins the end of the left edge back to the start of the top-left
            // arc.
            path.CloseFigure();
            return path;
        }

        public static GraphicsPath DrawFilledRoundedRectangle(Graphics graphics, Brush rectBrush, Rectangle rect, int radius)
        {
            // The caller's mode is saved so this call leaves the Graphics settings unchanged.
            SmoothingMode prvSmt = graphics.SmoothingMode;
            graphics.SmoothingMode = SmoothingMode.AntiAlias;
            GraphicsPath path = DrawRoundedRectanglePath(rect, radius);
            graphics.FillPath(rectBrush, path);
            graphics.SmoothingMode = prvSmt;
            return path;
        }

        public static GraphicsPath DrawRoundedRectangle(Graphics graphics, Pen pen, Rectangle rect, int radius)
        {
            SmoothingMode prvSmt = graphics.SmoothingMode;
            graphics.SmoothingMode = SmoothingMode.AntiAlias;
            GraphicsPath path = DrawRoundedRectanglePath(rect, radius);
            graphics.DrawPath(pen, path);
            graphics.SmoothingMode = prvSmt;
            return path;
        }
    }
}
