using CefSharp;
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using WebBrowser;


namespace BelreRix
{
    /// <summary>
    /// Shows one progress form at a time, a new one once the last was closed, and closes it a
    /// few seconds after the download ends.
    /// </summary>
    public class DownloadHandler : CefSharp.IDownloadHandler
    {
        public event EventHandler<DownloadItem> OnBeforeDownloadFired;
        public event EventHandler<DownloadItem> OnDownloadUpdatedFired;
        public DownloadProgress downloadProgress = new DownloadProgress();
        public frmBrowser frmref;
        public DownloadItem downloadItem;
        public IDownloadItemCallback downloadItemCallback;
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
                if (this.downloadProgress.IsDisposed)
                    this.downloadProgress = new DownloadProgress();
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
            // Closing the progress window cancels the download through the engine's callback; the
            // stored item is only a copy of its state, marked as cancelled.
            this.downloadItem.IsCancelled = true;
            this.downloadItemCallback?.Cancel();
        }

        public void OnDownloadUpdated(IWebBrowser chromiumWebBrowser, IBrowser browser, DownloadItem downloadItem, IDownloadItemCallback callback)
        {
            this.OnDownloadUpdatedFired?.Invoke(this, downloadItem);
            this.downloadItemCallback = callback;
            if (downloadItem.IsComplete)
            {
                // The close is tried once, five seconds after completion.
                this.fivesecondtimer = new System.Threading.Timer(CloseDownloadProgress, null, 5000, Timeout.Infinite);
            }
            this.frmref.Invoke(new Action(() => {
            // The engine reports -1 while the size is unknown; the bar then stays empty.
            this.downloadProgress.ProgressBar1.Value = Math.Max(0, downloadItem.PercentComplete);
            // 1048576 bytes is one MiB; integer division shows 3,500,000 bytes as 3MB.
            this.downloadProgress.ProgressPercentage.Text = downloadItem.PercentComplete.ToString() + "%  " + (downloadItem.ReceivedBytes / 1048576) + "MB" + " / " + (downloadItem.TotalBytes / 1048576) + "MB";
            this.downloadProgress.ProgressFileName.Text = Path.GetFileName(downloadItem.FullPath);
            this.downloadProgress.Update(); }));
        }

        private void CloseDownloadProgress(object state)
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
