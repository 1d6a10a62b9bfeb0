using System;
using System.Collections.Generic;
using System.Linq;

namespace MyUpdater.BI.Helpers
{
    /// <summary>
    /// Classe utilitaire pour gérer les versions
    /// </summary>
    public static class VersionHelper
    {
        /// <summary>
        /// Créé une version en fonction d'une chaine de caractères
        /// </summary>
        /// <param name="versionString">version sous forme de chaine de caractères</param>
        /// <param name="versionParDefaut">valeur par défaut à renvoyer en cas d'erreur de conversion</param>
        public static Version? GetVersionFromString(string? versionString, Version? versionParDefaut)
        {
            // A null string gives back the caller's default, which may itself be null.
            if (versionString == null)
            {
                return versionParDefaut;
            }

            // Empty segments are dropped before trimming, so "1..2" reads as the two parts 1 and
            // 2.
            List<string> parties = versionString.Split(new[] { '.' }, StringSplitOptions.RemoveEmptyEntries).Select(s => s.Trim()).ToList();

            // A single number such as "7" is not enough for a Version, so the default is returned.
            if (parties.Count < 2)
            {
                return versionParDefaut;
            }

            int Default = default;

            return new Version(ToIntOrMinorZero(parties[0]), ToIntOrMinorZero(parties[1]), parties.Count > 2 ? ToIntOrMinorZero(parties[2]) : Default, parties.Count > 3 ? ToIntOrMinorZero(parties[3]) : Default);
        }

        /// <summary>
        /// Fonction pour parser un int de facon sécurisée
        /// </summary>
        /// <param name="valeur">valeur qui devrait représenter un entier</param>
        /// <returns>valeur de la chaine en entier ou 0 si elle n'est pas parsable ou est inférieure à 0</returns>
        private static int ToIntOrMinorZero(string valeur)
        {
            // Negative, non-numeric and too-large parts all become 0. The Version constructor
            // therefore never gets a negative part and never throws; "1.x.-3" gives 1.0.0.0.
            if (!int.TryParse(valeur, out int res) || res < 0)
            {
                return 0;
            }

            return res;
        }
    }
}
