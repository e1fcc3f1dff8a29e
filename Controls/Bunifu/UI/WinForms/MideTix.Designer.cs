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
    public partial class MideTix
    {

        private IContainer components = null;

        #region " Windows Form Designer generated code "

        private void InitializeComponent()
        {
            ((ISupportInitialize)this).BeginInit();
            this.SuspendLayout();
            //
            //MideTix
            //
            this.Anchor = AnchorStyles.None;
            this.Image = global::Bunifu.UI.WinForms.Properties.Resources.avatar;
            this.SizeMode = PictureBoxSizeMode.Zoom;
            ((ISupportInitialize)this).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
