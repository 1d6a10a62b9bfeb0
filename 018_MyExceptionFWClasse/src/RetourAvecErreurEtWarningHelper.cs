/*
 * Helpers for RetourAvecErreurEtWarning<T>: a factory for a success value, and a TryGet that hands
 * out the value unless the outcome is Erreur.
 */
using MyException.FW.Interface;

namespace MyException.FW.Classe
{
    public static class RetourAvecErreurEtWarningHelper
    {
        public static RetourAvecErreurEtWarning<T> Create<T>(T retour)
        {
            return new RetourAvecErreurEtWarning<T>(retour, EnumRetour.OperationReussie, "", "");
        }

        /// <summary>
        /// Any outcome other than Erreur, such as a warning, still yields the stored value, so the
        /// caller must test the returned outcome.
        /// </summary>
        public static EnumRetour TryGetRetour<T>(this RetourAvecErreurEtWarning<T> retourAvecErreur, out T retour)
        {
            if (retourAvecErreur.Resultat == EnumRetour.Erreur)
            {
                retour = default(T);
            }
            else
            {
                retour = retourAvecErreur.Retour;
            }

            return retourAvecErreur.Resultat;
        }
    }
}
