/*
 * A list result that also carries a value; the constructors that take no value leave it at
 * default(T). The value-only constructor gives an empty error list, and so a successful result.
 */
using System;
using System.Collections.Generic;
using MyException.FW.Interface;

namespace MyException.FW.Classe
{
    public sealed class RetourAvecListErreur<T> : RetourAvecListErreur, IRetourAvecErreur<T>
    {
        private readonly T _Retour;

        public T Retour => _Retour;

        public RetourAvecListErreur(T retour)
        {
            _Retour = retour;
        }

        /// <summary>
        /// A cancelled entry marks the whole result as cancelled, through the base constructor.
        /// </summary>
        public RetourAvecListErreur(RetourAvecErreur erreur) : base (erreur)
        {
            _Retour = default(T);
        }

        public RetourAvecListErreur(T retour, IEnumerable<RetourAvecErreur> erreurs) : base(erreurs)
        {
            _Retour = retour;
        }

        public RetourAvecListErreur(IEnumerable<RetourAvecErreur> erreurs) : base(erreurs)
        {
            _Retour = default(T);
        }

        /// <summary>
        /// No message is passed, so the entry's message comes from the default supplier.
        /// </summary>
        public RetourAvecListErreur(Exception ex, bool isAvecPileAppel) : base(ex, isAvecPileAppel, null)
        {
        }
    }
}
