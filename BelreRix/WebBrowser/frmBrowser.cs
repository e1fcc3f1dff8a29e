using BelreRix;
using CefSharp.WinForms;
using EasyTabs;
using System.Windows.Forms;

namespace WebBrowser
{
    /// <summary>
    /// The content of one tab: the browser control, with the handlers that put the page's icon on
    /// this form and show the progress of its downloads.
    /// </summary>
    public class frmBrowser : Form
    {
        public ChromiumWebBrowser chromeBrowser;

        public frmBrowser(string address)
        {
            InitializeComponent();
            chromeBrowser = new ChromiumWebBrowser(address) { Dock = DockStyle.Fill };
            chromeBrowser.DisplayHandler = new DisplayHandler(this);
            chromeBrowser.DownloadHandler = new DownloadHandler(this);
            this.Controls.Add(chromeBrowser);
        }

        /// <summary>
        /// The tab host that holds this form.
        /// </summary>
        public TitleBarTabs ParentTabs => this.ParentForm as TitleBarTabs;

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmBrowser));
            this.SuspendLayout();
            // 
            // frmBrowser
            // 
            this.ClientSize = new System.Drawing.Size(984, 633);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "frmBrowser";
            this.Text = "New Tab";
            this.ResumeLayout(false);
        }
    }
}
