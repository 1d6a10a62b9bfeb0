/*
 * A data-contract result that carries a value as well as an EnumRetour outcome. The value is
 * serialised under the name "Return", beside the fields of the base class. The copy constructors
 * rebuild the result with a default value. An implicit conversion turns a plain T into a
 * successful result with empty message and detail.
 */
using System.Runtime.Serialization;
using MyException.FW.Interface;

namespace MyException.FW.Classe
{
    [DataContract]
    public sealed class RetourAvecErreurEtWarning<T> : RetourAvecErreurEtWarning
    {
        [DataMember(Name = "Return")]
        private readonly T _Retour;

        public RetourAvecErreurEtWarning(T retour, EnumRetour resultat, string message, string detail) : base(resultat, message, detail)
        {
            _Retour = retour;
        }
        
        /// <summary>
        /// Goes through the base check that refuses a cancelled successful outcome.
        /// </summary>
        public RetourAvecErreurEtWarning(T retour, EnumRetour resultat, bool isAnnuled, string message, string detail) : base(resultat, isAnnuled, message, detail)
        {
            _Retour = retour;
        }

        /// <summary>
        /// Drops the source's value and copies its outcome, cancel flag, message and detail.
        /// </summary>
        public RetourAvecErreurEtWarning(RetourAvecErreurEtWarning retour) : this(default(T), retour.Resultat, retour.IsAnnuled, retour.Message, retour.Detail)
        {
        }
        
        /// <summary>
        /// The base maps success to OperationReussie and anything else to Erreur.
        /// </summary>
        public RetourAvecErreurEtWarning(IRetourAvecErreur retour) : base(retour)
        {
            _Retour = default(T);
        }

        public T Retour => _Retour;

        public void Deconstruct(out T retour, out EnumRetour resultat, out string messageErreur, out string detailErreur)
        {
            resultat = Resultat;
            retour = Retour;
            messageErreur = Message;
            detailErreur = Detail;
        }

        public static implicit operator RetourAvecErreurEtWarning<T>(T valeur) =>
            new RetourAvecErreurEtWarning<T>(valeur, EnumRetour.OperationReussie, "", "");
    }
}
