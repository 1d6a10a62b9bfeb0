/*
 * Declares the operations an installer provides for managing products: checking whether a product
 * or service can be stopped, stopping and removing it, installing it, and handling IIS, startup
 * commands, the center and the updater. Each operation reports its outcome through a result type
 * that carries errors, and some also carry a value such as a flag or a port.
 */
using MyException.FW.Classe;
using MyException.FW.Interface;
using MyUpdater.BI.Classes;
using MyUpdater.BI.MyEnum;

namespace MyInstaller.Interface;

public interface IInstaller
{
    /// <summary>
    /// The installation path is optional, so callers may pass only the product and its executable
    /// path.
    /// </summary>
    RetourAvecErreur<bool> CanStopProduit(EnumProduit produit, string pathExeProduit, string pathInstallationProduit = "");
    RetourAvecErreur<bool> IsInstalledThirdParty(Produit produit);
    IRetourAvecErreur StopProduit(EnumProduit produit, string pathExeProduit);
    IRetourAvecErreur SupprimerProduit(EnumProduit produit, string cheminRepertoireProduit, string cheminExe);
    RetourAvecErreur InstallerProduit(ProduitAInstaller produitAInstaller);
    RetourAvecErreur<EnumRetourInstallation> InstallIIS();
    RetourAvecErreur ActionStartUp(string command);
    RetourAvecErreur StopCenterSiInstalled(string centerCheminRepertoireProduit);
    RetourAvecErreur StartCenterSiInstalled(string centerCheminRepertoireProduit);
    RetourAvecErreur<bool> CanStopService(string pathExeProduit);
    IRetourAvecErreur StopService(string pathExeProduit);
    RetourAvecErreur<int> GetPortCenter(string cheminCenter);
    IRetourAvecErreur VerifierCoherenceUpdater(string cheminService, string cheminManager);
}
