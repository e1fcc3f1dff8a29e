/*
 * Tests the browser end to end. Each test serves pages from a throwaway HTTP listener on the
 * loopback address and opens one tab holding a browser form. It then checks what the user would
 * see (tab icons and download progress windows) and the files that land in the Downloads folder.
 * Routes can be swapped mid-test, which is how the icon fallback and the second download are set
 * up. Each test disposes its tabs and server before returning.
 */
using System;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using BelreRix;
using CefSharp;
using EasyTabs;
using WebBrowser;
using Xunit;

namespace Tests
{
    public class BrowserTests
    {
        /// <summary>
        /// Serves the given paths on 127.0.0.1; any other path is a 404.
        /// </summary>
        private sealed class PageServer : IDisposable
        {
            private readonly HttpListener _listener = new HttpListener();
            /// <summary>
            /// Concurrent because tests add and remove routes while the worker threads look them
            /// up.
            /// </summary>
            public readonly ConcurrentDictionary<string, Action<HttpListenerResponse>> Routes = new ConcurrentDictionary<string, Action<HttpListenerResponse>>();
            public readonly string Root;

            public PageServer()
            {
                // Binding to port 0 makes the system pick a free port; the probe is then stopped
                // and that port number reused in the HTTP listener's prefix.
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                Root = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
                probe.Stop();
                _listener.Prefixes.Add(Root);
                _listener.Start();
                // The accept loop ends when GetContext throws, which happens once Dispose closes
                // the listener; as a background thread it never keeps the test process alive.
                new Thread(() =>
                {
                    while (true)
                    {
                        HttpListenerContext context;
                        try { context = _listener.GetContext(); }
                        catch (Exception) { return; }
                        // Each request runs on the thread pool, so a slow route, such as the one
                        // that sleeps between chunks, does not hold up other requests.
                        ThreadPool.QueueUserWorkItem(_ =>
                        {
                            try
                            {
                                // Routes are keyed by the URL's path alone, so query strings are
                                // ignored; an unknown path gets a 404 with no body.
                                if (Routes.TryGetValue(context.Request.Url.AbsolutePath, out var route))
                                    route(context.Response);
                                else
                                    context.Response.StatusCode = 404;
                                context.Response.Close();
                            }
                            catch (Exception) { /* the browser went away */ }
                        });
                    }
                }) { IsBackground = true }.Start();
            }

            /// <summary>
            /// Registers, or replaces, the route for a path. A non-null attachment adds a
            /// Content-Disposition header naming that file, which makes the browser save the body
            /// instead of showing it. The declared length tells the browser the total size before
            /// any data arrives.
            /// </summary>
            public void Serve(string path, string type, byte[] body, string attachment = null) => Routes[path] = response =>
            {
                if (attachment != null)
                    response.AddHeader("Content-Disposition", "attachment; filename=\"" + attachment + "\"");
                response.ContentType = type;
                response.ContentLength64 = body.Length;
                response.OutputStream.Write(body, 0, body.Length);
            };

            public void Page(string path, string html) => Serve(path, "text/html", Encoding.UTF8.GetBytes(html));

            public void Dispose() => _listener.Close();
        }

        /// <summary>
        /// One tab holding a browser form, as the program's start opens it.
        /// </summary>
        private static TitleBarTabs Open(string address, out frmBrowser browser)
        {
            var tabs = new TitleBarTabs();
            browser = new frmBrowser(address);
            tabs.Tabs.Add(new TitleBarTab { Content = browser });
            tabs.Show();
            return tabs;
        }

        /// <summary>
        /// Compares icons by the single pixel at (8, 8) of the icon's bitmap, so test icons only
        /// need to differ in colour there.
        /// </summary>
        private static Color Centre(Icon icon) => icon.ToBitmap().GetPixel(8, 8);

        /// <summary>
        /// The tests expect downloads in the Downloads folder under the user profile.
        /// </summary>
        private static string Downloaded(string name) =>
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "Downloads", name);

        [Fact]
        public void APageIcoIconGoesOnItsTab()
        {
            using (var server = new PageServer())
            {
                server.Serve("/red.ico", "image/x-icon", File.ReadAllBytes("Data/red.ico"));
                server.Page("/", "<html><head><link rel=\"icon\" href=\"red.ico\"></head><body>Red</body></html>");
                Ui.Run(() =>
                {
                    using (TitleBarTabs tabs = Open(server.Root, out frmBrowser browser))
                    {
                        // GetPixel returns an unnamed colour, which equals Color.FromArgb(255, 0,
                        // 0); Color.Red would not match, because Color equality also compares the
                        // known-colour name.
                        Ui.WaitFor(() => Centre(browser.Icon) == Color.FromArgb(255, 0, 0));
                        // The strip draws the tab's icon 6 pixels in from its top left corner.
                        Point onScreen = tabs.PointToScreen(new Point(14, 14));
                        // Reads the real screen, so the tab must be visible and uncovered; ToArgb
                        // is compared because the captured pixel is unnamed while Color.Red is a
                        // named colour.
                        var shot = new Bitmap(1, 1);
                        Ui.WaitFor(() =>
                        {
                            using (Graphics g = Graphics.FromImage(shot))
                                g.CopyFromScreen(onScreen, Point.Empty, shot.Size);
                            return shot.GetPixel(0, 0).ToArgb() == Color.Red.ToArgb();
                        }, 5);
                    }
                });
            }
        }

        [Fact]
        public void AnIconThatIsNoIconFallsBackToFaviconThenToTheFormsOwnIcon()
        {
            using (var server = new PageServer())
            {
                // The declared icon is text, not an image, so the form has to give it up and fall
                // back to /favicon.ico, which is blue.
                server.Serve("/logo.png", "image/png", Encoding.ASCII.GetBytes("not an icon"));
                server.Serve("/favicon.ico", "image/x-icon", File.ReadAllBytes("Data/blue.ico"));
                server.Page("/", "<html><head><link rel='shortcut icon' href='/logo.png'></head></html>");
                server.Page("/plain", "<html><body>No icon here</body></html>");
                Ui.Run(() =>
                {
                    using (Open(server.Root, out frmBrowser browser))
                    {
                        Ui.WaitFor(() => Centre(browser.Icon) == Color.FromArgb(0, 0, 255));
                        // With favicon.ico removed, the plain page has neither a declared icon nor
                        // a favicon, so the only acceptable result is the form's own icon.
                        server.Routes.TryRemove("/favicon.ico", out _);
                        browser.chromeBrowser.Load(server.Root + "plain");
                        // "$this.Icon" is the resource key the Windows Forms designer uses for a
                        // form's Icon property.
                        var own = (Icon)new ComponentResourceManager(typeof(frmBrowser)).GetObject("$this.Icon");
                        Ui.WaitFor(() => Centre(browser.Icon) == Centre(own));
                    }
                });
            }
        }

        [Fact]
        public void EachDownloadShowsItsProgressArrivesWholeAndItsWindowClosesFiveSecondsAfter()
        {
            // A fixed seed makes the 3,500,000-byte body the same on every run. File names carry a
            // fresh GUID so no earlier file in Downloads can collide with them, and the finally
            // block removes both.
            byte[] body = new byte[3500000];
            new Random(7).NextBytes(body);
            string name = "report-" + Guid.NewGuid().ToString("N") + ".bin", second = "more-" + name;
            try
            {
                using (var server = new PageServer())
                {
                    server.Serve("/get", "application/octet-stream", body, name);
                    Ui.Run(() =>
                    {
                        using (Open(server.Root + "get", out frmBrowser browser))
                        {
                            var handler = (DownloadHandler)browser.chromeBrowser.DownloadHandler;
                            DateTime? completed = null;
                            // Records when the handler reports the item complete, so the window's
                            // later close can be timed against that moment.
                            handler.OnDownloadUpdatedFired += (sender, item) => { if (item.IsComplete) completed = DateTime.UtcNow; };
                            Ui.WaitFor(() => completed != null);
                            DownloadProgress window = handler.downloadProgress;
                            Assert.True(window.Visible);
                            Assert.Equal(100, window.ProgressBar1.Value);
                            // 3,500,000 bytes is about 3.34 MiB, so the expected text shows sizes
                            // in whole megabytes.
                            Assert.Equal("100%  3MB / 3MB", window.ProgressPercentage.Text);
                            Assert.Equal(name, window.ProgressFileName.Text);
                            Assert.Equal(body, File.ReadAllBytes(Downloaded(name)));
                            Ui.WaitFor(() => window.IsDisposed, 10);
                            // The window should close five seconds after completion; the 4.5 to 7
                            // second range allows for timing slack.
                            Assert.InRange((DateTime.UtcNow - completed.Value).TotalSeconds, 4.5, 7);

                            // A second download in the same tab, sent without a length, gets a
                            // window of its own.
                            server.Routes["/more"] = response =>
                            {
                                response.AddHeader("Content-Disposition", "attachment; filename=\"" + second + "\"");
                                response.ContentType = "application/octet-stream";
                                response.SendChunked = true;
                                response.OutputStream.Write(body, 0, body.Length);
                            };
                            // Reset so the first download's completion cannot satisfy the next
                            // wait.
                            completed = null;
                            browser.chromeBrowser.Load(server.Root + "more");
                            Ui.WaitFor(() => completed != null);
                            // The first window is disposed by now, so a visible window here is a
                            // second instance.
                            Assert.True(handler.downloadProgress.Visible);
                            Assert.Equal(body, File.ReadAllBytes(Downloaded(second)));
                        }
                    });
                }
            }
            finally
            {
                // Runs even when an assertion fails, so a failed run leaves nothing behind in
                // Downloads; deleting a file that never arrived is not an error.
                File.Delete(Downloaded(name));
                File.Delete(Downloaded(second));
            }
        }

        [Fact]
        public void ClosingTheProgressWindowCancelsTheDownload()
        {
            // 64 chunks of 64 KiB, 4,194,304 bytes in all, with 100 ms after each, so sending
            // takes at least 6.4 seconds and the download is still running when the window is
            // closed.
            const int chunk = 65536, chunks = 64;
            using (var server = new PageServer())
            {
                server.Routes["/slow"] = response =>
                {
                    response.AddHeader("Content-Disposition", "attachment; filename=\"slow-" + Guid.NewGuid().ToString("N") + ".bin\"");
                    response.ContentType = "application/octet-stream";
                    // The full length is announced up front, so ReceivedBytes can be compared
                    // against the total after cancelling.
                    response.ContentLength64 = chunk * chunks;
                    for (int i = 0; i < chunks; i++)
                    {
                        response.OutputStream.Write(new byte[chunk], 0, chunk);
                        response.OutputStream.Flush();
                        Thread.Sleep(100);
                    }
                };
                Ui.Run(() =>
                {
                    using (Open(server.Root + "slow", out frmBrowser browser))
                    {
                        var handler = (DownloadHandler)browser.chromeBrowser.DownloadHandler;
                        int updates = 0;
                        // Interlocked because the update event may be raised on a thread other
                        // than the one reading the count.
                        handler.OnDownloadUpdatedFired += (sender, item) => Interlocked.Increment(ref updates);
                        Ui.WaitFor(() => updates > 0);
                        // The test expects closing the window itself, not any call on the handler,
                        // to cancel the download.
                        handler.downloadProgress.Close();
                        DownloadItem item = handler.downloadItem;
                        Assert.True(item.IsCancelled);

                        // The first second lets updates already in flight arrive. After that the
                        // count must stay unchanged for another 1.5 seconds, showing that no more
                        // data is coming in.
                        var pause = DateTime.UtcNow.AddSeconds(1);
                        Ui.WaitFor(() => DateTime.UtcNow > pause);
                        int seen = updates;
                        pause = DateTime.UtcNow.AddSeconds(1.5);
                        Ui.WaitFor(() => DateTime.UtcNow > pause);
                        Assert.Equal(seen, updates);
                        Assert.False(item.IsComplete);
                        Assert.True(item.ReceivedBytes < chunk * chunks);
                    }
                });
            }
        }
    }
}
