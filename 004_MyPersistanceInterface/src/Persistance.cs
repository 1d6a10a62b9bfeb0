/*
 * Stores three things, one text file each: the installed-product list, the downloaded-product list
 * and the referent configuration. Every public method goes through Charger or Enregistrer. Saving
 * fills a GroupePersistantDico from the object and writes it either as XML or as the binary
 * group's message. Loading reads the text back into the same kind of group and lets the object
 * fill itself from it. One static lock guards every file access, so reads, writes and deletions
 * never overlap, even across instances.
 */
using MyException.FW.Classe;
using MyFile.Data.Helper;
using MyGlobal.FW.Helper;
using MyPersistance.FW.Persistance.Classe;
using MyPersistance.FW.Persistance.Interface;
using MyPersistance.Interface;
using MyUpdater.BI.Classes;

namespace MyPersistance.Dossier;

/// <summary>
/// Données de l'updater dans des fichiers sous la racine AppData machine : liste installée et liste téléchargée en binaire
/// (Base64), configuration du référent en XML. Un fichier absent donne l'objet vide.
/// </summary>
public sealed class Persistance : IPersistance
{
    /// <summary>
    /// The lock is static, so it is shared by all instances and covers all three files; a write to
    /// one file holds up reads of the others.
    /// </summary>
    private static readonly object Verrou = new();

    public RetourAvecErreur<ProduitInstalledListe> GetProduitsInstalled() => Charger(new ProduitInstalledListe(), ProduitInstalledListe.GetCheminFichier(), false);

    public RetourAvecErreur EnregistrerProduitsInstalled(ProduitInstalledListe produitsInstalled) => Enregistrer(produitsInstalled, ProduitInstalledListe.GetCheminFichier(), false);

    public RetourAvecErreur<ProduitTelechargedListe> GetProduitsTelecharged() => Charger(new ProduitTelechargedListe(), ProduitTelechargedListe.GetCheminFichier(), false);

    public RetourAvecErreur EnregistrerProduitsTelecharged(ProduitTelechargedListe produitsTelecharged) => Enregistrer(produitsTelecharged, ProduitTelechargedListe.GetCheminFichier(), false);

    public RetourAvecErreur EnregistrerConfigReferent(ConfigReferent configReferent) => Enregistrer(configReferent, ConfigReferent.GetCheminFichier(), true);

    public RetourAvecErreur<ConfigReferent> GetConfigReferent() => Charger(new ConfigReferent(), ConfigReferent.GetCheminFichier(), true);

    /// <summary>
    /// Supprime la liste des produits installés et la configuration du référent.
    /// </summary>
    public RetourAvecErreur SupprimerInstall()
    {
        try
        {
            lock (Verrou)
            {
                // Only files that exist are deleted, and the downloaded-product list is left in
                // place.
                foreach (var chemin in new[] { ProduitInstalledListe.GetCheminFichier(), ConfigReferent.GetCheminFichier() }.Where(FileHelper.IsFichierExiste))
                {
                    FileHelper.SupprimerFichier(chemin);
                }
            }

            return RetourAvecErreur.OperationReussie;
        }
        catch (Exception ex)
        {
            Journal.EcrireException(ex);
            return new RetourAvecErreur(ex);
        }
    }

    private static RetourAvecErreur<T> Charger<T>(T objet, string chemin, bool isXml) where T : IEnregistrable
    {
        try
        {
            lock (Verrou)
            {
                if (!FileHelper.IsFichierExiste(chemin))
                {
                    // A missing file returns the empty object built by the caller, in the same way
                    // as a successful load.
                    return objet;
                }

                var texte = File.ReadAllText(chemin);
                // The dictionary group is only filled for XML; for binary data the raw text is
                // wrapped in a GroupePersistantBinaire, and this group goes unused.
                var groupe = new GroupePersistantDico(objet.Cle);
                if (isXml)
                {
                    groupe.RemplirFromXML(texte);
                }

                var retour = isXml ? objet.Charger(groupe, EnumEnregistrerArgs.Execution, false) : objet.Charger(new GroupePersistantBinaire(texte), EnumEnregistrerArgs.Execution, false);
                // If the object's own Charger fails, its error is converted to the typed result
                // and the partly filled object is dropped.
                return retour.IsOperationReussie ? objet : retour.ToRetour<T>();
            }
        }
        catch (Exception ex)
        {
            Journal.EcrireException(ex);
            // Exceptions are logged and returned with the file path, never rethrown to the caller.
            return new RetourAvecErreur<T>(ex, false, chemin);
        }
    }

    private static RetourAvecErreur Enregistrer(IEnregistrable objet, string chemin, bool isXml)
    {
        try
        {
            // The object is serialized before the lock is taken, so the lock only serializes the
            // folder creation and the write.
            var groupe = new GroupePersistantDico(objet.Cle);
            objet.Enregistrer(groupe, EnumEnregistrerArgs.Execution);
            var texte = isXml ? groupe.ToStringXML() : groupe.ToGroupePersistantBinaire().GetMessage();
            lock (Verrou)
            {
                DirectoryHelper.CreerDossier(Path.GetDirectoryName(chemin));
                // WriteAllText replaces the whole previous content of the file.
                File.WriteAllText(chemin, texte);
            }

            return RetourAvecErreur.OperationReussie;
        }
        catch (Exception ex)
        {
            Journal.EcrireException(ex);
            return new RetourAvecErreur(ex, false, chemin);
        }
    }
}
