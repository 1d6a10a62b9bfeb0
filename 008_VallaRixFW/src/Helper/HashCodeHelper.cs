/*
 * Combines the hash codes of several values in order: each code is added after multiplying the
 * running total by 23, starting from 17.
 */
using System.Collections.Generic;
using System.Linq;

namespace VallaRix.FW.Helper
{
	public static class HashCodeHelper
	{
		private const int _PRIMARYNUMBER1 = 17;
		private const int _PRIMARYNUMBER2 = 23;

		public static int GetHashCode(params object[] values)
		{
			return CalculerHashCode(EnumererHashCode(values));
		}

		public static IEnumerable<int> EnumererHashCode(params object[] values)
		{
			return values.Select(GetNullSafeHashCode);
		}

		public static int CalculerHashCode(IEnumerable<int> hashcodes)
		{
			// For two codes 1 and 2 this gives 17*23+1 = 392, then 392*23+2 = 9018, so swapping
			// the values changes the result.
			return hashcodes.Aggregate(_PRIMARYNUMBER1, (current, value) => (current * _PRIMARYNUMBER2) + value);
		}

		private static int GetNullSafeHashCode(object value)
		{
			// A null value is hashed as an empty string, so nulls never throw here.
			return (value ?? "").GetHashCode();
		}
	}
}
