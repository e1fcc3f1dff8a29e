/*
 * Releases the component container only on an explicit Dispose, not during finalization, and then
 * lets the base control release its own resources.
 */
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Bunifu.UI.WinForms
{
    public partial class MideTix
    {
        #region "Dispose"

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #endregion
    }
}
