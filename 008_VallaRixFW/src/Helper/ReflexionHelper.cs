/*
 * Reads names out of lambda expression trees: member names, method names, parameter names and a
 * result type name. Each method casts the lambda body to one expected node kind and throws
 * InvalidCastException when the lambda has another shape. The generic class also keeps one static
 * list of names for each closed type T, filled by GetNomMembreAvecAjout.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq.Expressions;

namespace VallaRix.FW.Helper
{
	public static class ReflexionHelper<T>
	{
		private static readonly List<string> _Proprietes = new List<string>();

		public static string GetNomMembreSansAjout<U>(Expression<System.Func<T, U>> expression)
		{
			// A property read through a boxing or type conversion has a Convert node as its body,
			// so the lambda must return the member with its own type.
			var memberExpression = (MemberExpression)expression.Body;
			return memberExpression.Member.Name;
		}

		public static string GetNomMembreAvecAjout<U>(Expression<System.Func<T, U>> expression)
		{
			var result = GetNomMembreSansAjout<U>(expression);

			// The first request records the name; asking again for the same name on the same T
			// breaks into an attached debugger and still returns the name.
			if (!_Proprietes.Contains(result))
			{
				_Proprietes.Add(result);
			}
			else
			{
				if (Debugger.IsAttached)
					Debugger.Break();
			}

			return result;
		}

		public static string GetNomMethode(Expression<System.Action<T>> expression)
		{
			var methodExpression = (MethodCallExpression)expression.Body;
			return methodExpression.Method.Name;
		}

		public static string GetNomParametreMethode(Expression<System.Action<T>> expression, int indexparametre)
		{
			var methodExpression = (MethodCallExpression)expression.Body;
			// The index must be within the method's parameters, or the array access throws.
			return methodExpression.Method.GetParameters()[indexparametre].Name;
		}
	}

	public static class ReflexionHelper
	{
		public static string GetNomMethode(Expression<System.Action> expression)
		{
			var methodExpression = (MethodCallExpression)expression.Body;
			return methodExpression.Method.Name;
		}

		public static string GetNomMembreStatique<T>(Expression<System.Func<T>> expression)
		{
			var me = (MemberExpression)expression.Body;
			return me.Member.Name;
		}

		public static string GetNomParametreConstructeur(Expression<System.Action> expression, int indexparametre)
		{
			// The body must be a constructor call such as () => new X(a, b).
			var methodExpression = (NewExpression)expression.Body;
			return methodExpression.Constructor.GetParameters()[indexparametre].Name;
		}

		public static string GetNomParametreMethode(Expression<System.Action> expression, int indexparametre)
		{
			var methodExpression = (MethodCallExpression)expression.Body;
			return methodExpression.Method.GetParameters()[indexparametre].Name;
		}

		internal static string GetNomValeurRetourMethode<T>(Expression<System.Func<T>> expression)
		{
			// The body must invoke a delegate, and the name returned is that of the invocation's
			// result type.
			var methodExpression = (InvocationExpression)expression.Body;
			return methodExpression.Type.Name;
		}
	}
}
