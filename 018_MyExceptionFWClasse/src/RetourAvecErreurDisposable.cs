/*
 * A result wrapper for a disposable value that implements the result interface on its own rather
 * than through RetourAvecErreurBase. None of its constructors check cancel against success or call
 * the failure hook. Disposing the result disposes the wrapped value. Results built from another
 * result or from an exception hold default(T).
 */
using System;
using MyException.FW.Helper;
using MyException.FW.Interface;

namespace MyException.FW.Classe
{
    [System.Diagnostics.DebuggerDisplay("Reussie = {IsOperationReussie}, T = {Retour}")]
    public sealed class RetourAvecErreurDisposable<T> : IRetourAvecErreur<T>, IDisposable where T: IDisposable
    {
        public RetourAvecErreurDisposable(T retour, bool reussie = true, bool isAnnuled = false, string messageErreur = null, string detailErreur = null)
        {
            Retour = retour;
            IsOperationReussie = reussie;
            IsAnnuled = isAnnuled;
            MessageErreur = messageErreur;
            DetailErreur = detailErreur;
        }
        
        /// <summary>
        /// Takes success, cancel, message and detail from another result, replacing a null message
        /// with the default supplier's text. IsException and PileAppel are left unset.
        /// </summary>
        public RetourAvecErreurDisposable(IRetourAvecErreur retour) : this(default(T), retour.IsOperationReussie, retour.IsAnnuled, retour.MessageErreur ?? InjecteurDependance.MessageParDefaut(), retour.DetailErreur)
        {
        }

        /// <summary>
        /// The exception's flattened text becomes the detail; stack text is added only when
        /// isAvecPileAppel is true.
        /// </summary>
        public RetourAvecErreurDisposable(Exception ex, bool isAvecPileAppel, string message = null) : this(default(T), false, false, message ?? InjecteurDependance.MessageParDefaut(), ExceptionHelper.GetMessage(ex, false))
        {
            if (isAvecPileAppel)
            {
                IsException = true;
                PileAppel = ExceptionHelper.GetMessage(ex, true);
            }
        }

        /// <summary>
        /// Retour is null for reference types when built from another result or an exception, and
        /// the null check skips the call then.
        /// </summary>
        public void Dispose()
        {
            Retour?.Dispose();
        }

        public bool IsOperationReussie { get; }

        public bool IsAnnuled { get; }

        public string MessageErreur { get; }

        public string DetailErreur { get; }

        public bool IsException { get; }

        public string PileAppel { get; }

        public T Retour { get; }
    }
}
