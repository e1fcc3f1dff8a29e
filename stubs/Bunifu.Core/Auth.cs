// Stand-in for the maker's registration check, which no registry serves. It always refuses: no
// key, setting, date or switch passes it.
using System.ComponentModel;

namespace Bunifu.Core
{
    public static class Auth
    {
        public static void InitializeComponent(string productName)
        {
            throw new LicenseException(typeof(Auth), null, "No licence is granted for " + productName + ".");
        }
    }
}
