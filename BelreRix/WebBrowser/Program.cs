using EasyTabs;
using System;
using System.Windows.Forms;

namespace WebBrowser
{
    internal static class Program
    {
        /// <summary>
        /// Opens one tab that loads the address given as the first argument, or a blank page.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            TitleBarTabs tabs = new TitleBarTabs();
            tabs.Tabs.Add(new TitleBarTab { Content = new frmBrowser(args.Length > 0 ? args[0] : "about:blank") });
            Application.Run(tabs);
        }
    }
}
