using CefSharp;
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using WebBrowser;


namespace BelreRix
{
    /// <summary>
    /// Shows one progress form per handler and closes it a few seconds after the download ends.
    /// </summary>
    public class DownloadHandler : CefSharp.IDownloadHandler
    {
        public event EventHandler<DownloadItem> OnBeforeDownloadFired;
        public event EventHandler<DownloadItem> OnDownloadUpdatedFired;
        public DownloadProgress downloadProgress = new DownloadProgress();
        public frmBrowser frmref;
        public DownloadItem downloadItem;
        public System.Threading.Timer fivesecondtimer;

        public DownloadHandler(frmBrowser frm)
        {
            this.frmref = frm;
        }

        public void OnBeforeDownload(IWebBrowser chromiumWebBrowser, IBrowser browser, DownloadItem downloadItem, IBeforeDownloadCallback callback)
        {
            // Subscribers are told before the item is stored or any form is shown.
            this.OnBeforeDownloadFired?.Invoke(this, downloadItem);
            this.downloadItem = downloadItem;
            try
            {
                this.frmref.Invoke(new Action(() => {
                this.downloadProgress.Show();
                // Runs on the UI thread because download callbacks arrive on another thread; the
                // wait ends quietly if the browser form is already disposed.
                this.downloadProgress.FormClosing += DownloadProgress_FormClosing; }));
            }
            catch(ObjectDisposedException)
            {

            }

            if (!callback.IsDisposed)
            {
                using (callback)
                {

                    // The using block disposes the callback once Continue has handed over the
                    // suggested name and asked for a save dialog.
                    callback.Continue(downloadItem.SuggestedFileName, showDialog: true);

                }
            }
        }

        private void DownloadProgress_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closing the progress window marks the last stored item as cancelled.
            this.downloadItem.IsCancelled = true;
        }

        public void OnDownloadUpdated(IWebBrowser chromiumWebBrowser, IBrowser browser, DownloadItem downloadItem, IDownloadItemCallback callback)
        {
            this.OnDownloadUpdatedFired?.Invoke(this, downloadItem);
            if (downloadItem.IsComplete)
            {
                // Due time and period are both 5000 ms, so the close is first tried five seconds
                // after completion and then again every five seconds.
                this.fivesecondtimer = new System.Threading.Timer(tcallback, null, 5000, 5000);
            }
            this.frmref.Invoke(new Action(() => {
            this.downloadProgress.ProgressBar1.Value = downloadItem.PercentComplete;
            // 1048576 bytes is one MiB; integer division shows 3,500,000 bytes as 3MB.
            this.downloadProgress.ProgressPrecentage.Text = downloadItem.PercentComplete.ToString() + "%  " + (downloadItem.ReceivedBytes / 1048576) + "MB" + " / " + (downloadItem.TotalBytes / 1048576) + "MB";
            this.downloadProgress.ProgressFileName.Text = Path.GetFileName(downloadItem.FullPath);
            this.downloadProgress.Update(); }));
        }

        private void tcallback(object state)
        {
            try
            {
                // The exception is ignored so that a close fired after the browser form is gone
                // does not bring the program down.
                this.frmref.Invoke(new Action(() => { this.downloadProgress.Close(); }));
            }
            catch(InvalidOperationException)
            {

            }
        }
    }
}
