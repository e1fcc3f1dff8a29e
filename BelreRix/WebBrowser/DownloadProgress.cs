/*
 * A fixed dialog holding a file-name label, a progress bar and a percentage label. They are public
 * fields, so any code holding the form sets their values directly.
 */
using System.Drawing;
using System.Windows.Forms;

namespace WebBrowser
{
    /// <summary>
    /// Shows the file name, the progress bar and the percent and megabytes of a download.
    /// </summary>
    public class DownloadProgress : Form
    {
        public ProgressBar ProgressBar1;
        public Label ProgressPercentage;
        public Label ProgressFileName;

        public DownloadProgress()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.ProgressFileName = new Label();
            this.ProgressBar1 = new ProgressBar();
            this.ProgressPercentage = new Label();
            this.SuspendLayout();
            // 
            // ProgressFileName
            // 
            this.ProgressFileName.Location = new Point(12, 9);
            this.ProgressFileName.Name = "ProgressFileName";
            this.ProgressFileName.Size = new Size(360, 20);
            // 
            // ProgressBar1
            // 
            this.ProgressBar1.Location = new Point(12, 32);
            this.ProgressBar1.Name = "ProgressBar1";
            this.ProgressBar1.Size = new Size(360, 23);
            // 
            // ProgressPercentage
            // 
            this.ProgressPercentage.Location = new Point(12, 62);
            this.ProgressPercentage.Name = "ProgressPercentage";
            this.ProgressPercentage.Size = new Size(360, 20);
            // 
            // DownloadProgress
            // 
            this.ClientSize = new Size(384, 91);
            this.Controls.Add(this.ProgressFileName);
            this.Controls.Add(this.ProgressBar1);
            this.Controls.Add(this.ProgressPercentage);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DownloadProgress";
            this.Text = "Download";
            this.ResumeLayout(false);
        }
    }
}
