using MyCache.Interface;
using MyException.FW.Classe;
using MyFile.Data.Helper;
using MyGlobal.FW.Helper;
using MyPersistance.Interface;
using MyTranslation.FW;
using MyUpdater.BI.Classes;
using MyUpdater.BI.MyEnum;
using MyUpdater.BI.Struct;
using System.Security.Cryptography;

namespace MyCache.Dossier;

public sealed class Cache : ICache
{
    /// <summary>
    /// Static, so every instance shares one list. Initialiser replaces it, and every addition or
    /// removal writes the whole list back through the persistence.
    /// </summary>
    private static ProduitTelechargedListe ProduitsTelecharged = new ProduitTelechargedListe();
    /// <summary>
    /// Set only by Initialiser. The methods that save dereference it with !, so Initialiser must
    /// run before any of them.
    /// </summary>
    private static IPersistance? _persistance = null;

    /// <summary>
    /// Results keep the input order. Any failure stops the batch and returns only the error, never
    /// the items gathered so far. An empty input returns an empty list without touching the folder.
    /// </summary>
    public async Task<RetourAvecErreur<List<ProduitTelecharged>>> GetProduitsTelecharged(
        List<(Produit produit, string chemin, long tailleTotale, string hashContent)> produits,
        bool isFromClientUpdater,
        Func<Produit, string, string, long, string, Func<UpdaterProgressionCallbackStruct, Task>?, Task<RetourAvecErreur>> telecharger,
        Func<UpdaterProgressionCallbackStruct, Task>? callbackTelechargement)
    {
        List<ProduitTelecharged> retour = new List<ProduitTelecharged>();

        if (produits.Count == 0)
        {
            return retour;
        }

        // S'il n'existe pas je créer le dossier des téléchargements
        try
        {
            if (!DirectoryHelper.IsDossierExiste(GetCheminRepertoireProduitsTelecharged()))
            {
                DirectoryHelper.CreerDossier(GetCheminRepertoireProduitsTelecharged());
            }
        }
        catch (Exception ex)
        {
            Journal.EcrireException(ex);
            return new RetourAvecErreur<List<ProduitTelecharged>>(ex, true, string.Format(Traduction.rs_ErreurRepertoireInstallationX, GetCheminRepertoireProduitsTelecharged()));
        }

        IControleurCache controleur = Fabrique<IControleurCache>.Fabriquer();

        // The index and count feed the progress report, so the index is zero-based: the third of
        // five products reports 2 of 5.
        int _totalProduits = produits.Count;
        for (int i = 0; i < _totalProduits; i++)
        {
            var (produit, nomFichier, tailleTotale, hashcontent) = produits[i];

            try
            {
                bool cacheInvalide = false;

                /// Je vérifie si l'instance du produit est deja presente dans le cache
                ProduitTelecharged? existingProduitTelecharged = ProduitsTelecharged.Produits.FirstOrDefault(produitTelecharged => produitTelecharged.Produit.Equals(produit));
                // The lookup uses Produit.Equals, but removal matches on EnumProduit, Platform and
                // Version. A failed check therefore drops every entry that shares those three
                // values.
                if (existingProduitTelecharged != null)
                {
                    // Je vérifie si les infos présente dans le cache sont valident, c'est à dire la presense du fichier, sa taille et le contenu hasher
                    if (this.ControlerCache(controleur, existingProduitTelecharged, tailleTotale, hashcontent).IsOperationReussie)
                    {
                        // Already recorded, so nothing is saved again.
                        retour.Add(existingProduitTelecharged);
                        continue;
                    }
                    // The failed check has already deleted the file and its entry. The file test
                    // below will normally fail, which leads to a download.
                    cacheInvalide = true;
                }

                // Je calcule le chemin logique du produit dans le cache
                string pathInCache = Path.Combine(GetCheminRepertoireProduitsTelecharged(), nomFichier);

                // Pour une édition, je le fabrique de toute pièce, par contre pour les app qui sont passé en param je crée juste l'instance produit my telecharged
                ProduitTelecharged produitTelecharged = new ProduitTelecharged(produit, pathInCache);

                /// Je vérifie si ce fichier existe physiquement
                if (FileHelper.IsFichierExiste(pathInCache))
                {
                    // Je controle si son checksum correspond, si oui je le chargé dans la listes des produits telechargés
                    if (this.ControlerCache(controleur, produitTelecharged, tailleTotale, hashcontent).IsOperationReussie)
                    {
                        // A file found on disk but not listed is adopted once it passes the check,
                        // and is then recorded.
                        retour.Add(produitTelecharged);
                        // Je met à jours dans le persistance
                        RetourAvecErreur _retourSauvegardePersistance = this.AjouterProduitTelecharged(produitTelecharged);
                        if (!_retourSauvegardePersistance.IsOperationReussie)
                        {
                            return RetourAvecErreurHelper.ToRetour<List<ProduitTelecharged>>(_retourSauvegardePersistance);
                        }
                        continue;
                    }
                    // The file failed the size or hash check and has been deleted. It is
                    // downloaded again, even for the client updater.
                    cacheInvalide = true;
                }

                // The client updater does not fetch a product the cache has never held. It only
                // replaces a copy that failed validation.
                if (isFromClientUpdater && !cacheInvalide)
                {
                    return new RetourAvecErreur<List<ProduitTelecharged>>(string.Format(Traduction.rs_ProduitIntrouvableReferent, nomFichier));
                }

                // Je télécharge le produit
                RetourAvecErreur _retourTELECHARGERFichier = await this.ExecuterFonctionTelechargement(telecharger, callbackTelechargement, produitTelecharged, nomFichier, tailleTotale, hashcontent, i, _totalProduits);

                if (!_retourTELECHARGERFichier.IsOperationReussie)
                {
                    return RetourAvecErreurHelper.ToRetour<List<ProduitTelecharged>>(_retourTELECHARGERFichier);
                }
                else
                {
                    retour.Add(produitTelecharged);
                }
            }
            catch (Exception ex)
            {
                Journal.EcrireException(ex);
                // An exception on one product stops all the remaining ones.
                return new RetourAvecErreur<List<ProduitTelecharged>>(ex, true, string.Format(Traduction.rs_ErreurTelechargementX, nomFichier));
            }
        }

        return retour;
    }

    private async Task<RetourAvecErreur> ExecuterFonctionTelechargement(Func<Produit, string, string, long, string, Func<UpdaterProgressionCallbackStruct, Task>?, Task<RetourAvecErreur>> telecharger, Func<UpdaterProgressionCallbackStruct, Task>? progressCallback, ProduitTelecharged produit, string fileName, long taille, string hash, int index, int total)
    {
        try
        {
            // Je défini un message de progression et le pousse dans le callback, car entre chaque téléchargement il y a trois étapes, la recherche d,instance produit, le controle, et le téléchargement
            if (progressCallback != null)
            {
                // Sent before the download so the caller sees which product is starting. The same
                // callback is also passed on to the download itself.
                string message = string.Format(Traduction.rs_TelechargementDeX, produit.Produit.EnumProduit.GetLibelle() + " (" + produit.Produit.Platform.GetLibelle() + ")");
                UpdaterProgressionCallbackStruct structure = new UpdaterProgressionCallbackStruct(message, index, total);
                await progressCallback(structure);
            }

            // Je télécharge le produit
            RetourAvecErreur _retourTELECHARGERFichier = await telecharger(produit.Produit, fileName, produit.Chemin ?? string.Empty, taille, hash, progressCallback);

            if (!_retourTELECHARGERFichier.IsOperationReussie)
            {
                return _retourTELECHARGERFichier;
            }

            // Je met à jour dans le persistance
            return this.AjouterProduitTelecharged(produit);
        }
        catch (Exception ex)
        {
            Journal.EcrireException(ex);
            return new RetourAvecErreur(ex, false, string.Format(Traduction.rs_ErreurTelechargementX, fileName));
        }
    }

    public void Initialiser(IPersistance persistance)
    {
        _persistance = persistance;
        RetourAvecErreur<ProduitTelechargedListe?> _retour = _persistance.GetProduitsTelecharged();

        if (!_retour.IsOperationReussie)
        {
            // The cache cannot work without the saved list, so the process ends with code -1.
            Environment.Exit(-1);
        }

        // A successful read is taken to mean the list is non-null.
        ProduitsTelecharged = _retour.Retour!;
    }

    private RetourAvecErreur ControlerCache(IControleurCache controleur, ProduitTelecharged produitTelecharged, long tailleTotale, string hashContent)
    {
        // Side effect: a failed check deletes the file and removes its entry from the saved list.
        RetourAvecErreur _retourCONTROLERFICHIER = controleur.ControlerCache(produitTelecharged.Chemin ?? string.Empty, tailleTotale, hashContent);
        if (!_retourCONTROLERFICHIER.IsOperationReussie)
        {
            this.SupprimerProduitTelecharged(produitTelecharged);
        }
        return _retourCONTROLERFICHIER;
    }

    public RetourAvecErreur Vider(bool garderDerniereVersionTelecharged)
    {
        if (garderDerniereVersionTelecharged)
        {
            // Only entries with both an edition and a platform are deleted, one by one. The folder
            // and all other entries stay, and deletion stops at the first failure.
            return this.SupprimerListeProduitsTelecharged(ProduitsTelecharged.Produits.Where(produitTelecharged => produitTelecharged.Produit.Platform != null).ToList());
        }

        // Je supprime physiquement le dossier des téléchargements
        try
        {
            if (DirectoryHelper.IsDossierExiste(GetCheminRepertoireProduitsTelecharged()))
            {
                DirectoryHelper.SupprimerDossier(GetCheminRepertoireProduitsTelecharged(), true);
            }

            // The saved list was in the deleted folder, so the list is emptied in memory only,
            // once the folder is gone; if deleting it fails, the entries are removed one by one.
            ProduitsTelecharged.Produits.Clear();
        }
        catch (Exception ex)
        {
            Journal.EcrireException(ex);
            return this.SupprimerListeProduitsTelecharged(ProduitsTelecharged.Produits.ToList());
        }

        return RetourAvecErreur.OperationReussie;
    }

    private RetourAvecErreur SupprimerListeProduitsTelecharged(List<ProduitTelecharged> produits)
    {
        foreach (var produit in produits)
        {
            RetourAvecErreur _retour = this.SupprimerProduitTelecharged(produit);
            if (!_retour.IsOperationReussie)
            {
                return _retour;
            }
        }
        return RetourAvecErreur.OperationReussie;
    }

    public RetourAvecErreur PersisterEditionVersionCompleteTelecharged(EnumEdition edition, MyVersion version)
    {
        CompleteEditionTelechargedVersion instance = new CompleteEditionTelechargedVersion(edition, version);
        ProduitsTelecharged.CompleteEditionTelecharged = instance;

        // Je met à jours dans le persistance
        RetourAvecErreur _retourSauvegardePersistance = _persistance!.EnregistrerProduitsTelecharged(ProduitsTelecharged);

        if (!_retourSauvegardePersistance.IsOperationReussie)
        {
            return _retourSauvegardePersistance;
        }

        return RetourAvecErreur.OperationReussie;
    }

    public List<Produit> GetVersionEditionComplete(EnumEdition edition)
    {
        // Built from the listed products only. CompleteEditionTelecharged is not consulted.
        return ProduitsTelecharged.Produits.Select(produitTelecharged => produitTelecharged.Produit).Where(produit => produit.EnumProduit.ToEdition() == edition).ToList();
    }

    private RetourAvecErreur AjouterProduitTelecharged(ProduitTelecharged produitTelecharged)
    {
        // There is no duplicate check here. Callers reach this only after a lookup miss or a
        // failed check.
        ProduitsTelecharged.Produits.Add(produitTelecharged);
        // Je met à jours dans le persistance
        RetourAvecErreur _retourSauvegardePersistance = _persistance!.EnregistrerProduitsTelecharged(ProduitsTelecharged);

        if (!_retourSauvegardePersistance.IsOperationReussie)
        {
            return _retourSauvegardePersistance;
        }

        return RetourAvecErreur.OperationReussie;
    }

    private RetourAvecErreur SupprimerProduitTelecharged(ProduitTelecharged produitTelecharged)
    {
        // Je supprime physiquement le fichier temporaire
        try
        {
            // The file is deleted first. If that throws, the entry stays listed and saved.
            if (!string.IsNullOrEmpty(produitTelecharged.Chemin) && FileHelper.IsFichierExiste(produitTelecharged.Chemin))
            {
                FileHelper.SupprimerFichier(produitTelecharged.Chemin);
            }

            // Je supprime du persistance
            if (ProduitsTelecharged.Produits.Any(_produit => _produit.Produit.EnumProduit == produitTelecharged.Produit.EnumProduit && _produit.Produit.Platform == produitTelecharged.Produit.Platform && _produit.Produit.Version == produitTelecharged.Produit.Version))
            {
                ProduitsTelecharged.Produits.RemoveAll(_produit => _produit.Produit.EnumProduit == produitTelecharged.Produit.EnumProduit && _produit.Produit.Platform == produitTelecharged.Produit.Platform && _produit.Produit.Version == produitTelecharged.Produit.Version);

                // Je met à jours dans le persistance
                RetourAvecErreur _retourSauvegardePersistance = _persistance!.EnregistrerProduitsTelecharged(ProduitsTelecharged);

                if (!_retourSauvegardePersistance.IsOperationReussie)
                {
                    return _retourSauvegardePersistance;
                }
            }

            return RetourAvecErreur.OperationReussie;
        }
        catch (Exception ex)
        {
            Journal.EcrireException(ex);
            return new RetourAvecErreur(false, string.Format(Traduction.rs_ErreurSuppressionRepertoireTelechargement, GetCheminRepertoireProduitsTelecharged(), produitTelecharged.Chemin), ex.Message + Environment.NewLine + ex.Message);
        }
    }

    private static string GetCheminRepertoireProduitsTelecharged()
    {
        return ProduitTelechargedListe.GetCheminRepertoireProduitsTelecharged();
    }
}
