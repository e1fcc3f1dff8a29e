/*
 * Sets one browser form's window icon and tab icon from the page's favicon. The engine's other
 * display callbacks do nothing. The form given to the constructor is kept for the handler's
 * lifetime. Each icon change runs on that form's thread through Invoke. Each change then finds the
 * single tab in the form's parent tab strip that holds the form and redraws it.
 */
using CefSharp;
using EasyTabs;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using WebBrowser;

namespace BelreRix
{
    public class DisplayHandler : IDisplayHandler
    {
        /// <summary>
        /// Form whose icon and tab are updated. It is set only by the constructor.
        /// </summary>
        public frmBrowser frmref;

        public DisplayHandler(frmBrowser frm)
        {
            this.frmref = frm;
        }

        /// <summary>
        /// Throws for data that is not an icon, so the caller's catch moves on to the next
        /// fallback.
        /// </summary>
        public static System.Drawing.Icon BytesToIcon(byte[] bytes)
        {
            using (var stream = new MemoryStream(bytes))
            {
                return new System.Drawing.Icon(stream);
            }
        }

        public void OnAddressChanged(IWebBrowser chromiumWebBrowser, AddressChangedEventArgs addressChangedArgs)
        {

        }

        /// <summary>
        /// The true results of the bool callbacks tell the engine the event was handled.
        /// </summary>
        public bool OnAutoResize(IWebBrowser chromiumWebBrowser, IBrowser browser, CefSharp.Structs.Size newSize)
        {
            return true;
        }

        public bool OnConsoleMessage(IWebBrowser chromiumWebBrowser, ConsoleMessageEventArgs consoleMessageArgs)
        {
            return true;
        }

        public bool OnCursorChange(IWebBrowser chromiumWebBrowser, IBrowser browser, IntPtr cursor, CefSharp.Enums.CursorType type, CefSharp.Structs.CursorInfo customCursorInfo)
        {
            return true;
        }

        /// <summary>
        /// Only the first reported URL is tried. Any failure, including a non-icon image, falls
        /// back to the site's favicon.ico and then to the form's built-in icon. The engine calls
        /// this on its own thread, so the form and its tab are changed on the form's thread.
        /// </summary>
        public void OnFaviconUrlChange(IWebBrowser chromiumWebBrowser, IBrowser browser, IList<string> urls)
        {
            try
            {
                // With an empty list nothing changes and no fallback runs, because no exception is
                // thrown.
                if (urls.Count > 0)
                {
                    WebClient client = new WebClient();
                    // Blocks the engine's calling thread until the download finishes or fails.
                    Byte[] array = client.DownloadData(urls[0]);
                    this.frmref.Invoke(new Action(() => {
                    this.frmref.Icon = BytesToIcon(array);
                    this.frmref.Update();
                    // Single throws unless exactly one tab holds this form. Invoke rethrows that
                    // on this thread, so the favicon.ico attempt follows even though the icon
                    // itself was already set.
                    this.frmref.ParentTabs.UpdateThumbnailPreviewIcon((from t in this.frmref.ParentTabs.Tabs where t.Content == this.frmref select t).Single(), null);
                    this.frmref.ParentTabs.RedrawTabs();
                    }));
                }
            }
            catch (Exception)
            {
                //try to download icon from ico file
                try
                {
                    WebClient client = new WebClient();
                    Uri result = new Uri(chromiumWebBrowser.Address);
                    Byte[] array = client.DownloadData(result.GetLeftPart(UriPartial.Authority) + "/favicon.ico");
                    this.frmref.Invoke(new Action(() => {
                    this.frmref.Icon = BytesToIcon(array);
                    this.frmref.Update();
                    this.frmref.ParentTabs.UpdateThumbnailPreviewIcon((from t in this.frmref.ParentTabs.Tabs where t.Content == this.frmref select t).Single(), null);
                    this.frmref.ParentTabs.RedrawTabs();
                    }));
                }
                catch(Exception)
                {
                    //Set icon back to default
                    System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmBrowser));
                    this.frmref.Invoke(new Action(() => {
                    // "$this.Icon" is the designer's resource key for the form's own icon.
                    this.frmref.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
                    this.frmref.Update();
                    // The tab lookup is wrapped only here, because no later fallback remains to
                    // catch a failure.
                    try
                    {
                        this.frmref.ParentTabs.UpdateThumbnailPreviewIcon((from t in this.frmref.ParentTabs.Tabs where t.Content == this.frmref select t).Single(), null);
                        this.frmref.ParentTabs.RedrawTabs();
                    }
                    catch (Exception)
                    {
                        // No single tab holds this form, so there is no tab to redraw.
                    }
                    }));
                }
            }
        }

        public void OnFullscreenModeChange(IWebBrowser chromiumWebBrowser, IBrowser browser, bool fullscreen)
        {

        }

        public void OnLoadingProgressChange(IWebBrowser chromiumWebBrowser, IBrowser browser, double progress)
        {

        }

        public void OnStatusMessage(IWebBrowser chromiumWebBrowser, StatusMessageEventArgs statusMessageArgs)
        {

        }

        public void OnTitleChanged(IWebBrowser chromiumWebBrowser, TitleChangedEventArgs titleChangedArgs)
        {

        }

        public bool OnTooltipChanged(IWebBrowser chromiumWebBrowser, ref string text)
        {
            return true;
        }
    }
}
