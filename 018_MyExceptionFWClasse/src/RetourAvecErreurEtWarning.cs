/*
 * A serialisable outcome that can express more than success and failure through EnumRetour, with a
 * message, a detail and a cancel flag. The private fields, not the properties, are the data
 * members, so serialisers read and write them under the names given. It can be built from any
 * IRetourAvecErreur, mapping success to OperationReussie and failure to Erreur.
 */
using System.Runtime.Serialization;
using VallaRix.FW.Classe;
using MyException.FW.Interface;

namespace MyException.FW.Classe
{
    [DataContract]
    public class RetourAvecErreurEtWarning
    {
        [DataMember(Name = "Result")]
        private readonly EnumRetour _Resultat;
        [DataMember(Name = "Message")]
        private readonly string _Message;
        [DataMember(Name = "Detail")]
        private readonly string _Detail;
        [DataMember(Name = "IsAnnuled")] 
        private readonly bool _IsAnnuled;

        /// <summary>
        /// The cancel flag stays false and no check is made.
        /// </summary>
        public RetourAvecErreurEtWarning(EnumRetour resultat, string message, string detail)
        {
            _Resultat = resultat;
            _Message = message;
            _Detail = detail;
        }

        public RetourAvecErreurEtWarning(EnumRetour resultat, bool isAnnuled, string message, string detail)
        {
            // A cancelled operation may carry any outcome except OperationReussie.
            if (isAnnuled && resultat == EnumRetour.OperationReussie)
                throw new InterneException("On ne peut pas avoir annulé une opération et qu'elle soit réussie");
            
            _Resultat = resultat;
            _IsAnnuled = isAnnuled;
            _Message = message;
            _Detail = detail;
        }

        public RetourAvecErreurEtWarning(IRetourAvecErreur retour) : this(retour.IsOperationReussie ? EnumRetour.OperationReussie : EnumRetour.Erreur, retour.IsAnnuled, retour.MessageErreur, retour.DetailErreur)
        {
        }

        public EnumRetour Resultat => _Resultat;

        public string Message => _Message;

        public string Detail => _Detail;

        public bool IsAnnuled => _IsAnnuled;

        /// <summary>
        /// A shared success instance with empty texts; all its fields are readonly.
        /// </summary>
        public static readonly RetourAvecErreurEtWarning OperationReussie = new RetourAvecErreurEtWarning(EnumRetour.OperationReussie, "", "");
    }
}
