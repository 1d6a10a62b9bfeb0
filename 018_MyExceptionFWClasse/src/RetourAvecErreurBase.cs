/*
 * Core of the result types. The main constructor stores the success, cancel, message, detail and
 * stack values, rejects a result that is both cancelled and successful, and reports every failure
 * to the hook held by InjecteurDependance. The exception constructor chains into it, using the
 * flattened exception text as detail. It then adds the stack text and marks cancellations.
 */
using System;
using VallaRix.FW.Classe;
using MyException.FW.Helper;
using MyException.FW.Interface;

namespace MyException.FW.Classe
{
    public abstract class RetourAvecErreurBase : IRetourAvecErreur
    {
        protected RetourAvecErreurBase(bool reussie, bool isAnnuled, string messageErreur, string detailErreur = null, bool isAvecPileAppel = false, string pileAppel = null)
        {
            // Throws InterneException before anything is stored.
            if (isAnnuled && reussie)
                throw new InterneException("On ne peut pas avoir annulé une opération et qu'elle soit réussie");

            IsOperationReussie = reussie;
            IsAnnuled = isAnnuled;
            MessageErreur = messageErreur;
            DetailErreur = detailErreur;
            IsException = isAvecPileAppel;
            PileAppel = pileAppel;

            // Detail may be null; the concatenation then yields just the message and a newline.
            if (!IsOperationReussie)
            {
                InjecteurDependance.ActionSupplementaire(messageErreur + Environment.NewLine + DetailErreur);
            }
        }

        public bool IsAnnuled { get; }

        /// <summary>
        /// Without a message, the default supplier is asked, which gives an empty string when
        /// unset. The hook runs in the chained constructor, before the stack text and cancel flag
        /// below are set.
        /// </summary>
        protected RetourAvecErreurBase(Exception ex, bool isAvecPileAppel, string message = null) : this(false, false, message ?? InjecteurDependance.MessageParDefaut(), ExceptionHelper.GetMessage(ex, false), false, null)
        {
            if (isAvecPileAppel)
            {
                IsException = true;
                PileAppel = ExceptionHelper.GetMessage(ex, true);
            }

            // A cancellation stays a failure: IsOperationReussie remains false, so the rule
            // against cancelled successes still holds.
            if (ex is OperationCanceledException)
                IsAnnuled = true;
        }

        public bool IsOperationReussie { get; }

        public string MessageErreur { get; }

        public string DetailErreur { get; }

        public bool IsException { get; }

        public string PileAppel { get; }
    }
}
