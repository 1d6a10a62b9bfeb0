/*
 * Membership tests against a list of candidates, exact or with ordinal case-insensitive string
 * matching.
 */
using System;
using System.Linq;

namespace VallaRix.FW.Helper
{
	public static class ExtensionsHelper
	{
		public static bool IsIn<T>(this T objet, params T[] possibles)
		{
			return possibles.Contains(objet);
		}

		public static bool IsInIgnoreCase(this string objet, params string[] possibles)
		{
			return possibles.Contains(objet, new MyEqualityComparer<string>((s, s1) => string.Equals(s, s1, StringComparison.OrdinalIgnoreCase)));
		}
	}
}
