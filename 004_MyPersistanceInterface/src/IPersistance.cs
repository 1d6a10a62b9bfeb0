/*
 * Declares load and save operations for installed products, downloaded products and the referent
 * configuration, each returning a RetourAvecErreur, which also carries the loaded value for the
 * Get methods.
 */
namespace MyPersistance.Interface
{
    using MyException.FW.Classe;
    using MyUpdater.BI.Classes;

    public interface IPersistance
    {
        RetourAvecErreur<ProduitInstalledListe> GetProduitsInstalled();

        RetourAvecErreur EnregistrerProduitsInstalled(ProduitInstalledListe produitsInstalled);
        
        RetourAvecErreur<ProduitTelechargedListe> GetProduitsTelecharged();
        
        RetourAvecErreur EnregistrerProduitsTelecharged(ProduitTelechargedListe produitsTelecharged);

        RetourAvecErreur EnregistrerConfigReferent(ConfigReferent configReferent);

        RetourAvecErreur<ConfigReferent> GetConfigReferent();

        /// <summary>
        /// Unlike the other members, it takes no data and returns no value beyond the error result.
        /// </summary>
        RetourAvecErreur SupprimerInstall();
    }
}
