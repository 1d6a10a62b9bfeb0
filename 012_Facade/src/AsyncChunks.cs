using System;
using System.IO;
using System.Threading.Tasks;
using MyException.FW.Classe;
using MyGlobal.FW.Helper;
using MyUpdater.BI.Struct;

internal static partial class AsyncChunks
{
    /// <summary>
    /// Enregistre le flux dans un fichier, par "chunks", en notifiant la progression à chaque pourcent
    /// </summary>
    private static async Task EnregistrerStreamDansFichier(string nomMiseAJour, long tailleTotale, Stream flux, string chemin, Func<UpdaterProgressionCallbackStruct, Task> action)
    {
        // Variables pour suivre la progression
        long pasRapport = tailleTotale / 100; // Nombre d'octets correspondant à un pourcent
        long dernierPasRapporte = 0; // Dernier pourcent notifié
        long totalOctetsEcrits = 0; // Total des octets écrits

        // Ouvrir le flux de sortie (fichier)
        await using (var fileStream = new FileStream(chemin, FileMode.Create, FileAccess.Write))
        {
            // Lire les octets par "chunks"
            await foreach (var buffer in ReadChunksAsync(flux))
            {
                // Ecriture
                await fileStream.WriteAsync(buffer.AsMemory(0, buffer.Length));
                totalOctetsEcrits += buffer.Length;

                // Mise à jour de la progression (lisible uniquement tous les %)
                if (action != null && tailleTotale > 0 && pasRapport > 0 && totalOctetsEcrits / pasRapport > dernierPasRapporte)
                {
                    // Integer division gives the number of whole percents written. With
                    // tailleTotale 1000, pasRapport is 10, and 25 bytes give 2. A chunk that
                    // crosses several steps sends only one report. Below 100 bytes pasRapport is
                    // 0, so no report is ever sent. If the stream runs past tailleTotale, the
                    // count can go over 100.
                    dernierPasRapporte = totalOctetsEcrits / pasRapport;

                    FileMetadataStruct meta = new FileMetadataStruct(tailleTotale, totalOctetsEcrits);
                    // The callback is awaited, so writing pauses until the caller returns. An
                    // exception it throws ends the save.
                    await action(new UpdaterProgressionCallbackStruct(nomMiseAJour, 0, 0, meta));
                }
            }
        }
    }

    /// <summary>
    /// Enregistre le flux dans le fichier de destination puis retourne le fichier depuis le cache.
    /// En cas d'erreur, le fichier en cours est supprimé.
    /// </summary>
    private static async Task<RetourAvecErreur> TransfererStreamVersFichierAsync(string nomSource, long tailleTotale, Stream flux, string chemin, Func<UpdaterProgressionCallbackStruct, Task> action, string nomAffiche)
    {
        try
        {
            await EnregistrerStreamDansFichier(nomSource, tailleTotale, flux, chemin, action);
            // This stays inside the try so that a failure when reading from the cache also deletes
            // the file.
            return RetourFichierFromCache(chemin, tailleTotale, nomAffiche);
        }
        catch (Exception ex)
        {
            // The partial file is removed before logging, so no truncated update stays on disk.
            DeleteFichierEnCours(chemin);
            Journal.EcrireException(ex, null);
            return new RetourAvecErreur(ex, true, null);
        }
    }
}
