using System;
using System.Collections;
using System.Text;
using System.Threading;
using System.Runtime.CompilerServices;
using System.Security;

[SecuritySafeCritical]
internal class StringLookup
{
	static byte[] g;
    static Hashtable sc;

    [MethodImpl(MethodImplOptions.NoInlining)]
    static StringLookup()
    {
		sc = new Hashtable();

		g = new byte[] { };
    }

    internal static string Lookup (string s)
    {
		Monitor.Enter(sc);
        try { 
			if (sc.ContainsKey(s))
				return (string)sc[s];

			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			    sb.Append(Convert.ToChar(s[i] ^ g[i % g.Length]));

			sc[s] = sb.ToString();
			return sb.ToString();
		}
		finally {
			Monitor.Exit(sc);
		}
    }
}
