/*
 * Extension helpers over sequences and collections: they wrap one value as a sequence, lazily add
 * items at either end, pair up two sequences, join items into a string with a format, find
 * indexes, test whether all items agree and group sorted runs. Most methods either are iterators,
 * so no work runs until the result is enumerated, or drive an enumerator by hand so they can read
 * the first items and stop early. Distinct builds its comparer through FabriqueEqualityComparer
 * and TrierEtGrouper yields MyGroupe instances; the class keeps no state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace VallaRix.FW.Helper
{
	public static class EnumerableHelper
	{
		public static List<T> AsList<T>(this T t)
		{
			return new List<T>
			{
				t
			};
		}

		/// <summary>
		/// Being an iterator, nothing runs until enumeration, and every enumeration yields the
		/// value once again.
		/// </summary>
		public static IEnumerable<T> ToEnumerable<T>(this T t)
		{
			yield return t;
		}

		/// <summary>
		/// ToList builds a new list on each call, so later changes to the source are not seen in
		/// the result.
		/// </summary>
		public static IReadOnlyList<T> ToReadOnlyList<T>(this IEnumerable<T> enumerable)
		{
			return enumerable.ToList();
		}

		public static void ForEach<T>(this IEnumerable<T> instance, Action<T> action)
		{
			foreach (var item in instance)
				action(item);
		}

		/// <summary>
		/// Because T is only constrained to class, != here compares references and ignores any
		/// overloaded operator; the filter is deferred.
		/// </summary>
		public static IEnumerable<T> Sauf<T>(this IEnumerable<T> enumerable, T elementexclu) where T : class
		{
			return enumerable.Where(t => t != elementexclu);
		}

		/// <summary>
		/// Items count as duplicates when their keys from func are equal by object.Equals, with
		/// keys hashed through HashCodeHelper.
		/// </summary>
		public static IEnumerable<T> Distinct<T, U>(this IEnumerable<T> enumerable, Func<T, U> func) where T : class
		{
			return enumerable.Distinct(FabriqueEqualityComparer<T>.Fabriquer(func));
		}

		/// <summary>
		/// The value is yielded before the source is touched, so a null source only throws once the
		/// caller asks for the second item.
		/// </summary>
		public static IEnumerable<T> AjouterEnPremier<T>(this IEnumerable<T> enumerable, T valeur)
		{
			yield return valeur;
			foreach (var item in enumerable)
			{
				yield return item;
			}
		}

		public static IEnumerable<T> AjouterEnFin<T>(this IEnumerable<T> enumerable, T valeur)
		{
			// A null source is accepted and gives a sequence holding only the value.
			if (enumerable != null)
			{
				foreach (var item in enumerable)
				{
					yield return item;
				}
			}
			yield return valeur;
		}

		/// <summary>
		/// Pairs items by position up to the longer length and pads the shorter side with default,
		/// e.g. [1,2,3] with ["a"] gives (1,"a"), (2,null), (3,null).
		/// </summary>
		public static IEnumerable<Tuple<T, U>> EnumererMultiple<T, U>(IEnumerable<T> enumerable1, IEnumerable<U> enumerable2)
		{
			using var enumerator1 = enumerable1.GetEnumerator();
			using var enumerator2 = enumerable2.GetEnumerator();
			// Both enumerators are advanced once before the loop so each flag says whether a
			// Current exists.
			var isfini1 = !enumerator1.MoveNext();
			var isfini2 = !enumerator2.MoveNext();

			while (!isfini1 || !isfini2)
			{
				var item1 = !isfini1 ? enumerator1.Current : default;
				var item2 = !isfini2 ? enumerator2.Current : default;

				yield return Tuple.Create(item1, item2);

				if (!isfini1)
				{
					isfini1 = !enumerator1.MoveNext();
				}
				if (!isfini2)
				{
					isfini2 = !enumerator2.MoveNext();
				}
			}
		}

		/// <summary>
		/// An empty source gives null, not an empty string, and one item gives just its transformed
		/// text. The format folds items left to right, so "{0}, {1}" over a,b,c gives "a, b" and
		/// then "a, b, c"; a format without both placeholders drops text.
		/// </summary>
		private static string InterneConcatener<T>(this IEnumerable<T> liste, Func<T, string> transformation, string formatValue)
		{
			using var enumerator = liste.GetEnumerator();
			if (!enumerator.MoveNext())
			{
				return null;
			}

			string resultat = transformation(enumerator.Current);

			while (enumerator.MoveNext())
			{
				resultat = string.Format(formatValue, resultat, transformation(enumerator.Current));
			}

			return resultat;
		}

		public static string Concatener(this IEnumerable<string> liste, string formatValue)
		{
			return liste.InterneConcatener(o => o, formatValue);
		}
		public static string Concatener<T>(this IEnumerable<T> liste, string formatValue)
		{
			return liste.InterneConcatener(o => StringHelper.ToSecureString(o, "{null}"), formatValue);
		}
		public static string ConcatenerStruct<T>(this IEnumerable<T> liste, string formatValue) where T : struct
		{
			return liste.InterneConcatener(o => o.ToString(), formatValue);
		}


		/// <summary>
		/// Each item goes through Add, so duplicates and any rules of the target collection apply
		/// per item.
		/// </summary>
		public static void AddRange<T>(this ICollection<T> liste, IEnumerable<T> listeARajouter)
		{
			foreach (var item in listeARajouter)
			{
				liste.Add(item);
			}
		}

		/// <summary>
		/// Returns true only when the element was missing and has just been added.
		/// </summary>
		public static bool AddIfNotContains<T>(this ICollection<T> liste, T element)
		{
			var resultat = !liste.Contains(element);
			if (resultat)
				liste.Add(element);
			return resultat;
		}

		public static void AddRangeIfNotContains<T>(this ICollection<T> liste, IEnumerable<T> listeARajouter)
		{
			// Contains is checked against the collection as it grows, so a value repeated in
			// listeARajouter is added only once.
			foreach (var item in listeARajouter)
			{
				if (!liste.Contains(item))
				{
					liste.Add(item);
				}
			}
		}

		/// <summary>
		/// An empty source or any projected value that is not the same reference as the first gives
		/// null; the scan stops at the first mismatch.
		/// </summary>
		public static U GetUSiTouteValeurIdentique<T, U>(this IEnumerable<T> liste, Func<T, U> func) where U : class
		{
			using var enumerator = liste.GetEnumerator();
			if (enumerator.MoveNext())
			{
				var item = func(enumerator.Current);
				while (enumerator.MoveNext())
				{
					if (!ReferenceEquals(func(enumerator.Current), item))
					{
						return default;
					}
				}

				return item;
			}

			return default;
		}

		public static U? GetStructUSiTouteValeurIdentique<T, U>(this IEnumerable<T> liste, Func<T, U> func) where U : struct
		{
			using var enumerator = liste.GetEnumerator();
			if (enumerator.MoveNext())
			{
				var item = func(enumerator.Current);
				while (enumerator.MoveNext())
				{
					if (!Equals(func(enumerator.Current), item))
					{
						return default;
					}
				}

				return item;
			}

			return default;
		}

		/// <summary>
		/// Null is returned for an empty source, for differing values and also when every
		/// projection is null, so the caller cannot tell these cases apart.
		/// </summary>
		public static U? GetNullableUSiTouteValeurIdentique<T, U>(this IEnumerable<T> liste, Func<T, U?> func) where U : struct
		{
			using var enumerator = liste.GetEnumerator();
			if (enumerator.MoveNext())
			{
				var item = func(enumerator.Current);
				while (enumerator.MoveNext())
				{
					if (!Equals(func(enumerator.Current), item))
					{
						return default;
					}
				}

				return item;
			}

			return default;
		}

		/// <summary>
		/// Two null lists count as equal; otherwise counts must match and items are compared in
		/// order with the given or default comparer.
		/// </summary>
		public static bool AreListPareil<T>(this IReadOnlyList<T> list1, IReadOnlyList<T> list2, IEqualityComparer<T> comparer = default)
		{
			if (list1 == null)
				return list2 == null;
			if (list2 == null)
				return false;
			if (list1.Count != list2.Count)
				return false;

			comparer ??= EqualityComparer<T>.Default;
			for (var i = 0; i < list1.Count; i++)
			{
				if (!comparer.Equals(list1[i], list2[i]))
					return false;
			}

			return true;
		}

		/// <summary>
		/// Lit les valeurs de la liste une-à-une et assemble ensemble avec la clause <paramref name="agregation"/> tant que la valeur n'a pas dépassé <paramref name="cible"/>. 
		/// Renvoie l'index ou le seuil a été dépassé. Renvoie le dernier index de la liste si on n'a pas atteint la cible.
		/// </summary>
		public static int IndexUntil<C, T>(this IReadOnlyList<C> liste, T cible, Func<C, T?> func, Func<T, T, T> agregation, T valeurIdentity) where T : struct, IComparable<T>
		{
			// With values [2,3,5], cible 4, addition and identity 0, the sum is 2 at index 0 and 5
			// at index 1, so 1 is returned. A null projection adds nothing but the threshold is
			// still tested at that index; an empty list returns -1.
			var valeur = valeurIdentity;
			for (var i = 0; i < liste.Count; i++)
			{
				var item = func.Invoke(liste[i]);
				if (item != null)
					valeur = agregation(valeur, item.Value);
				if (valeur.CompareTo(cible) >= 0)
					return i;
			}

			return liste.Count - 1;
		}

		public static int IndexOf<T>(this IEnumerable<T> array, T value, IEqualityComparer<T> comparer)
		{
			int? hashcode = null;
			var index = 0;

			// The hash of value is computed at most once, and only when the source has an item;
			// hashes are compared first so Equals runs only on matching hashes, which requires the
			// comparer's GetHashCode to agree with its Equals.
			var lazy = new Func<int>(
				() =>
				{
					hashcode ??= comparer.GetHashCode(value);
					return hashcode.Value;
				});
			foreach (var item in array)
			{
				if (comparer.GetHashCode(item) == lazy()
					&& comparer.Equals(item, value))
					return index;

				index++;
			}

			return -1;
		}

		public static int MyIndexOf<T>(this IEnumerable<T> array, T value)
		{
			var index = 0;
			foreach (var item in array)
			{
				// The static object.Equals handles null on either side.
				if (Equals(item, value))
					return index;
				index++;
			}

			return -1;
		}

		public static int IndexOf<T>(this IEnumerable<T> array, Func<T, bool> predicat)
		{
			var index = 0;
			foreach (var item in array)
			{
				if (predicat(item))
					return index;
				index++;
			}

			return -1;
		}

		public static int LastIndexOf<T>(this IReadOnlyList<T> array, T value)
		{
			for (var i = array.Count - 1; i >= 0; i--)
			{
				if (Equals(array[i], value))
					return i;
			}

			return -1;
		}

		public static int LastIndexOf<T>(this IReadOnlyList<T> array, Func<T, bool> predicat)
		{
			for (var i = array.Count - 1; i >= 0; i--)
			{
				if (predicat(array[i]))
					return i;
			}

			return -1;
		}

		/// <summary>
		/// Empty and single-item sequences give true; [3,4,5] gives true, while [3,5] and [5,4]
		/// give false because each item must be exactly one more than the one before.
		/// </summary>
		public static bool IsContinu(this IEnumerable<int> liste)
		{
			var continu = false;
			var valeurprecedente = 0;

			foreach (var item in liste)
			{
				if (!continu)
				{
					continu = true;
					valeurprecedente = item;
				}
				else if (item != valeurprecedente + 1)
					return false;

				valeurprecedente = item;
			}

			return true;
		}

		/// <summary>
		/// An empty sequence counts as all equal; every item is compared to the first.
		/// </summary>
		public static bool AreAllEquals<T>(this System.Collections.Generic.IEnumerable<T> liste) where T : struct
		{
			using var enumerator = liste.GetEnumerator();
			if (!enumerator.MoveNext())
			{
				return true;
			}

			var item = enumerator.Current;
			while (enumerator.MoveNext())
			{
				if (!item.Equals(enumerator.Current))
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Reads at most two items and returns null both for an empty sequence and for one with
		/// more than one item.
		/// </summary>
		public static T GetPremierSiUnique<T>(this IEnumerable<T> liste) where T : class
		{
			using var enumerator = liste.GetEnumerator();
			if (!enumerator.MoveNext())
			{
				return null;
			}

			var item = enumerator.Current;
			if (enumerator.MoveNext())
			{
				return null;
			}

			return item;
		}

		/// <summary>
		/// Yields each item only once the next one is known, so the last item is held back; empty
		/// and single-item sources yield nothing.
		/// </summary>
		public static IEnumerable<T> SaufDernier<T>(this IEnumerable<T> liste)
		{
			using var enumerateur = liste.GetEnumerator();

			if (!enumerateur.MoveNext())
				yield break;

			var itemPrecedent = enumerateur.Current;
			while (enumerateur.MoveNext())
			{
				yield return itemPrecedent;
				itemPrecedent = enumerateur.Current;
			}
		}

		/// <summary>
		/// The factory is called only when the source yields nothing, and then only once per
		/// enumeration.
		/// </summary>
		public static IEnumerable<T> EnumererAvecUneValeur<T>(this IEnumerable<T> collection, Func<T> valeurParDefaut)
		{
			var isVide = true;

			foreach (var item in collection)
			{
				isVide = false;
				yield return item;
			}

			if (isVide)
				yield return valeurParDefaut();
		}

		/// <summary>
		/// OfType drops items that are not T, nulls included, and Reverse buffers the whole
		/// collection before the first item comes out.
		/// </summary>
		public static IEnumerable<T> EnumererDesc<T>(this ICollection collection, bool isDesc)
		{
			return isDesc ? collection.OfType<T>().Reverse() : collection.OfType<T>();
		}

		/// <summary>
		/// Sorts with the comparer and cuts the sorted run wherever two neighbours compare unequal;
		/// each group's key is its first item. [3,1,3,2] with a numeric comparer gives [1], [2] and
		/// [3,3].
		/// </summary>
		public static IEnumerable<IGrouping<T, T>> TrierEtGrouper<T>(this IEnumerable<T> elements, IComparer<T> comparer)
		{
			var dernierElementTrie = default(T);
			List<T> list = default;
			foreach (var itemTrie in elements.OrderBy(t => t, comparer))
			{
				if (list == null)
				{
					list = new List<T> { itemTrie };
				}
				else if (comparer.Compare(itemTrie, dernierElementTrie) == 0)
				{
					list.Add(itemTrie);
				}
				else
				{
					yield return new MyGroupe<T, T>(list[0], list);
					list = new List<T> { itemTrie };
				}

				dernierElementTrie = itemTrie;
			}

			// The list stays null for an empty source, so no group is yielded then.
			if (list?.Count > 0)
			{
				yield return new MyGroupe<T, T>(list[0], list);
			}
		}
	}
}
