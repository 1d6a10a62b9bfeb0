/*
 * Deep-copies ICopyable objects: Cloner makes a fresh instance, from the optional factory or from
 * original.CreerInstance(), then fills it through Copy. CopyList rebuilds a list from clones of a
 * source sequence.
 */
using MyPersistance.FW.Persistance.Interface;
using System;
using System.Collections.Generic;
using System.Linq;
using VallaRix.FW.Helper;

namespace MyUpdater.BI.Persistance
{
    public static class Cloneur
    {
        public static T Cloner<T>(this T original, CopyArgs copyArgs, Func<T>? constructeur = null)
            where T : ICopyable
        {
            var result = constructeur == null ? (T)original.CreerInstance() : constructeur();
            result.Copy(original, copyArgs);
            return result;
        }


        public static void CopyList<T>(this IList<T> list, IEnumerable<T> listDeBase, CopyArgs copyArgs, Func<T>? constructeur = null)
            where T : ICopyable
        {
            // Same-reference guard: calling Clear on a shared list would empty the source before
            // cloning.
            if (list != listDeBase)
            {
                list.Clear();
                list.AddRange(listDeBase.Select(item => Cloner(item, copyArgs, constructeur)));
            }
        }
    }
}
