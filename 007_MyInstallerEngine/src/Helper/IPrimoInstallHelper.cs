using MyException.FW.Classe;

namespace MyInstaller.Engine.Helper;

/// <summary>
/// Détection et désinstallation des anciens setups BusinessEvolution
/// </summary>
public interface IPrimoInstallHelper
{
    bool IsUninstallBENecessaire();
    RetourAvecErreur<RetourPrimoInstall> GetAnciensProduitsInstalled();
    void DesinstallerOldSetups();
    RetourAvecErreur<List<string>> GetAnciensProduitsAArreter();
}
