// Plain stand-in for the CefSharp browser engine, which is not rebuilt: the handler interfaces
// and the types they name, with the members the browser's handlers use.
using System;
using System.Collections.Generic;

namespace CefSharp
{
    public interface IWebBrowser
    {
        string Address { get; }
    }

    /// <summary>
    /// The engine's browser instance; this stand-in has none to hand over.
    /// </summary>
    public interface IBrowser
    {
    }

    public class AddressChangedEventArgs : EventArgs
    {
    }

    public class ConsoleMessageEventArgs : EventArgs
    {
    }

    public class StatusMessageEventArgs : EventArgs
    {
    }

    public class TitleChangedEventArgs : EventArgs
    {
    }

    public interface IDisplayHandler
    {
        void OnAddressChanged(IWebBrowser chromiumWebBrowser, AddressChangedEventArgs addressChangedArgs);
        bool OnAutoResize(IWebBrowser chromiumWebBrowser, IBrowser browser, Structs.Size newSize);
        bool OnConsoleMessage(IWebBrowser chromiumWebBrowser, ConsoleMessageEventArgs consoleMessageArgs);
        bool OnCursorChange(IWebBrowser chromiumWebBrowser, IBrowser browser, IntPtr cursor, Enums.CursorType type, Structs.CursorInfo customCursorInfo);
        void OnFaviconUrlChange(IWebBrowser chromiumWebBrowser, IBrowser browser, IList<string> urls);
        void OnFullscreenModeChange(IWebBrowser chromiumWebBrowser, IBrowser browser, bool fullscreen);
        void OnLoadingProgressChange(IWebBrowser chromiumWebBrowser, IBrowser browser, double progress);
        void OnStatusMessage(IWebBrowser chromiumWebBrowser, StatusMessageEventArgs statusMessageArgs);
        void OnTitleChanged(IWebBrowser chromiumWebBrowser, TitleChangedEventArgs titleChangedArgs);
        bool OnTooltipChanged(IWebBrowser chromiumWebBrowser, ref string text);
    }

    /// <summary>
    /// A snapshot of the download: each callback gets a copy of its own, so a change to it
    /// reaches nothing.
    /// </summary>
    public class DownloadItem
    {
        public string SuggestedFileName { get; set; }
        public string FullPath { get; set; }
        public long ReceivedBytes { get; set; }
        /// <summary>0 while the size is unknown.</summary>
        public long TotalBytes { get; set; }
        /// <summary>-1 while the size is unknown.</summary>
        public int PercentComplete { get; set; }
        public bool IsComplete { get; set; }
        public bool IsCancelled { get; set; }

        internal DownloadItem Copy() => (DownloadItem)MemberwiseClone();
    }

    public interface IBeforeDownloadCallback : IDisposable
    {
        bool IsDisposed { get; }
        void Continue(string downloadPath, bool showDialog);
    }

    public interface IDownloadItemCallback
    {
        void Cancel();
    }

    public interface IDownloadHandler
    {
        void OnBeforeDownload(IWebBrowser chromiumWebBrowser, IBrowser browser, DownloadItem downloadItem, IBeforeDownloadCallback callback);
        void OnDownloadUpdated(IWebBrowser chromiumWebBrowser, IBrowser browser, DownloadItem downloadItem, IDownloadItemCallback callback);
    }
}

namespace CefSharp.Structs
{
    public struct Size
    {
    }

    public struct CursorInfo
    {
    }
}

namespace CefSharp.Enums
{
    public enum CursorType
    {
        Pointer
    }
}
