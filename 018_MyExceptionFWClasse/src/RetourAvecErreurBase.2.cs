/*
 * Adds a typed value to RetourAvecErreurBase, fixed at construction. Each constructor either takes
 * the value from the caller or leaves it at default(T). The default is used when the result
 * describes a failure built from another result, a message or an exception.
 */
using System;
using MyException.FW.Interface;

namespace MyException.FW.Classe
{
    public abstract class RetourAvecErreurBase<T> : RetourAvecErreurBase, IRetourAvecErreur<T>
    {
        private readonly T _Retour;

        public T Retour => _Retour;

        protected RetourAvecErreurBase(T retour, bool reussie, bool isAnnuled, string messageErreur = null, string detailErreur = null, bool isAvecPileAppel = false, string pileAppel = null)
            : base(reussie, isAnnuled, messageErreur, detailErreur, isAvecPileAppel, pileAppel)
        {
            _Retour = retour;
        }
        
        /// <summary>
        /// Copies another result's state with a default value. IsException is forwarded as
        /// isAvecPileAppel, so PileAppel is kept.
        /// </summary>
        protected RetourAvecErreurBase(IRetourAvecErreur resultat) : this(default(T), resultat.IsOperationReussie, resultat.IsAnnuled,
            resultat.MessageErreur, resultat.DetailErreur, resultat.IsException, resultat.PileAppel)
        {
        }

        /// <summary>
        /// Builds a failure that is not cancelled and holds a default value.
        /// </summary>
        protected RetourAvecErreurBase(string messageErreur, string detailErreur = null) : this(default(T), false, false,
            messageErreur, detailErreur, false)
        {
        }
        
        /// <summary>
        /// The value is left at default(T), since an exception result has none.
        /// </summary>
        protected RetourAvecErreurBase(Exception ex, bool isAvecPileAppel, string message = null) : base(ex, isAvecPileAppel, message)
        {
            _Retour = default(T);
        }
    }
}
