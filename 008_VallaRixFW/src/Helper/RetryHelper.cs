/*
 * Re-runs a function after a false result or an exception, blocking with Thread.Sleep or waiting
 * with Task.Delay between attempts. The wait grows linearly, attempt count times delai
 * milliseconds.
 */
using System;
using System.Threading.Tasks;

namespace VallaRix.FW.Helper
{
	public static class RetryHelper
	{
		/// <summary>
		/// With delai 100 and nbEssaiMax 3 the function runs at most three times, with 100 ms and
		/// 200 ms pauses, and the last result is returned even if false.
		/// </summary>
		public static bool RetryBool(Func<bool> fonction, int delai, uint nbEssaiMax)
		{
			var nbEssai = 0;
			bool resultat;
			while (true)
			{
				resultat = fonction();
				nbEssai++;
				if (resultat) break;
				if (nbEssai == nbEssaiMax)
					return resultat;
				System.Threading.Thread.Sleep(nbEssai * delai);
			}
			return resultat;
		}
		public static T RetryCatch<T>(Func<T> fonction, int delai, uint nbEssaiMax)
		{
			int nbEssai = 0;
			T resultat;
			while (true)
			{
				try
				{
					resultat = fonction();
					break;
				}
				catch
				{
					// The first call is not counted, so the function runs up to nbEssaiMax + 1
					// times before the last exception is rethrown with its stack trace.
					if (nbEssai == nbEssaiMax)
						throw;
					nbEssai++;
					System.Threading.Thread.Sleep(nbEssai * delai);
				}
			}
			return resultat;
		}

		public static async Task<T> RetryCatchAsync<T>(Func<Task<T>> fonction, int delai, uint nbEssaiMax)
		{
			int nbEssai = 0;
			while (true)
			{
				try
				{
					return await fonction();
				}
				catch
				{
					if (nbEssai == nbEssaiMax)
						throw;
					nbEssai++;
					await Task.Delay(nbEssai * delai);
				}
			}
		}
	}
}
