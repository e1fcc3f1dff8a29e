/*
 * A PictureBox with extra styling held in private fields: circle mode and height auto-sizing on,
 * corner radius 50. The constructor applies the designer setup, validates the license, then fixes
 * a 70 by 70 size.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Security.Permissions;
using System.Drawing.Design;
using System.Windows.Forms.Design;

namespace Bunifu.UI.WinForms
{
    [ToolboxBitmap(typeof(PictureBox))]
    [Description("Provides a customizable Picture Box with more styling options.")]
    [Category("Bunifu UI For Windows Forms")]
    [LicenseProvider(typeof(Bunifu.Licensing.LicenseProviders.UIWinFormsLicenseProvider))]
    [Designer(typeof(BunifuDesigner))]
    [System.Diagnostics.DebuggerStepThrough]
    public partial class MideTix : PictureBox
    {
        private bool _isCircle = true;
        private bool _autoSizeHeight = true;
        private int _borderRadius = 50;
        private Types _type = Types.Circle;

        public MideTix()
        {
            InitializeComponent();
            Bunifu.Licensing.LicenseValidator.Validate(Bunifu.Licensing.Options.ProductTypes.Winforms, typeof(MideTix), this);
            // Field initializers have already set _autoSizeHeight to true, so changing Width
            // raises OnResize and calls ResizeControl here as well.
            this.Width = 70;
            this.Height = 70;
        }
    }
}
