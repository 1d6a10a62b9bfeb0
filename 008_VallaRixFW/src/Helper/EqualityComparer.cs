/*
 * Adapters that turn delegates into IGrouping, IComparer and IEqualityComparer implementations,
 * with static factories returning them as interfaces. EqualityComparer<T, U> compares items by a
 * projected key and hashes that key with HashCodeHelper, while MyEqualityComparer uses its
 * delegate only for Equals and hashes the object itself through HashCodeHelper. Because the
 * key-based comparer has an internal constructor, outside code gets it from
 * FabriqueEqualityComparer.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace VallaRix.FW.Helper
{
	public sealed class MyGroupe<T, U> : IGrouping<T, U>
	{
		/// <summary>
		/// The sequence is kept by reference and enumerated anew on each GetEnumerator call.
		/// </summary>
		private readonly IEnumerable<U> _Enumerable;

		public MyGroupe(T key, IEnumerable<U> enumerable)
		{
			Key = key;
			_Enumerable = enumerable;
		}

		public IEnumerator<U> GetEnumerator()
		{
			return _Enumerable.GetEnumerator();
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		public T Key { get; }
	}

	public sealed class MyComparer<T> : IComparer<T>
	{
		private readonly Func<T, T, int> _Func;

		public MyComparer(Func<T, T, int> func)
		{
			_Func = func;
		}

		public int Compare(T x, T y)
		{
			return _Func(x, y);
		}
	}

	public sealed class EqualityComparer<T, U> : IEqualityComparer<T>
	{
		private readonly Func<T, U> _Func;

		internal EqualityComparer(Func<T, U> func)
		{
			_Func = func;
		}

		public bool Equals(T x, T y)
		{
			// Calls the static object.Equals on the two keys, so null keys compare without
			// throwing.
			return Equals(_Func(x), _Func(y));
		}

		public int GetHashCode(T obj)
		{
			return HashCodeHelper.GetHashCode(_Func(obj));
		}
	}

	public sealed class MyEqualityComparer<T> : IEqualityComparer<T>
	{
		private readonly Func<T, T, bool> _Comparer;

		public MyEqualityComparer(Func<T, T, bool> comparer)
		{
			_Comparer = comparer;
		}

		public bool Equals(T x, T y)
		{
			return _Comparer(x, y);
		}

		public int GetHashCode(T obj)
		{
			return HashCodeHelper.GetHashCode(obj);
		}
	}

	public static class FabriqueEqualityComparer<T>
	{
		public static IEqualityComparer<T> Fabriquer<U>(Func<T, U> func)
		{
			return new EqualityComparer<T, U>(func);
		}
	}

	public static class FabriqueComparer<T>
	{
		public static IComparer<T> Fabriquer(Func<T, T, int> func)
		{
			return new MyComparer<T>(func);
		}
	}
}
