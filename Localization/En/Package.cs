/*
 * Picks English plural forms: the first form only for a count of exactly one.
 */
namespace En {
	public class Package : HostsClean.Localization.LocalizationPackage {
		protected override object Plural(int count, params object[] forms) {
			// Every other count, including zero and negatives, gets forms[1].
			if (count == 1) return forms[0];
			else return forms[1];
		}
	}
}
