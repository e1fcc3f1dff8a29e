// Plain stand-in for the CefSharp browser control: the engine is not rebuilt. It fetches the
// address over HTTP off the UI thread and shows the page's text without rendering it, hands the
// page's icon links to the display handler, and saves an attachment, or a response that is not
// HTML, through the download handler. Like the engine, it calls the handlers on its own thread.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Mime;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;

namespace CefSharp.WinForms
{
    public class ChromiumWebBrowser : Control, IWebBrowser
    {
        private readonly TextBox _page = new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, Dock = DockStyle.Fill };

        public IDisplayHandler DisplayHandler { get; set; }
        public IDownloadHandler DownloadHandler { get; set; }
        public string Address { get; private set; }

        /// <summary>
        /// The address is loaded once the control's window exists.
        /// </summary>
        public ChromiumWebBrowser(string address)
        {
            Address = address;
            Controls.Add(_page);
        }

        /// <summary>
        /// The load starts from the message loop, once the windows around this control are made:
        /// a handler that is called while its form is still being made would find Mono's
        /// InvokeRequired false on any thread.
        /// </summary>
        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            BeginInvoke(new Action(() => Load(Address)));
        }

        public void Load(string address)
        {
            Address = address;
            _page.Text = "";
            if (address != "about:blank")
                new Thread(() => Fetch(address)) { IsBackground = true }.Start();
        }

        private void Fetch(string address)
        {
            try
            {
                WebResponse response = WebRequest.Create(address).GetResponse();
                string disposition = response.Headers["Content-Disposition"];
                if ((disposition != null && disposition.StartsWith("attachment", StringComparison.OrdinalIgnoreCase)) || !response.ContentType.StartsWith("text/html", StringComparison.OrdinalIgnoreCase))
                    Download(response, Path.GetFileName((disposition == null ? null : new ContentDisposition(disposition).FileName) ?? response.ResponseUri.LocalPath));
                else
                    ShowPage(response);
            }
            catch (Exception ex)
            {
                OnUiThread(() => _page.Text = "Cannot load " + address + ": " + ex.Message);
            }
        }

        private void ShowPage(WebResponse response)
        {
            string html;
            using (var reader = new StreamReader(response.GetResponseStream()))
                html = reader.ReadToEnd();
            // The icons the page declares, made absolute; like the engine, a page that declares
            // none is given the site's default /favicon.ico.
            List<string> icons = Regex.Matches(html, @"<link\b[^>]*>", RegexOptions.IgnoreCase).Cast<Match>()
                .Where(link => Regex.IsMatch(link.Value, @"\brel\s*=\s*[""']?(shortcut\s+)?icon[""'\s>]", RegexOptions.IgnoreCase))
                .Select(link => Regex.Match(link.Value, @"\bhref\s*=\s*[""']?([^""'\s>]+)", RegexOptions.IgnoreCase))
                .Where(href => href.Success)
                .Select(href => new Uri(response.ResponseUri, WebUtility.HtmlDecode(href.Groups[1].Value)).AbsoluteUri)
                .ToList();
            if (icons.Count == 0)
                icons.Add(new Uri(response.ResponseUri, "/favicon.ico").AbsoluteUri);
            OnUiThread(() => _page.Text = html);
            DisplayHandler?.OnFaviconUrlChange(this, null, icons);
        }

        /// <summary>
        /// Runs on the loading thread: the handler decides the path, then the body arrives in
        /// chunks, each reported, until it ends or the handler cancels it through the callback.
        /// </summary>
        private void Download(WebResponse response, string suggestedFileName)
        {
            var item = new DownloadItem { SuggestedFileName = suggestedFileName, TotalBytes = Math.Max(0, response.ContentLength) };
            var callback = new BeforeDownloadCallback();
            var control = new DownloadItemCallback();
            DownloadHandler?.OnBeforeDownload(this, null, item.Copy(), callback);
            using (response)
            {
                if (callback.Path == null)
                    return;
                item.FullPath = callback.Path;
                Directory.CreateDirectory(Path.GetDirectoryName(item.FullPath));
                using (Stream source = response.GetResponseStream())
                using (FileStream target = File.Create(item.FullPath))
                {
                    byte[] buffer = new byte[65536];
                    int read;
                    while (!control.IsCancelled && (read = source.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        target.Write(buffer, 0, read);
                        item.ReceivedBytes += read;
                        item.PercentComplete = item.TotalBytes > 0 ? (int)(item.ReceivedBytes * 100 / item.TotalBytes) : -1;
                        DownloadHandler.OnDownloadUpdated(this, null, item.Copy(), control);
                    }
                }
            }
            if (control.IsCancelled)
            {
                File.Delete(item.FullPath);
                return;
            }
            item.IsComplete = true;
            DownloadHandler.OnDownloadUpdated(this, null, item.Copy(), control);
        }

        private void OnUiThread(Action action)
        {
            try
            {
                BeginInvoke(action);
            }
            catch (InvalidOperationException)
            {
                // The control was closed while the page loaded.
            }
        }

        private class DownloadItemCallback : IDownloadItemCallback
        {
            public volatile bool IsCancelled;

            public void Cancel() => IsCancelled = true;
        }

        private class BeforeDownloadCallback : IBeforeDownloadCallback
        {
            public string Path;
            public bool IsDisposed { get; private set; }

            /// <summary>
            /// Shows no dialog: a path that is not rooted goes under the user's Downloads folder.
            /// </summary>
            public void Continue(string downloadPath, bool showDialog)
            {
                Path = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "Downloads", downloadPath);
            }

            public void Dispose()
            {
                IsDisposed = true;
            }
        }
    }
}
