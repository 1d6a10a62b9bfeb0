/*
 * A non-generic result holding only success, cancel and error text, built entirely through
 * RetourAvecErreurBase. It also offers a shared success instance.
 */
using System;
using MyException.FW.Helper;

namespace MyException.FW.Classe
{
    public sealed class RetourAvecErreur : RetourAvecErreurBase
    {
        /// <summary>
        /// Shorthand for a result that is not cancelled; a false reussie runs the failure hook.
        /// </summary>
        public RetourAvecErreur(bool reussie, string messageErreur, string detailErreur = null, bool isAvecPileAppel = false, string pileAppel = null)
            : this(reussie, false, messageErreur, detailErreur, isAvecPileAppel, pileAppel)
        {
        }
        
        public RetourAvecErreur(bool reussie, bool isAnnuled, string messageErreur, string detailErreur = null, bool isAvecPileAppel = false, string pileAppel = null) : base(reussie, isAnnuled, messageErreur, detailErreur, isAvecPileAppel, pileAppel)
        {
        }

        public RetourAvecErreur(Exception ex, bool isAvecPileAppel = false, string message = null) : base(ex, isAvecPileAppel, message)
        {
        }

        /// <summary>
        /// Built once when the type is initialised and then shared. All its properties are
        /// get-only, so callers cannot change it.
        /// </summary>
        public static readonly RetourAvecErreur OperationReussie = new RetourAvecErreur(true, "");
    }
}
