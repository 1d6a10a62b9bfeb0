/*
 * Maps a struct value to its matching persistent property type by testing typeof(T) against each
 * supported type in turn. The three-argument From first compares the value with a default and
 * returns null when they match; otherwise it defers to the two-argument From. An unsupported type
 * throws InterneException.
 */
using System;
using System.Drawing;

using VallaRix.FW.Classe;

using MyPersistance.FW.Persistance.Classe;

namespace MyPersistance.FW.Persistance.Helper
{
    public static class ProprietePersistanteHelper
    {
        #region Constantes

        /// <summary>
        /// Tolerance for double and decimal defaults. For example, 1.000001 against 1 differs by
        /// 0.000001, which is under 0.00001, so it counts as the default and gives null.
        /// </summary>
        private const double _EPSILON = 0.00001;

        #endregion

        #region Méthodes Publiques

        public static ProprietePersistanteBase From<T>(string cle, T valeur, T valeurParDefaut)
            where T : struct
        {
            // Each value is boxed to object and then unboxed as the concrete type once its type
            // test has matched.
            var type = typeof(T);
            if (type == typeof(int) && (int)(object)valeur == (int)(object)valeurParDefaut)
            {
                return null;
            }

            if (type == typeof(double) && Math.Abs((double)(object)valeur - (double)(object)valeurParDefaut) < _EPSILON)
            {
                return null;
            }

            // Decimals are compared after conversion to double, so the same tolerance applies to
            // them.
            if (type == typeof(decimal) && Math.Abs((double)(decimal)(object)valeur - (double)(decimal)(object)valeurParDefaut) < _EPSILON)
            {
                return null;
            }

            if (type == typeof(bool) && (bool)(object)valeur == (bool)(object)valeurParDefaut)
            {
                return null;
            }

            if (type == typeof(DateTime) && (DateTime)(object)valeur == (DateTime)(object)valeurParDefaut)
            {
                return null;
            }

            if (type == typeof(Color) && (Color)(object)valeur == (Color)(object)valeurParDefaut)
            {
                return null;
            }

            if (type == typeof(TimeSpan) && (TimeSpan)(object)valeur == (TimeSpan)(object)valeurParDefaut)
            {
                return null;
            }

            if (type == typeof(Guid) && (Guid)(object)valeur == (Guid)(object)valeurParDefaut)
            {
                return null;
            }

            // Enums are unboxed as int, which works only for enums whose underlying type is int;
            // any other enum throws InvalidCastException here.
            if (type.IsEnum && (int)(object)valeur == (int)(object)valeurParDefaut)
            {
                return null;
            }

            if (type == typeof(char) && (char)(object)valeur == (char)(object)valeurParDefaut)
            {
                return null;
            }

            return From(cle, valeur);
        }

        public static ProprietePersistanteBase From<T>(string cle, T valeur)
            where T : struct
        {
            var type = typeof(T);
            if (type == typeof(int))
            {
                return new ProprieteInt(cle, (int)(object)valeur);
            }
            if (type == typeof(double))
            {
                return new ProprieteDouble(cle, (double)(object)valeur);
            }
            if (type == typeof(decimal))
            {
                // Decimal has no property type of its own. It is stored as a ProprieteDouble and
                // reads back as a double.
                return new ProprieteDouble(cle, (double)(decimal)(object)valeur);
            }
            if (type == typeof(bool))
            {
                return new ProprieteBool(cle, (bool)(object)valeur);
            }
            if (type == typeof(DateTime))
            {
                return new ProprieteDateTime(cle, (DateTime)(object)valeur);
            }
            if (type == typeof(Color))
            {
                return new ProprieteColor(cle, (Color)(object)valeur);
            }
            if (type == typeof(TimeSpan))
            {
                return new ProprieteTimeSpan(cle, (TimeSpan)(object)valeur);
            }
            if (type == typeof(Guid))
            {
                return new ProprieteGuid(cle, (Guid)(object)valeur);
            }
            if (type.IsEnum)
            {
                return new ProprieteEnum(cle, (int)(object)valeur);
            }
            if (type == typeof(char))
            {
                return new ProprieteChar(cle, (char)(object)valeur);
            }
            throw new InterneException("Type " + typeof(T).FullName + " non pris en compte. Cle: " + cle);
        }

        public static bool IsValeurEgalAValeurParDefaut(string valeur, string valeurParDefaut)
        {
            // Plain ordinal string equality, so two nulls count as equal.
            return valeur == valeurParDefaut;
        }

        #endregion
    }
}
