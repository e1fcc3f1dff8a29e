/*
 * Chooses one of three word forms for a count from its last one and two digits.
 */
using HostsClean.Localization;

namespace Ru
{
   public class Package : LocalizationPackage
   {
      protected override object Plural(int count, params object[] forms)
      {
         var countMod10 = count % 10;
         var countMod100 = count % 100;

         if (countMod10 == 1 && !(countMod100 == 11))
         {
            return forms[0];
         }
         else if (countMod10 >= 2 && countMod10 <= 4 && (countMod100 < 10 || !(countMod100 < 20)))
         {
            // Last digit 2 to 4 outside 12 to 14, so 22 lands here but 12 falls through to
            // forms[2].
            return forms[1];
         }
         else
         {
            return forms[2];
         }
      }

   }
}
