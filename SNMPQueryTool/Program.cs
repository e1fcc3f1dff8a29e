using System;
using System.Windows.Forms;

namespace SNMPQueryTool
{
    internal static class Program
    {
        /// <summary>
        ///  The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // To customize application configuration such as set high DPI settings or default font,
            // see https://aka.ms/applicationconfiguration.
            ApplicationConfiguration.Initialize();
            // Runs the message loop until the main window closes; all SNMP work starts from that
            // window.
            Application.Run(new MainForm());
        }
    }
}
