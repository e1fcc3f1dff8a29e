// Stand-in for the maker's licence check, which no registry serves. It always refuses: no key,
// setting, date or switch passes it.
using System;
using System.ComponentModel;
using Bunifu.Licensing.Options;

namespace Bunifu.Licensing
{
    public static class LicenseValidator
    {
        /// <summary>
        /// Asks the type's own LicenseProvider for a licence; UIWinFormsLicenseProvider grants
        /// none, so this throws a LicenseException.
        /// </summary>
        public static void Validate(ProductTypes product, Type type, object instance)
        {
            LicenseManager.Validate(type, instance);
        }
    }
}

namespace Bunifu.Licensing.Options
{
    public enum ProductTypes
    {
        None,
        Winforms,
        UIWinFormsComponent,
        FREE
    }
}

namespace Bunifu.Licensing.LicenseProviders
{
    /// <summary>
    /// Grants no licence, whatever the context.
    /// </summary>
    public class UIWinFormsLicenseProvider : LicenseProvider
    {
        public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions)
        {
            return null;
        }
    }
}
