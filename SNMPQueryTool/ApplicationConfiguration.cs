using System.Windows.Forms;

namespace SNMPQueryTool
{
    /// <summary>
    /// The start-up settings that newer .NET targets generate under this name, which .NET
    /// Framework 4.8 lacks.
    /// </summary>
    internal static class ApplicationConfiguration
    {
        public static void Initialize()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
        }
    }
}
