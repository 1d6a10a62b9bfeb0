/*
 * Checks whether a cached file can be reused: the file must exist, its length must match when a
 * positive size is given, and its MD5 digest, Base64-encoded, must equal the expected hash when
 * one is given. Every failure, including an exception, comes back as an unsuccessful result rather
 * than being thrown.
 */
using MyCache.Interface;
using MyException.FW.Classe;
using MyFile.Data.Helper;
using MyGlobal.FW.Helper;
using MyTranslation.FW;
using System.Security.Cryptography;

namespace MyCache.Dossier;

public sealed class ControleurCache : IControleurCache
{
    public RetourAvecErreur ControlerCache(string chemin, long tailleTotale, string hashContent)
    {
        try
        {
            if (!FileHelper.IsFichierExiste(chemin))
            {
                return new RetourAvecErreur(false, string.Format(Traduction.rs_ErreurTelechargementX, chemin));
            }

            FileInfo fs = new FileInfo(chemin);

            // A size of zero or less skips this check, so only the hash, if any, is compared.
            if (tailleTotale > 0 && fs.Length != tailleTotale)
            {
                return new RetourAvecErreur(false, string.Format(Traduction.rs_ErreurTelechargementX, chemin));
            }

            // A null or empty hash skips the content check.
            if (!string.IsNullOrEmpty(hashContent))
            {
                using var md5 = MD5.Create();
                using var stream = File.OpenRead(chemin);
                string hashValue = Convert.ToBase64String(md5.ComputeHash(stream));

                // Ordinal, case-sensitive comparison, so the expected hash must use the same
                // Base64 form.
                if (hashValue != hashContent)
                {
                    return new RetourAvecErreur(false, string.Format(Traduction.rs_ErreurTelechargementX, chemin));
                }
            }

            return RetourAvecErreur.OperationReussie;
        }
        catch (Exception ex)
        {
            Journal.EcrireException(ex);
            // The caller in Cache treats this like any other failure and deletes the entry and its
            // file.
            return new RetourAvecErreur(ex, true, null);
        }
    }
}
