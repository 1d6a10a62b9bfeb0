/*
 * Keeps a process-wide list of key names that count as attribute properties; each call to
 * Initialiser replaces the whole list.
 */
using VallaRix.FW.Helper;

namespace MyPersistance.FW.Persistance.Helper
{
    public static class InjecteurDependance
    {
        #region Champs

        private static string[] _ProprietesAttributs = System.Array.Empty<string>();

        #endregion

        #region Méthodes Publiques

        public static void Initialiser(params string[] proprietesAttributs)
        {
            // Calling Initialiser with no arguments gives an empty array, so no key counts as an
            // attribute.
            _ProprietesAttributs = proprietesAttributs;
        }

        #endregion

        #region Méthodes Assembly

        internal static bool IsProprieteAttribut(string cle)
        {
            return cle.IsIn(_ProprietesAttributs);
        }

        #endregion
    }
}
