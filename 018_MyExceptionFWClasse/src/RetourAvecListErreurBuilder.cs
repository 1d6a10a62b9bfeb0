/*
 * Accumulates errors and a value step by step. Build then turns them into a
 * RetourAvecListErreur<T>, which is successful only if no error was added.
 */
using System.Collections.Generic;
using MyException.FW.Helper;
using MyException.FW.Interface;

namespace MyException.FW.Classe
{
    public sealed class RetourAvecListErreurBuilder<T>
    {
        private readonly List<RetourAvecErreur> _Erreurs;
        private T _Retour;

        public RetourAvecListErreurBuilder()
        {
            _Erreurs = new List<RetourAvecErreur>();
            _Retour = default(T);
        }

        public void AddErreur(RetourAvecErreur erreur)
        {
            _Erreurs.Add(erreur);
        }
        
        public void AddRangeErreur(IEnumerable<RetourAvecErreur> erreurs)
        {
            _Erreurs.AddRange(erreurs);
        }

        public void SetRetour(T retour)
        {
            _Retour = retour;
        }
        
        /// <summary>
        /// The list result copies the entries into its own list, so errors added after Build do not
        /// reach results already built, and Build may be called again.
        /// </summary>
        public RetourAvecListErreur<T> Build()
        {
            return new RetourAvecListErreur<T>(_Retour, _Erreurs);
        }
    }
}
