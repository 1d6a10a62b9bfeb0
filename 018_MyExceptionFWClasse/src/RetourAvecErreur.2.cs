/*
 * A success-or-failure result that also carries a value of type T. Every constructor forwards to
 * RetourAvecErreurBase<T>, which stores the value and runs the checks and failure hook of
 * RetourAvecErreurBase. A plain value converts implicitly into a successful result. Deconstruct
 * lets callers unpack the value, success flag, message and detail in one tuple assignment.
 */
using System.Diagnostics;
using MyException.FW.Helper;
using MyException.FW.Interface;

namespace MyException.FW.Classe
{
    [DebuggerDisplay("Reussie = {IsOperationReussie}, T = {Retour}")]
    public sealed class RetourAvecErreur<T> : RetourAvecErreurBase<T>
    {
        /// <summary>
        /// Shorthand for a result that is not cancelled.
        /// </summary>
        public RetourAvecErreur(T retour, bool reussie, string messageErreur = null, string detailErreur = null, bool isAvecPileAppel = false, string pileAppel = null)
            : this(retour, reussie, false, messageErreur, detailErreur, isAvecPileAppel, pileAppel)
        {
        }

        public RetourAvecErreur(T retour, bool reussie, bool isAnnuled, string messageErreur = null, string detailErreur = null, bool isAvecPileAppel = false, string pileAppel = null) : base(retour, reussie, isAnnuled, messageErreur, detailErreur, isAvecPileAppel, pileAppel)
        {
        }
        
        public RetourAvecErreur(IRetourAvecErreur resultat) : base (resultat)
        {
        }
        
        /// <summary>
        /// Copies the state of another result but replaces its value. Its IsException flag is
        /// passed as isAvecPileAppel, so the stack text travels with it.
        /// </summary>
        public RetourAvecErreur(T retour, IRetourAvecErreur resultat) : base(retour, resultat.IsOperationReussie, resultat.IsAnnuled,
            resultat.MessageErreur, resultat.DetailErreur, resultat.IsException, resultat.PileAppel)
        {
        }

        /// <summary>
        /// The value stays default, and the exception's flattened text becomes the detail.
        /// </summary>
        public RetourAvecErreur(System.Exception ex, bool isAvecPileAppel = false, string message = null) : base(ex, isAvecPileAppel, message)
        {
        }

        /// <summary>
        /// Builds a failure that is not cancelled and holds a default value.
        /// </summary>
        public RetourAvecErreur(string messageErreur, string detailErreur = null) : base(messageErreur, detailErreur)
        {
        }

        public void Deconstruct(out T retour, out bool isOperationReussie, out string messageErreur, out string detailErreur)
        {
            isOperationReussie = IsOperationReussie;
            retour = Retour;
            messageErreur = MessageErreur;
            detailErreur = DetailErreur;
        }
        
        /// <summary>
        /// Goes through RetourAvecErreurHelper.Create, which gives a success with no message. This
        /// lets a method typed RetourAvecErreur&lt;T&gt; return a plain T.
        /// </summary>
        public static implicit operator RetourAvecErreur<T>(T valeur) => RetourAvecErreurHelper.Create(valeur);
    }
}
