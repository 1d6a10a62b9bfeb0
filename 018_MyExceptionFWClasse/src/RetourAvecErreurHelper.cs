/*
 * Factories and extension methods that link the result types. They create success, failure and
 * cancelled results and convert between the interface, plain, warning and list forms. Select maps
 * a result's value. ToTAvecErreur splits a sequence of list results into values and errors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MyException.FW.Helper;
using MyException.FW.Interface;

namespace MyException.FW.Classe
{
    public static class RetourAvecErreurHelper
    {
        public static RetourAvecErreur<T> Create<T>(T retour)
        {
            return new RetourAvecErreur<T>(retour, true, false);
        }

        /// <summary>
        /// Keeps the given value even though the result is a failure; building it runs the failure
        /// hook.
        /// </summary>
        public static RetourAvecErreur<T> CreateAvecErreur<T>(T retour, string messageErreur = null, string detailErreur = null)
        {
            return new RetourAvecErreur<T>(retour, false, false, messageErreur, detailErreur);
        }

        /// <summary>
        /// A cancelled result is a failure with empty message and detail, so it passes the base
        /// check against cancelled successes.
        /// </summary>
        public static RetourAvecErreur CreateAnnuled()
        {
            return new RetourAvecErreur(false, true, "", "");
        }

        public static RetourAvecErreur<T> CreateAnnuled<T>()
        {
            return new RetourAvecErreur<T>(default(T), false, true, "", "");
        }

        /// <summary>
        /// Takes Retour from every element whatever its success, so failed entries yield their
        /// stored values, often default.
        /// </summary>
        public static IEnumerable<T> ToT<T>(this IEnumerable<IRetourAvecErreur<T>> enumerable)
        {
            return enumerable.Select(retourAvecErreur => retourAvecErreur.Retour);
        }

        /// <summary>
        /// This method is lazy: erreurs is filled only while the returned sequence is enumerated,
        /// and each enumeration adds the failures again. Example: entries ok(1), failed, ok(3)
        /// yield 1 and 3 and add the failed entry to erreurs.
        /// </summary>
        public static IEnumerable<T> ToTAvecErreur<T>(this IEnumerable<RetourAvecListErreur<T>> enregistrements, List<RetourAvecListErreur<T>> erreurs)
        {
            foreach (var enregistrement in enregistrements)
            {
                if (enregistrement.IsOperationReussie)
                    yield return enregistrement.Retour;
                else
                    erreurs.Add(enregistrement);
            }
        }
        
        /// <summary>
        /// Wraps each value in a list result with no errors, which counts as a success.
        /// </summary>
        public static IEnumerable<RetourAvecListErreur<T>> ToEnumerableRetourAvecListErreur<T>(this IEnumerable<T> enumerable)
        {
            return enumerable.Select(t => new RetourAvecListErreur<T>(t));
        }

        /// <summary>
        /// Builds a fresh RetourAvecErreur, so a failed element runs the failure hook again.
        /// </summary>
        public static RetourAvecErreur ToRetourAvecErreur(this IRetourAvecErreur element)
        {
            return new RetourAvecErreur(element.IsOperationReussie, element.IsAnnuled, element.MessageErreur, element.DetailErreur, element.IsException,
                element.PileAppel);
        }

        /// <summary>
        /// Any outcome other than OperationReussie becomes a failure, and the cancel flag is not
        /// carried over.
        /// </summary>
        public static RetourAvecErreur ToRetourAvecErreur(this RetourAvecErreurEtWarning element)
        {
            return new RetourAvecErreur(element.Resultat == EnumRetour.OperationReussie, element.Message, element.Detail);
        }
        
        public static RetourAvecErreur<T> ToRetour<T>(this IRetourAvecErreur element) => new RetourAvecErreur<T>(element);

        public static RetourAvecErreur<T> ToRetour<T>(this IRetourAvecErreur element, T retour) => new RetourAvecErreur<T>(retour, element);

        /// <summary>
        /// select is called even on a failed result, receiving its stored value. All state other
        /// than the value is copied.
        /// </summary>
        public static RetourAvecErreur<U> Select<T, U>(this RetourAvecErreur<T> retour, Func<T, U> select) => 
            new RetourAvecErreur<U>(select(retour.Retour), retour.IsOperationReussie, retour.IsAnnuled, retour.MessageErreur, retour.DetailErreur, retour.IsException, retour.PileAppel);

        /// <summary>
        /// The value is handed out only on success; otherwise out gets default(T).
        /// </summary>
        public static bool TryGetRetour<T>(this IRetourAvecErreur<T> retourAvecErreur, out T retour)
        {
            if (retourAvecErreur.IsOperationReussie)
            {
                retour = retourAvecErreur.Retour;
            }
            else
            {
                retour = default(T);
            }

            return retourAvecErreur.IsOperationReussie;
        }
    }
}
