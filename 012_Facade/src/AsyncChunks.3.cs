using MyCache.Interface;
using MyException.FW.Classe;
using MyFile.Data.Helper;
using MyGlobal.FW.Helper;
using MyTranslation.FW;
using MyUpdater.BI.Struct;

internal static partial class AsyncChunks
{
    /// <summary>
    /// Télécharge le flux dans le fichier puis contrôle sa taille et son empreinte ; un fichier refusé est supprimé.
    /// </summary>
    internal static async Task<RetourAvecErreur> TelechargeFileAsync(string nomAffiche, long tailleTotale, string hashContent, Stream flux, string chemin, Func<UpdaterProgressionCallbackStruct, Task> action)
    {
        var retour = await TransfererStreamVersFichierAsync(nomAffiche, tailleTotale, flux, chemin, action, nomAffiche);
        return retour.IsOperationReussie ? CleanFile(chemin, tailleTotale, hashContent) : retour;
    }

    internal static void CleanFile(string chemin) => DeleteFichierEnCours(chemin);

    /// <summary>
    /// Contrôle le fichier par le contrôleur du cache et le supprime s'il est refusé.
    /// </summary>
    internal static RetourAvecErreur CleanFile(string chemin, long tailleTotale, string hashContent)
    {
        var retour = Fabrique<IControleurCache>.Fabriquer().ControlerCache(chemin, tailleTotale, hashContent);
        if (!retour.IsOperationReussie)
        {
            DeleteFichierEnCours(chemin);
        }

        return retour;
    }

    /// <summary>
    /// Le fichier écrit doit exister ; sa taille et son empreinte sont contrôlées ensuite par CleanFile.
    /// </summary>
    private static RetourAvecErreur RetourFichierFromCache(string chemin, long tailleTotale, string nomAffiche)
        => FileHelper.IsFichierExiste(chemin)
            ? RetourAvecErreur.OperationReussie
            : new RetourAvecErreur(false, string.Format(Traduction.rs_ErreurTelechargementX, nomAffiche));

    private static void DeleteFichierEnCours(string chemin)
    {
        if (FileHelper.IsFichierExiste(chemin))
        {
            FileHelper.SupprimerFichier(chemin);
        }
    }
}
